/*
 * Unit tests for the custom controls in isolation, with no device involved. They cover coil
 * toggling and read-only behaviour, register bit patterns in signed and unsigned display, the
 * log's line limit, and how the toolbar number control handles values outside its range. Child
 * controls are looked up by name, and clicks are raised through the protected OnClick, so the
 * controls' own handlers run as they would for a user click.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MBTcpClient.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// OnClick is protected on Control, so reflection is the way to invoke it from outside.
        /// MainFormTests uses this helper too.
        /// </summary>
        internal static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void CoilClickTogglesAndMarksTheChangeUnlessReadOnly()
        {
            Button write = new Button { Enabled = false };
            using (UcCoil coil = new UcCoil(write))
            {
                Control picture = coil.Controls["picC0"];
                Click(picture);
                Assert.True(coil.Value);
                Assert.True(coil.isChanged);
                Assert.True(write.Enabled);
                Click(picture);
                Assert.False(coil.Value);
                // Making the coil read-only is expected to drop its pending change and to block
                // later clicks.
                coil.ReadOnly = true;
                Assert.False(coil.isChanged);
                Click(picture);
                Assert.False(coil.Value);
                Assert.False(coil.isChanged);
            }
        }

        [Fact]
        public void RegisterValueKeepsTheBitPatternInSignedAndUnsignedMode()
        {
            Button write = new Button { Enabled = false };
            using (UcRegister register = new UcRegister(write))
            {
                NumericUpDown number = (NumericUpDown)register.Controls["numR0"];
                register.Value = 65535;
                // 0xFFFF shown as signed is -1, yet Value still returns 65535. Setting Value from
                // code is expected to leave Write disabled.
                Assert.Equal(-1, number.Value);
                Assert.Equal(65535, register.Value);
                Assert.False(write.Enabled);
                register.UnsignedMode = true;
                register.Value = 65535;
                Assert.Equal(65535, number.Value);
                number.Value = 7;
                Assert.True(register.isChanged);
                Assert.True(write.Enabled);
            }
        }

        [Fact]
        public void LogKeepsItsLast200Lines()
        {
            using (commLog log = new commLog(0, 0, 300))
            {
                for (int i = 0; i < 250; i++)
                {
                    log.showMessage("line " + i, Color.Black);
                }
                string[] lines = log.Controls["rtbMessage"].Text.Split('\n').Where(l => l != "").ToArray();
                Assert.Equal(200, lines.Length);
                Assert.Equal("line 249", lines.Last());
            }
        }

        [Fact]
        public void NumberKeepsItsValueWhenGivenOneOutOfRange()
        {
            using (ToolStripNumberControl number = new ToolStripNumberControl())
            {
                object sender = null;
                number.ValueChanged += (s, e) => sender = s;
                number.Maximum = 100;
                number.Value = 50;
                Assert.Same(number, sender);
                // 150 exceeds the Maximum of 100 and is expected to leave the earlier 50 in place.
                number.Value = 150;
                Assert.Equal(50, number.Value);
            }
        }
    }
}
