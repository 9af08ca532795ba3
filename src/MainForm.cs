/*
 * The main window. The toolbar holds the device's address, port, unit ID and framing, the range to
 * read and the four read buttons. Each read fills the panel with one UcCoil or UcRegister per
 * address; edits there enable the Write and Read/Write buttons, which send the shown range back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MBTcpClient
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Created by the Modbus property and disposed and set to null by settings_Changed.
        /// showResult reads this field directly rather than the property. That works because every
        /// call to showResult comes right after a request made through Modbus, so the field is set
        /// by then.
        /// </summary>
        ModbusTcp modbus = null;
        /// <summary>
        /// The log window opened by btnLog_Click. It can be closed by the user independently of
        /// this form, so code checks logOpen rather than testing for null.
        /// </summary>
        commLog log = null;
        /// <summary>
        /// 面板上顯示的功能碼 (1~4) 與起始位址
        /// </summary>
        byte shownFunc = 0;
        /// <summary>
        /// Both values are captured in clearPanel at the time of a successful read. Write,
        /// Read/Write and the address labels use them, not the toolbar values, so editing Start
        /// after a read does not move the target of a write. shownFunc stays 0 until the first
        /// read, and btnWrite_Click does nothing for any value other than 1 or 3.
        /// </summary>
        ushort shownStart = 0;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 第一次要求時以工具列的設定建立，之後沿用到設定變更為止
        /// </summary>
        ModbusTcp Modbus
        {
            // Start and Quantity are not part of the connection. Only IP, port, unit ID and RTU
            // framing are wired to settings_Changed, so only those four force a rebuild.
            get
            {
                if (modbus == null)
                {
                    modbus = new ModbusTcp(txtIP.Text, (int)numPort.Value, (byte)numUnitId.Value, btnRTU.Checked);
                }
                return modbus;
            }
        }

        /// <summary>
        /// Disposing and clearing the connection makes the next Modbus access build a fresh one
        /// from the current toolbar values. When nothing has connected yet, this does nothing.
        /// </summary>
        private void settings_Changed(object sender, EventArgs e)
        {
            if (modbus != null)
            {
                modbus.Dispose();
                modbus = null;
            }
        }

        /// <summary>
        /// Reuses settings_Changed so the open connection is released when the window closes.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            settings_Changed(sender, e);
        }

        /// <summary>
        /// When the user closes the log window it is disposed but the field stays set. This check
        /// lets btnLog_Click open a new window in that case.
        /// </summary>
        bool logOpen
        {
            get { return log != null && !log.IsDisposed; }
        }

        /// <summary>
        /// 每次要求之後: 嗶聲、狀態列，以及開啟中的通訊記錄
        /// </summary>
        private bool showResult(bool ok)
        {
            BeepUtility.Beep(!ok);
            // Returns ok unchanged so callers can test the request and report it in one step, as
            // in "if (!showResult(...)) return".
            lblStatus.Text = ok ? "OK" : modbus.ErrorMessage;
            if (logOpen)
            {
                // TxData and RxData hold the frames of the most recent request, so they are logged
                // even when it failed.
                log.showMessage("Tx: ", modbus.TxData, Color.Blue);
                log.showMessage("Rx: ", modbus.RxData, Color.DarkGreen);
                if (!ok)
                {
                    log.showMessage(modbus.ErrorMessage, Color.Red);
                }
            }
            return ok;
        }

        private void btnRead01_Click(object sender, EventArgs e)
        {
            // Designer limits keep Start within 0 to 65535 and Quantity within 1 to 125, so the
            // ushort casts cannot overflow.
            showCoils(1, Modbus.Read_Coil_Status((ushort)numStart.Value, (ushort)numQuantity.Value));
        }

        private void btnRead02_Click(object sender, EventArgs e)
        {
            showCoils(2, Modbus.Read_Input_Status((ushort)numStart.Value, (ushort)numQuantity.Value));
        }

        private void btnRead03_Click(object sender, EventArgs e)
        {
            showRegisters(3, Modbus.Read_Holding_Registers((ushort)numStart.Value, (ushort)numQuantity.Value));
        }

        private void btnRead04_Click(object sender, EventArgs e)
        {
            showRegisters(4, Modbus.Read_Input_Registers((ushort)numStart.Value, (ushort)numQuantity.Value));
        }

        private void clearPanel(byte func)
        {
            // Disposing a child control removes it from its parent, so index 0 names a new control
            // on each pass until the panel is empty.
            while (flowPanel.Controls.Count > 0)
            {
                flowPanel.Controls[0].Dispose();
            }
            shownFunc = func;
            shownStart = (ushort)numStart.Value;
            btnWrite.Enabled = false;
            btnReadWrite.Enabled = false;
        }

        private void showCoils(byte func, bool[] values)
        {
            // On a failed read the panel, shownFunc and shownStart keep the previous read's state,
            // so Write still targets the range that is shown.
            if (!showResult(values != null)) return;
            clearPanel(func);
            for (int i = 0; i < values.Length; i++)
            {
                UcCoil coil = new UcCoil(btnWrite);
                // Labels carry the device address, e.g. start 150 makes the second coil "151".
                coil.setLabel((shownStart + i).ToString());
                coil.Value = values[i];
                coil.ReadOnly = func == 2;
                // clearChange runs after Value is loaded, so the values read from the device do
                // not count as edits.
                coil.clearChange();
                flowPanel.Controls.Add(coil);
            }
        }

        private void showRegisters(byte func, ushort[] values)
        {
            if (!showResult(values != null)) return;
            clearPanel(func);
            for (int i = 0; i < values.Length; i++)
            {
                UcRegister reg = new UcRegister(btnWrite, btnReadWrite);
                reg.setLabel((shownStart + i).ToString());
                // UnsignedMode is set before Value so the number is shown in the current mode,
                // e.g. 65535 shows as -1 when signed.
                reg.UnsignedMode = btnUnsigned.Checked;
                reg.Value = values[i];
                reg.ReadOnly = func == 4;
                reg.clearChange();
                flowPanel.Controls.Add(reg);
            }
        }

        /// <summary>
        /// Exactly one changed item sends a single write (function 5 or 6) to that item's address.
        /// Otherwise the whole shown range is sent with function 15 or 16, e.g. coils 0 and 3 of 4
        /// changed sends all four values.
        /// </summary>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            bool ok;
            if (shownFunc == 1)
            {
                UcCoil[] coils = flowPanel.Controls.OfType<UcCoil>().ToArray();
                // Controls were added in address order, so a control's index is its offset from
                // shownStart.
                int[] changed = Enumerable.Range(0, coils.Length).Where(i => coils[i].isChanged).ToArray();
                bool[] values = coils.Select(c => c.Value).ToArray();
                ok = changed.Length == 1
                    ? Modbus.Force_Single_Coil((ushort)(shownStart + changed[0]), values[changed[0]])
                    : Modbus.Force_Multiple_Coils(shownStart, (short)values.Length, values);
            }
            else if (shownFunc == 3)
            {
                UcRegister[] regs = flowPanel.Controls.OfType<UcRegister>().ToArray();
                int[] changed = Enumerable.Range(0, regs.Length).Where(i => regs[i].isChanged).ToArray();
                ushort[] values = regs.Select(r => r.Value).ToArray();
                ok = changed.Length == 1
                    ? Modbus.Preset_Single_Register((ushort)(shownStart + changed[0]), values[changed[0]])
                    : Modbus.Preset_Multiple_Regs(shownStart, (short)values.Length, values);
            }
            else
            {
                return;
            }
            if (showResult(ok)) written();
        }

        private void btnReadWrite_Click(object sender, EventArgs e)
        {
            UcRegister[] regs = flowPanel.Controls.OfType<UcRegister>().ToArray();
            // Function 23 writes the shown values and reads the same range back in one request.
            // The reply replaces what is displayed.
            ushort[] values = Modbus.Read_Write_Multiple_Regs(shownStart, (short)regs.Length,
                shownStart, (short)regs.Length, regs.Select(r => r.Value).ToArray());
            if (!showResult(values != null)) return;
            for (int i = 0; i < regs.Length; i++)
            {
                regs[i].Value = values[i];
            }
            written();
        }

        /// <summary>
        /// After a successful write, the shown values match the device, so every change mark is
        /// cleared and both send buttons are disabled.
        /// </summary>
        private void written()
        {
            foreach (UcCoil coil in flowPanel.Controls.OfType<UcCoil>())
            {
                coil.clearChange();
            }
            foreach (UcRegister reg in flowPanel.Controls.OfType<UcRegister>())
            {
                reg.clearChange();
            }
            btnWrite.Enabled = false;
            btnReadWrite.Enabled = false;
        }

        /// <summary>
        /// 切換有號/無號顯示，保留每個暫存器的位元內容，不標記變更
        /// </summary>
        private void btnUnsigned_CheckedChanged(object sender, EventArgs e)
        {
            // Setting Value again may enable the buttons, so their states are saved here and
            // restored at the end.
            bool write = btnWrite.Enabled, readWrite = btnReadWrite.Enabled;
            foreach (UcRegister reg in flowPanel.Controls.OfType<UcRegister>())
            {
                bool changed = reg.isChanged;
                // The raw ushort is read before the mode switch and set again after it, so the
                // bits stay the same, e.g. -1 signed becomes 65535 unsigned.
                ushort value = reg.Value;
                reg.UnsignedMode = btnUnsigned.Checked;
                reg.Value = value;
                if (!changed) reg.clearChange();
            }
            btnWrite.Enabled = write;
            btnReadWrite.Enabled = readWrite;
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            if (!logOpen)
            {
                // The log is given this form's right edge, top and height.
                log = new commLog(Right, Top, Height);
                log.Show();
            }
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            if (logOpen) log.clear();
        }
    }
}
