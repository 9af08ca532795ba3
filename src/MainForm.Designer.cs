namespace MBTcpClient
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.lblIP = new System.Windows.Forms.ToolStripLabel();
            this.txtIP = new System.Windows.Forms.ToolStripTextBox();
            this.lblPort = new System.Windows.Forms.ToolStripLabel();
            this.numPort = new MBTcpClient.ToolStripNumberControl();
            this.lblUnitId = new System.Windows.Forms.ToolStripLabel();
            this.numUnitId = new MBTcpClient.ToolStripNumberControl();
            this.btnRTU = new System.Windows.Forms.ToolStripButton();
            this.lblStart = new System.Windows.Forms.ToolStripLabel();
            this.numStart = new MBTcpClient.ToolStripNumberControl();
            this.lblQuantity = new System.Windows.Forms.ToolStripLabel();
            this.numQuantity = new MBTcpClient.ToolStripNumberControl();
            this.btnRead01 = new System.Windows.Forms.ToolStripButton();
            this.btnRead02 = new System.Windows.Forms.ToolStripButton();
            this.btnRead03 = new System.Windows.Forms.ToolStripButton();
            this.btnRead04 = new System.Windows.Forms.ToolStripButton();
            this.btnUnsigned = new System.Windows.Forms.ToolStripButton();
            this.btnLog = new System.Windows.Forms.ToolStripButton();
            this.btnClearLog = new System.Windows.Forms.ToolStripButton();
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnWrite = new System.Windows.Forms.Button();
            this.btnReadWrite = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblIP,
            this.txtIP,
            this.lblPort,
            this.numPort,
            this.lblUnitId,
            this.numUnitId,
            this.btnRTU,
            this.lblStart,
            this.numStart,
            this.lblQuantity,
            this.numQuantity,
            this.btnRead01,
            this.btnRead02,
            this.btnRead03,
            this.btnRead04,
            this.btnUnsigned,
            this.btnLog,
            this.btnClearLog});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // lblIP
            // 
            this.lblIP.Name = "lblIP";
            this.lblIP.Text = "IP";
            // 
            // txtIP
            // 
            this.txtIP.Name = "txtIP";
            this.txtIP.TextBox.MinimumSize = new System.Drawing.Size(100, 0);
            this.txtIP.Text = "127.0.0.1";
            this.txtIP.TextChanged += new System.EventHandler(this.settings_Changed);
            // 
            // lblPort
            // 
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "埠號";
            // 
            // numPort
            // 
            this.numPort.Maximum = 65535;
            this.numPort.Minimum = 1;
            this.numPort.Value = 502;
            this.numPort.Name = "numPort";
            this.numPort.NumericUpDownControl.MinimumSize = new System.Drawing.Size(60, 0);
            this.numPort.ValueChanged += new System.EventHandler(this.settings_Changed);
            // 
            // lblUnitId
            // 
            this.lblUnitId.Name = "lblUnitId";
            this.lblUnitId.Text = "站號";
            // 
            // numUnitId
            // 
            this.numUnitId.Maximum = 255;
            this.numUnitId.Minimum = 0;
            this.numUnitId.Value = 1;
            this.numUnitId.Name = "numUnitId";
            this.numUnitId.NumericUpDownControl.MinimumSize = new System.Drawing.Size(45, 0);
            this.numUnitId.ValueChanged += new System.EventHandler(this.settings_Changed);
            // 
            // btnRTU
            // 
            this.btnRTU.CheckOnClick = true;
            this.btnRTU.Name = "btnRTU";
            this.btnRTU.Text = "RTU over TCP";
            this.btnRTU.CheckedChanged += new System.EventHandler(this.settings_Changed);
            // 
            // lblStart
            // 
            this.lblStart.Name = "lblStart";
            this.lblStart.Text = "起始位址";
            // 
            // numStart
            // 
            this.numStart.Maximum = 65535;
            this.numStart.Minimum = 0;
            this.numStart.Name = "numStart";
            this.numStart.NumericUpDownControl.MinimumSize = new System.Drawing.Size(60, 0);
            // 
            // lblQuantity
            // 
            this.lblQuantity.Name = "lblQuantity";
            this.lblQuantity.Text = "數量";
            // 
            // numQuantity
            // 
            this.numQuantity.Maximum = 125;
            this.numQuantity.Minimum = 1;
            this.numQuantity.Value = 10;
            this.numQuantity.Name = "numQuantity";
            this.numQuantity.NumericUpDownControl.MinimumSize = new System.Drawing.Size(45, 0);
            // 
            // btnRead01
            // 
            this.btnRead01.Name = "btnRead01";
            this.btnRead01.Text = "01 線圈";
            this.btnRead01.Click += new System.EventHandler(this.btnRead01_Click);
            // 
            // btnRead02
            // 
            this.btnRead02.Name = "btnRead02";
            this.btnRead02.Text = "02 離散輸入";
            this.btnRead02.Click += new System.EventHandler(this.btnRead02_Click);
            // 
            // btnRead03
            // 
            this.btnRead03.Name = "btnRead03";
            this.btnRead03.Text = "03 保持暫存器";
            this.btnRead03.Click += new System.EventHandler(this.btnRead03_Click);
            // 
            // btnRead04
            // 
            this.btnRead04.Name = "btnRead04";
            this.btnRead04.Text = "04 輸入暫存器";
            this.btnRead04.Click += new System.EventHandler(this.btnRead04_Click);
            // 
            // btnUnsigned
            // 
            this.btnUnsigned.CheckOnClick = true;
            this.btnUnsigned.Name = "btnUnsigned";
            this.btnUnsigned.Text = "無號數";
            this.btnUnsigned.CheckedChanged += new System.EventHandler(this.btnUnsigned_CheckedChanged);
            // 
            // btnLog
            // 
            this.btnLog.Name = "btnLog";
            this.btnLog.Text = "通訊記錄";
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Text = "清除記錄";
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // flowPanel
            // 
            this.flowPanel.AutoScroll = true;
            this.flowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanel.Name = "flowPanel";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnWrite);
            this.pnlButtons.Controls.Add(this.btnReadWrite);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(1100, 36);
            // 
            // btnWrite
            // 
            this.btnWrite.Enabled = false;
            this.btnWrite.Location = new System.Drawing.Point(8, 6);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(90, 25);
            this.btnWrite.Text = "寫入";
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // btnReadWrite
            // 
            this.btnReadWrite.Enabled = false;
            this.btnReadWrite.Location = new System.Drawing.Point(106, 6);
            this.btnReadWrite.Name = "btnReadWrite";
            this.btnReadWrite.Size = new System.Drawing.Size(90, 25);
            this.btnReadWrite.Text = "讀寫";
            this.btnReadWrite.Click += new System.EventHandler(this.btnReadWrite_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 450);
            this.Controls.Add(this.flowPanel);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MainForm";
            this.Text = "Modbus TCP 客戶端";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel lblIP;
        private System.Windows.Forms.ToolStripTextBox txtIP;
        private System.Windows.Forms.ToolStripLabel lblPort;
        private MBTcpClient.ToolStripNumberControl numPort;
        private System.Windows.Forms.ToolStripLabel lblUnitId;
        private MBTcpClient.ToolStripNumberControl numUnitId;
        private System.Windows.Forms.ToolStripButton btnRTU;
        private System.Windows.Forms.ToolStripLabel lblStart;
        private MBTcpClient.ToolStripNumberControl numStart;
        private System.Windows.Forms.ToolStripLabel lblQuantity;
        private MBTcpClient.ToolStripNumberControl numQuantity;
        private System.Windows.Forms.ToolStripButton btnRead01;
        private System.Windows.Forms.ToolStripButton btnRead02;
        private System.Windows.Forms.ToolStripButton btnRead03;
        private System.Windows.Forms.ToolStripButton btnRead04;
        private System.Windows.Forms.ToolStripButton btnUnsigned;
        private System.Windows.Forms.ToolStripButton btnLog;
        private System.Windows.Forms.ToolStripButton btnClearLog;
        private System.Windows.Forms.FlowLayoutPanel flowPanel;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.Button btnReadWrite;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    }
}
