/*
 * Integration tests that drive MainForm through its toolbar items and buttons against Modbus
 * devices on Device.TcpPort and Device.RtuPort. A second client seeds and checks the device's
 * data. Each test gets a new form, shown and pointed at the TCP port. Dispose closes any log
 * windows, the form (which releases its connection) and the seeding client. Controls are found by
 * their designer names, and the function code last sent is read from the form's private
 * connection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MBTcpClient.Tests
{
    /// <summary>
    /// Drives the window as Program builds it, against the device stand-in.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        readonly MainForm form = new MainForm();
        /// <summary>
        /// The seeding client uses unit 1 and plain TCP framing, matching the form's defaults.
        /// </summary>
        readonly ModbusTcp device = new ModbusTcp("127.0.0.1", Device.TcpPort, 1, false);

        public MainFormTests()
        {
            // The form is shown so its controls are created before tests click them.
            form.Show();
            Number("numPort").Value = Device.TcpPort;
        }

        public void Dispose()
        {
            // ToArray copies the list first, because closing a form removes it from OpenForms
            // during the loop.
            foreach (commLog log in Application.OpenForms.OfType<commLog>().ToArray())
            {
                log.Close();
            }
            form.Close();
            device.Dispose();
        }

        ToolStripItem Item(string name)
        {
            return ((ToolStrip)form.Controls["toolStrip1"]).Items[name];
        }

        ToolStripNumberControl Number(string name)
        {
            return (ToolStripNumberControl)Item(name);
        }

        Button Button(string name)
        {
            // Find searches child controls too, because the buttons sit inside pnlButtons.
            return (Button)form.Controls.Find(name, true)[0];
        }

        string Status
        {
            get { return ((StatusStrip)form.Controls["statusStrip1"]).Items["lblStatus"].Text; }
        }

        T[] Shown<T>()
        {
            return form.Controls["flowPanel"].Controls.OfType<T>().ToArray();
        }

        byte SentFunction
        {
            get
            {
                FieldInfo field = typeof(MainForm).GetField("modbus", BindingFlags.NonPublic | BindingFlags.Instance);
                // In a Modbus TCP frame the function code is byte 7, after the seven-byte header,
                // as in "00 .. 00 00 00 06 01 04" where byte 7 is 04.
                return ((ModbusTcp)field.GetValue(form)).TxData[7];
            }
        }

        void Read(string button, int start, int quantity)
        {
            Number("numStart").Value = start;
            Number("numQuantity").Value = quantity;
            Item(button).PerformClick();
        }

        [Fact]
        public void ReadsCoilsAndDiscreteInputs()
        {
            device.Force_Multiple_Coils(150, 3, new[] { true, false, true });
            Read("btnRead01", 150, 3);
            Assert.Equal("OK", Status);
            Assert.Equal(new[] { true, false, true }, Shown<UcCoil>().Select(c => c.Value));
            // lblC0 is the coil's label. Offset 1 from start 150 gives "151".
            Assert.Equal("151", Shown<UcCoil>()[1].Controls["lblC0"].Text);

            Read("btnRead02", 4, 3);
            Assert.Equal(new[] { false, true, false }, Shown<UcCoil>().Select(c => c.Value));
            // Discrete inputs are read-only, so the click must not change the value.
            ControlTests.Click(Shown<UcCoil>()[0].Controls["picC0"]);
            Assert.False(Shown<UcCoil>()[0].Value);
        }

        [Fact]
        public void ReadsHoldingAndInputRegisters()
        {
            device.Preset_Multiple_Regs(150, 2, new ushort[] { 65535, 7 });
            Read("btnRead03", 150, 2);
            Assert.Equal(new ushort[] { 65535, 7 }, Shown<UcRegister>().Select(r => r.Value));
            Assert.False(Shown<UcRegister>()[0].isChanged);

            Read("btnRead04", 10, 2);
            Assert.Equal(new ushort[] { 11, 12 }, Shown<UcRegister>().Select(r => r.Value));
            Assert.True(((NumericUpDown)Shown<UcRegister>()[0].Controls["numR0"]).ReadOnly);
        }

        [Fact]
        public void ReadsInRtuOverTcpModeAfterTheSettingsChange()
        {
            // The first read opens a TCP connection. Changing the port and RTU setting discards
            // it, so the second read builds an RTU-framed connection on RtuPort.
            Read("btnRead04", 0, 1);
            Number("numPort").Value = Device.RtuPort;
            ((ToolStripButton)Item("btnRTU")).Checked = true;
            Read("btnRead04", 5, 2);
            Assert.Equal("OK", Status);
            Assert.Equal(new ushort[] { 6, 7 }, Shown<UcRegister>().Select(r => r.Value));
        }

        /// <summary>
        /// One changed coil should send function 5. Two should send function 15 covering all four
        /// coils.
        /// </summary>
        [Theory]
        [InlineData(new[] { 2 }, 5)]
        [InlineData(new[] { 0, 3 }, 15)]
        public void WritesTheChangedCoils(int[] clicked, byte function)
        {
            device.Force_Multiple_Coils(20, 4, new bool[4]);
            Read("btnRead01", 20, 4);
            foreach (int i in clicked)
            {
                ControlTests.Click(Shown<UcCoil>()[i].Controls["picC0"]);
            }
            Button("btnWrite").PerformClick();
            Assert.Equal("OK", Status);
            Assert.Equal(function, SentFunction);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => clicked.Contains(i)), device.Read_Coil_Status(20, 4));
            Assert.False(Button("btnWrite").Enabled);
            Assert.DoesNotContain(Shown<UcCoil>(), c => c.isChanged);
        }

        [Theory]
        [InlineData(new[] { 1 }, 6)]
        [InlineData(new[] { 0, 2 }, 16)]
        public void WritesTheChangedRegisters(int[] edited, byte function)
        {
            device.Preset_Multiple_Regs(40, 3, new ushort[3]);
            Read("btnRead03", 40, 3);
            foreach (int i in edited)
            {
                ((NumericUpDown)Shown<UcRegister>()[i].Controls["numR0"]).Value = -2;
            }
            Button("btnWrite").PerformClick();
            Assert.Equal("OK", Status);
            Assert.Equal(function, SentFunction);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => edited.Contains(i) ? (ushort)65534 : (ushort)0),
                device.Read_Holding_Registers(40, 3));
            Assert.False(Button("btnReadWrite").Enabled);
            Assert.DoesNotContain(Shown<UcRegister>(), r => r.isChanged);
        }

        [Fact]
        public void ReadWriteSendsTheShownRegistersAndShowsTheReply()
        {
            device.Preset_Multiple_Regs(60, 3, new ushort[3]);
            Read("btnRead03", 60, 3);
            ((NumericUpDown)Shown<UcRegister>()[1].Controls["numR0"]).Value = 42;
            // Function 23 sends all three shown values and shows the values read back.
            Button("btnReadWrite").PerformClick();
            Assert.Equal("OK", Status);
            Assert.Equal(23, SentFunction);
            Assert.Equal(new ushort[] { 0, 42, 0 }, device.Read_Holding_Registers(60, 3));
            Assert.Equal(new ushort[] { 0, 42, 0 }, Shown<UcRegister>().Select(r => r.Value));
            Assert.False(Button("btnWrite").Enabled);
        }

        [Fact]
        public void UnsignedToggleKeepsTheBitsAndMarksNoChange()
        {
            device.Preset_Single_Register(70, 65535);
            Read("btnRead03", 70, 1);
            NumericUpDown number = (NumericUpDown)Shown<UcRegister>()[0].Controls["numR0"];
            Assert.Equal(-1, number.Value);
            Item("btnUnsigned").PerformClick();
            Assert.Equal(65535, number.Value);
            Assert.False(Shown<UcRegister>()[0].isChanged);
            Assert.False(Button("btnWrite").Enabled);
            // A fresh read keeps unsigned display, because showRegisters applies the toggle to
            // each new register.
            Read("btnRead03", 70, 1);
            Assert.Equal(65535, ((NumericUpDown)Shown<UcRegister>()[0].Controls["numR0"]).Value);
        }

        [Fact]
        public void LogShowsTheBytesAndErrorsUntilCleared()
        {
            Item("btnLog").PerformClick();
            Control text = Application.OpenForms.OfType<commLog>().Single().Controls["rtbMessage"];
            Read("btnRead04", 0, 1);
            // The second read fails with an exception reply, so the log gains a Tx line, an Rx
            // line and an error line. The pattern leaves one byte of each transaction ID open.
            Read("btnRead04", 199, 2);
            Assert.Matches("^Tx: 00 .. 00 00 00 06 01 04 00 00 00 01 \nRx: 00 .. 00 00 00 05 01 04 02 00 01 \n" +
                "Tx: .*\nRx: .*\nError : ILLEGAL_DATA_ADDRESS\n$", text.Text);
            Item("btnClearLog").PerformClick();
            Assert.Equal("", text.Text);
        }

        [Fact]
        public void ReadingPastTheDeviceShowsTheErrorAndGoesOn()
        {
            Read("btnRead03", 195, 10);
            Assert.Equal("Error : ILLEGAL_DATA_ADDRESS", Status);
            // After an error, the next request still succeeds and the panel shows only its result.
            Read("btnRead03", 0, 1);
            Assert.Equal("OK", Status);
            Assert.Single(Shown<UcRegister>());
        }
    }
}
