/*
 * Keeps an invisible WPF window so that it receives the Windows end-of-session message and shuts
 * the dictation engine down when that message arrives. Create forces the native window into
 * existence, OnSourceInitialized hooks its message processing, and closing the window stops the
 * dispatcher it was given.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    /// <summary>
    /// hidden window receiving session endings
    /// </summary>
    internal class HiddenWindow : Window
    {
        /// <summary>
        /// The dispatcher is stored only so it can be shut down when this window closes.
        /// </summary>
        public HiddenWindow(Dispatcher dispatcher)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(nameof(HiddenWindow), nameof(HiddenWindow));

            _Dispatcher = dispatcher;
        }

        public void Create()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(nameof(HiddenWindow), nameof(Create));
            WindowState = WindowState.Normal;
            ShowInTaskbar = false;
            Width = Height = 0;
            WindowStyle = WindowStyle.None;
            // Show followed by Hide creates the native handle, which raises OnSourceInitialized
            // and installs the hook. The zero size, the missing border and the missing taskbar
            // entry keep the window unseen.
            Show();
            Hide();
        }

        override protected void OnClosed(EventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(nameof(HiddenWindow), nameof(OnClosed));
            base.OnClosed(e);
            // Ends the message loop of the given dispatcher once this window is gone.
            _Dispatcher.InvokeShutdown();
        }

        override protected void OnSourceInitialized(EventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(nameof(HiddenWindow), nameof(OnSourceInitialized));
            System.Windows.Interop.HwndSource hs = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            hs.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        private IntPtr WndProc(IntPtr hWnd, int msg,
                               IntPtr wParam, IntPtr lParam, /* out */ ref bool handled)
        {
            // SE isn't closed down cleanly, tell Dragon to end nevertheless
            if (msg == WM_ENDSESSION && wParam != IntPtr.Zero)
            {
                Zentevik.GALNENIA.SpeechExec.Trace.LogDebug("HiddenWindow.WndProc({0})", msg);
                SpeechControlDragonWrapper.ShutDown(true);
                // Marks the message as handled so WPF does not process it further.
                handled = true;
            }

            return IntPtr.Zero;
        }
        Dispatcher _Dispatcher;

        const uint WM_ENDSESSION = 0x0016;
    }
}
