namespace MBTcpClient
{
    partial class UcCoil
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcCoil));
            this.picOn = new System.Windows.Forms.PictureBox();
            this.picOff = new System.Windows.Forms.PictureBox();
            this.picC0 = new System.Windows.Forms.PictureBox();
            this.lblC0 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picC0)).BeginInit();
            this.SuspendLayout();
            // 
            // picOn
            // 
            this.picOn.Image = ((System.Drawing.Image)(resources.GetObject("picOn.Image")));
            this.picOn.Location = new System.Drawing.Point(104, 0);
            this.picOn.Name = "picOn";
            this.picOn.Size = new System.Drawing.Size(16, 26);
            this.picOn.TabIndex = 88;
            this.picOn.TabStop = false;
            this.picOn.Visible = false;
            // 
            // picOff
            // 
            this.picOff.Image = ((System.Drawing.Image)(resources.GetObject("picOff.Image")));
            this.picOff.Location = new System.Drawing.Point(80, 0);
            this.picOff.Name = "picOff";
            this.picOff.Size = new System.Drawing.Size(16, 26);
            this.picOff.TabIndex = 87;
            this.picOff.TabStop = false;
            this.picOff.Visible = false;
            // 
            // picC0
            // 
            this.picC0.Location = new System.Drawing.Point(58, 0);
            this.picC0.Name = "picC0";
            this.picC0.Size = new System.Drawing.Size(16, 26);
            this.picC0.TabIndex = 90;
            this.picC0.TabStop = false;
            this.picC0.Click += new System.EventHandler(this.picC0_Click);
            // 
            // lblC0
            // 
            this.lblC0.Location = new System.Drawing.Point(2, 3);
            this.lblC0.Margin = new System.Windows.Forms.Padding(0);
            this.lblC0.Name = "lblC0";
            this.lblC0.Size = new System.Drawing.Size(53, 23);
            this.lblC0.TabIndex = 89;
            this.lblC0.Text = "0";
            this.lblC0.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // UcCoil
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.picC0);
            this.Controls.Add(this.lblC0);
            this.Controls.Add(this.picOn);
            this.Controls.Add(this.picOff);
            this.Margin = new System.Windows.Forms.Padding(0, 10, 30, 0);
            this.Name = "UcCoil";
            this.Size = new System.Drawing.Size(133, 26);
            ((System.ComponentModel.ISupportInitialize)(this.picOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picC0)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picOn;
        private System.Windows.Forms.PictureBox picOff;
        private System.Windows.Forms.PictureBox picC0;
        private System.Windows.Forms.Label lblC0;
    }
}
