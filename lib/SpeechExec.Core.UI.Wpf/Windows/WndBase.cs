using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using SpExec.Core.UI;

namespace SpExec.Core.UI.Wpf.Windows
{
    /// <summary>
    /// Base of the product's WPF windows: it tells the window manager when it is loaded and closed
    /// (as the WinForms forms do), passes its window messages to <see cref="WndProc"/> and can hide
    /// its control box.
    /// </summary>
    public class WndBase : Window, IWindow
    {
        private bool _showControlBox = true;
        private bool _isModal;
        private bool _isClosed;
        private System.Windows.Forms.Cursor _formCursor = System.Windows.Forms.Cursors.Default;

        public WndBase()
        {
            SourceInitialized += (sender, e) =>
            {
                HwndSource.FromHwnd(Handle).AddHook(WndProc);
                ApplyControlBox();
            };
            Loaded += (sender, e) => WindowLoadedNotifier.NotifyWindowLoaded(this);
            Closed += (sender, e) =>
            {
                _isClosed = true;
                WindowClosed?.Invoke(this);
            };
        }

        public event Action<IWindow> WindowClosed;

        public event Action<IWindow> AfterShowDialogAsync;

        /// <summary>Whether the title bar shows the system menu with its close button.</summary>
        public bool ShowControlBox
        {
            get { return _showControlBox; }
            set
            {
                _showControlBox = value;
                ApplyControlBox();
            }
        }

        /// <summary>Shows the window modally over the window with the given handle (none when zero).</summary>
        public bool? ShowDialog(IntPtr ownerHandle)
        {
            new WindowInteropHelper(this).Owner = ownerHandle;
            return ShowDialog();
        }

        /// <summary>Shows the window modally over the given window.</summary>
        public bool? ShowDialog(Window owner)
        {
            Owner = owner;
            return ShowDialog();
        }

        /// <summary>Shows the window modally without an owner, as a top-level window of its own.</summary>
        public bool? ShowDialogWithNoParent()
        {
            Owner = null;
            new WindowInteropHelper(this).Owner = IntPtr.Zero;
            return ShowDialog();
        }

        public new bool? ShowDialog()
        {
            _isModal = true;
            try
            {
                return base.ShowDialog();
            }
            finally
            {
                _isModal = false;
                AfterShowDialogAsync?.Invoke(this);
            }
        }

        /// <summary>Brings the window to the front.</summary>
        public virtual void ActivateForm()
        {
            Activate();
        }

        /// <summary>The window procedure hook; set handled to stop the default processing.</summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            return IntPtr.Zero;
        }

        private void ApplyControlBox()
        {
            IntPtr handle = Handle;
            if (handle == IntPtr.Zero)
                return;
            int style = Native.GetWindowLong(handle, Native.GWL_STYLE);
            style = _showControlBox ? style | Native.WS_SYSMENU : style & ~Native.WS_SYSMENU;
            Native.SetWindowLong(handle, Native.GWL_STYLE, style);
        }

        #region IWindow

        public IntPtr Handle => new WindowInteropHelper(this).Handle;

        public bool IsModal => _isModal;

        public bool IsInvokeRequired => !Dispatcher.CheckAccess();

        public bool IsDisposed => _isClosed;

        public bool Disposing => false;

        /// <summary>A WPF window holds its icon as an image source, so it has no GDI icon to hand on.</summary>
        public Icon IconDrawing => null;

        public System.Windows.Forms.Cursor FormCursor
        {
            get { return _formCursor; }
            set
            {
                _formCursor = value;
                Cursor = value == System.Windows.Forms.Cursors.WaitCursor ? System.Windows.Input.Cursors.Wait : null;
            }
        }

        public object Invoke(Delegate method)
        {
            return Dispatcher.Invoke(method);
        }

        public object Invoke(Delegate method, params object[] args)
        {
            return Dispatcher.Invoke(method, args);
        }

        public void RefreshWindow()
        {
            InvalidateVisual();
            UpdateLayout();
        }

        #endregion
    }
}
