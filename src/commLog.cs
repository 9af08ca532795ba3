/*
 * A log window that shows lines of colored text and keeps roughly its last 200 lines. The byte
 * overloads turn data into a hex string and pass it to the string overload, which trims old lines,
 * appends the text in color and scrolls to the end.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MBTcpClient
{
    public partial class commLog : Form
    {
        int maxLines = 200;
        public commLog(int left,int top,int height)
        {
            InitializeComponent();
            Top = top;
            Height = height;
            // Stops the window from running off the right edge of the primary screen: a 500-wide
            // form asked for at left 1600 on a 1920 work area goes to 1420.
            if (left + Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                Left = Screen.PrimaryScreen.WorkingArea.Width - Width;
            }
            else
            {
                Left = left;
            }       
        }

        public void showMessage(String msg,byte[] data,Color clr)
        {
            // Null data shows nothing at all, not even msg.
            if (data != null)
            {
                for (int i = 0; i < data.Length;i++ )
                {
                    // For example, {0x01, 0xAB} appends "01 AB ".
                    msg = msg + data[i].ToString("X2") + " ";
                }
                showMessage(msg, clr);
            }
        }

        public void showMessage(byte[] data, Color clr)
        {
            showMessage("", data, clr);
        }

        public void clear()
        {
            try
            {
                rtbMessage.Text = "";
            } catch
            {
            }
        }
        public void showMessage(String msg,Color clr)
        {
            try
            {
                if (rtbMessage.Lines.Length > maxLines)
                {
                    int firstLine = rtbMessage.Lines.Length - maxLines;
                    rtbMessage.SelectionStart = 0;
                    rtbMessage.SelectionLength = rtbMessage.GetFirstCharIndexFromLine(firstLine);
                    rtbMessage.SelectedText = "";
                }
                rtbMessage.SelectionStart = rtbMessage.Text.Length;
                rtbMessage.SelectionColor = clr;

                msg = msg + "\n";
                rtbMessage.SelectedText = msg;

                rtbMessage.SelectionStart = rtbMessage.Text.Length;
                rtbMessage.ScrollToCaret();
                rtbMessage.SelectionStart = rtbMessage.Text.Length - 1;
            }
            catch { }
        }

        private void commLog_Load(object sender, EventArgs e)
        {

        }

        private void commLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose();
        }
    }
}
