/*
 * Progress window that binds a ProgressVM, hides the control box and ignores close requests while
 * the view model shows neither a close nor a retry option.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndProgress.xaml
    /// </summary>
    public partial class WndProgress : WndBase
    {
        private ProgressVM _viewModel;
        public WndProgress(ProgressVM viewModel)
        {
            Trace.LogEnter("WndProgress", "WndProgress");
            Initialize(viewModel);
        }

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before any derived
        /// constructor body.
        /// </summary>
        protected virtual void Initialize(ProgressVM viewModel)
        {
            Trace.LogEnter("WndProgress", "Initialize");
            InitializeComponent();
            this._viewModel = viewModel;
            this.DataContext = viewModel;
            ShowControlBox = false;
        }

        protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == 0x10) // WM_CLOSE
            {
                Trace.LogDebug("WndProgress.WndProc({0})", msg);

                // Setting handled swallows WM_CLOSE, so the window stays open until IsCloseVisible
                // or IsRetryVisible becomes true.
                if (!_viewModel.IsCloseVisible && !_viewModel.IsRetryVisible)
                {
                    handled = true;
                }
            }

            return IntPtr.Zero;
        }
    }
}
