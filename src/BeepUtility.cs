/*
 * Plays a system alert through native MessageBeep, the exclamation sound for errors and the
 * default sound otherwise, and throws when the call reports failure.
 */
using System.ComponentModel;

namespace MBTcpClient
{
    public static class BeepUtility
    {
        public const int MB_ICONEXCLAMATION = 0x30;
        public const int MB_OK = 0;
        public static void Beep(bool isError)
        {
            if (!isError)
            {
                if (!NativeMethods.MessageBeep(MB_OK))
                {
                    // Both sounds fail the same way, so callers handle one Win32Exception.
                    throw new Win32Exception();
                }
            }
            else
            {
                if (!NativeMethods.MessageBeep(MB_ICONEXCLAMATION))
                {
                    throw new Win32Exception();
                }
            }
        }
    }
}
