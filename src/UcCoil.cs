/*
 * Shows one on/off value as a picture beside a label. The state lives in picC0.Tag as "ON" or
 * "OFF", and the image is copied from the hidden picOn or picOff. A click toggles the state unless
 * the control is read-only, paints the background AliceBlue, and enables the optional write
 * button. That colour is the only change marker: isChanged reads it, and clearChange removes it.
 * Setting Value from code never marks a change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MBTcpClient
{
    public partial class UcCoil : UserControl
    {
        /// <summary>
        /// Blocks only clicks, so the Value setter still works when it is set.
        /// </summary>
        Boolean readOnly = false;
        public Boolean isChanged
        {
            get
            {
                return this.BackColor == Color.AliceBlue;
            }
        }

        /// <summary>
        /// Write-only. Setting it true greys the label and drops any pending change mark.
        /// </summary>
        public Boolean ReadOnly
        {
            set
            {
                this.readOnly = value;
                if (value)
                {
                    this.lblC0.ForeColor = Color.DarkGray;
                    clearChange();
                }
                else
                {
                    this.lblC0.ForeColor = Color.Black;
                }
            }
        }

        public void clearChange()
        {
            this.BackColor = Color.Transparent;
        }

        public UcCoil()
        {
            InitializeComponent();
            Value = false;
        }

        /// <summary>
        /// Null when the parameterless constructor is used, in which case a click only marks the
        /// change.
        /// </summary>
        Button btnWrite = null;
        public UcCoil(Button btn)
        {
            InitializeComponent();
            Value = false;
            btnWrite = btn;       
        }

        public Boolean Value
        {
            get
            {
                // A null Tag counts as off, though both constructors set it through Value.
                return this.picC0.Tag != null && (String)this.picC0.Tag == "ON";
            }
            set
            {
                if (value)
                {
                    this.picC0.Image = this.picOn.Image;
                    this.picC0.Tag = "ON";
                }
                else
                {
                    this.picC0.Image = this.picOff.Image;
                    this.picC0.Tag = "OFF";
                }
            }
        }

        public void setLabel(String txt)
        {
            this.lblC0.Text = txt;
        }

        private void picC0_Click(object sender, EventArgs e)
        {
            if (!this.readOnly)
            {
                PictureBox pic = (PictureBox)sender;
                // A null Tag is treated as OFF, so the first click turns the value on.
                if (pic.Tag == null || (String)pic.Tag == "OFF")
                {
                    pic.Image = this.picOn.Image;
                    pic.Tag = "ON";
                }
                else
                {
                    pic.Image = this.picOff.Image; 
                    pic.Tag = "OFF";
                }
                this.BackColor = Color.AliceBlue;
                if (btnWrite != null)
                {
                    btnWrite.Enabled = true;
                }
            }
        }

    }
}
