/*
 * Edits one 16-bit register with a NumericUpDown beside a label. UnsignedMode chooses the range
 * 0..65535 or -32768..32767. Value passes raw UInt16 bit patterns: the getter casts the displayed
 * number, and the setter reinterprets it as short in signed mode. A user edit paints the
 * background AliceBlue and enables the write buttons. holdChange stops only the button enabling
 * during programmatic sets, so the colour still changes then.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MBTcpClient
{
    public partial class UcRegister : UserControl
    {
        public UcRegister()
        {
            InitializeComponent();
        }
        Button btnWrite = null;
        Button btnReadWrite = null;
        public UcRegister(Button btn)
        {
            InitializeComponent();
            btnWrite = btn;
        }

        public UcRegister(Button btn, Button btnrw)
        {
            InitializeComponent();
            btnWrite = btn;
            btnReadWrite = btnrw;
        }

        /// <summary>
        /// The mode is inferred from Minimum being 0. Narrowing the range makes NumericUpDown clamp
        /// the current value, which raises ValueChanged.
        /// </summary>
        public Boolean UnsignedMode
        {
            get
            {
                return this.numR0.Minimum == 0;
            }
            set
            {
                if (value)
                {
                    this.numR0.Maximum = 65535;
                    this.numR0.Minimum = 0;
                }
                else
                {
                    this.numR0.Maximum = 32767;
                    this.numR0.Minimum = -32768;
                }
            }
        }

        public Boolean isChanged
        {
            get
            {
                return this.BackColor == Color.AliceBlue;
            }
        }

        public Boolean ReadOnly
        {
            set
            {
                this.numR0.ReadOnly = value;
                if (value)
                {
                    // NumericUpDown.ReadOnly blocks only typing, so an Increment of 0 keeps the
                    // arrows from changing the value.
                    this.numR0.Increment = 0;
                    clearChange();
                }
                else
                {
                    this.numR0.Increment = 1;
                }
            }
        }

        public void clearChange()
        {
            this.BackColor = Color.Transparent;
        }
      
        public UInt16 Value
        {
            get
            {
                int result = (int)numR0.Value;
                // This conversion is unchecked. In signed mode, a displayed -1 becomes 65535.
                return (UInt16)result;
            }
            set
            {
                holdChange = true;
                int shown = value;
                if (!UnsignedMode)   //如果是有符号模式，则按有符号数显示
                {
                    // For example, 65535 becomes (short) -1, so signed mode shows -1.
                    shown = (short)value;
                }
                // A value outside the current range leaves the display unchanged.
                if(shown >= this.numR0.Minimum && shown<=this.numR0.Maximum)
                {
                    this.numR0.Value = shown;
                }
                holdChange = false;
            }
        }

        public void setLabel(String txt)
        {
            this.lblR0.Text = txt;
        }

        /// <summary>
        /// True only while the Value setter is running.
        /// </summary>
        bool holdChange = false;

        private void numR0_ValueChanged(object sender, EventArgs e)
        {
            this.BackColor = Color.AliceBlue;
            if (btnWrite != null && !holdChange)
            {
                btnWrite.Enabled = true;
            }

            if (btnReadWrite != null && !holdChange)
            {
                btnReadWrite.Enabled = true;
            }
        }

    }
}
