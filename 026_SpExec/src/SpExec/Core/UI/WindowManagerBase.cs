using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Core.UI
{
    /// <summary>
    /// A class that manages all Windows.
    /// </summary>
    public class WindowManagerBase
    {
        public WindowManagerBase()
        {
            Trace.LogEnter("WindowManagerBase", "WindowManagerBase");

            _lockObject = new object();
            _windows = new List<IWindow>();
            _modalWindows = new List<IWindow>();
        }

        public void Initialize()
        {
            Trace.LogEnter("WindowManagerBase", "Initialize");
            WindowLoadedNotifier.WindowLoaded += AddWindow;
        }

        public void Deinitialize()
        {
            Trace.LogEnter("WindowManagerBase", "Deinitialize");

            try
            {
                WindowLoadedNotifier.WindowLoaded -= AddWindow;
            }
            catch { /* ignore exception */ }
        }

        public virtual void AddWindow(IWindow window)
        {
            Trace.LogEnter("WindowManagerBase", "AddWindow");

            // Enables the manager to know when a window got closed and have to be removed
            //  - The AfterShowDialog is input only for modal Windows opened with ShowDialog()
            //  - The WindowClose is only raised when the window really gets closed. A window that is opend with Show()
            //          is not really closed, when clicking on the close "X", the Window only gets hidden. In such cases the AfterShowDialog is called.
            if (_windows.Contains(window))
            {
                throw new Exception("This window already extends in the WindowManager's list due to some inconsistent behaviour!");
            }
            window.AfterShowDialogAsync += RemoveWindow;
            window.WindowClosed += RemoveWindow;

            // Finally add the window to the Collection
            _windows.Add(window);

            if (IsWindowModal(window))
                _modalWindows.Add(window);
        }

        public virtual void RemoveWindow(IWindow window)
        {
            Trace.LogEnter("WindowManagerBase", "RemoveWindow");

            try
            {
                window.AfterShowDialogAsync -= RemoveWindow;
            }
            catch { /* ignore exception */ }

            try
            {
                window.WindowClosed -= RemoveWindow;
            }
            catch { /* ignore exception */ }

            if (_windows.Contains(window) == false)
            {
                throw new Exception("The specified window is not present in the Manager!");
            }

            _windows.Remove(window);
            _modalWindows.Remove(window);
        }

        public void Clear()
        {
            Trace.LogEnter("WindowManagerBase", "Clear");

            _windows.Clear();
            _modalWindows.Clear();
        }

        public virtual bool IsWindowModal(IWindow window)
        {
            Trace.LogEnter("WindowManagerBase", "IsWindowModal");

            return window.IsModal;
        }

        public int Count
        {
            get
            {
                return _windows.Count;
            }
        }

        protected IWindow this[int index]
        {
            get
            {
                return _windows[index];
            }
        }

        public bool IsAModalDialogOpen
        {
            get
            {
                lock (_lockObject)
                {
                    // First handle the MessageBox which is shown blocking, does not recognized by any window collections
                    if (IsMessageBoxDisplayed)
                        return true;

                    // Try to handle all other open modal windows
                    foreach (var window in _windows)
                    {
                        try
                        {
                            if ((window.IsModal) && (window.IsVisible))
                                return true;
                        }
                        catch
                        {
                            // In the case of access violation exception, reports false
                            //   -> Access violation is due to 'improper' destruction of a window, possibly due to abort closed within the calling window.
                            return false;
                        }
                    }
                }

                return false;
            }
        }

        public IWindow LastOpenedWindow
        {
            get
            {
                if (_windows.Count <= 0)
                    return null;

                return _windows[_windows.Count - 1];
            }
        }

        public IWindow LastOpenedModalWindow
        {
            get
            {
                if (_modalWindows.Count <= 0)
                    return null;

                return _modalWindows[_modalWindows.Count - 1];
            }
        }

        public bool IsMessageBoxDisplayed { private get; set; }

        private object _lockObject;
        private List<IWindow> _windows;
        private List<IWindow> _modalWindows;
    }
}
