/*
 * Declares user32's MessageBeep so managed code can play a system sound.
 */
using System.Runtime.InteropServices;

namespace MBTcpClient
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool MessageBeep(int uType);
    }
}
