using System;
using System.Runtime.InteropServices;

namespace SpExec.Core.UI.Wpf.Windows
{
    /// <summary>The window messages and styles the WPF windows handle.</summary>
    public static class Native
    {
        public const int WM_CLOSE = 0x0010;
        public const int WM_QUERYENDSESSION = 0x0011;

        internal const int GWL_STYLE = -16;
        internal const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
