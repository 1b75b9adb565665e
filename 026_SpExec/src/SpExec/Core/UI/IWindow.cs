/*
 * Describes a WinForms window that callers can close, refresh, activate and invoke onto its UI
 * thread, and query for title, modality, visibility and disposal state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SpExec.Core.UI
{
    public interface IWindow : IWin32Window
    {
        event Action<IWindow> WindowClosed;

        event Action<IWindow> AfterShowDialogAsync;

        string Title { get; }

        bool IsModal { get; }

        bool IsVisible { get; }

        /// <summary>
        /// When true, window work should be marshalled through Invoke below.
        /// </summary>
        bool IsInvokeRequired { get; }

        void Close();

        void RefreshWindow();

        object Invoke(Delegate method);

        object Invoke(Delegate method, params object[] args);

        // Sets or gets the cursor used once the mouse is over the dialog
        Cursor FormCursor { get; set; }

        void ActivateForm();
        bool IsDisposed { get; }

        bool Disposing { get; }
        Icon IconDrawing { get; }
    }
}
