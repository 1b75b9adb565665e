using System.Windows;
using SpExec.Core.UI.Wpf.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// The window manager's dialogs as the licensing code asks for them. A class of its own, because the interface names
    /// WPF types: the window manager itself stays loadable where WPF is missing (the WinForms parts under Mono).
    /// </summary>
    internal sealed class DialogDisplayer : IDialogDisplayer
    {
        private readonly FormManager _formManager;

        internal DialogDisplayer(FormManager formManager)
        {
            _formManager = formManager;
        }

        public bool? ShowDialog<T>(params object[] paramsForConstructor) where T : WndBase
        {
            return _formManager.ShowDialog<T>(paramsForConstructor);
        }

        public void ShowErrorMessage(string errorMessage)
        {
            _formManager.ShowErrorMessage(errorMessage);
        }

        public void ShowErrorMessage(string errorMessage, string details)
        {
            _formManager.ShowErrorMessage(errorMessage, details);
        }

        public void ShowWarningMessage(string warningMessage)
        {
            _formManager.ShowWarningMessage(warningMessage);
        }

        public MessageBoxResult ShowQuestion(string question, MessageBoxButton buttons)
        {
            return _formManager.ShowQuestion(question, buttons);
        }

        public void SetCursor(System.Windows.Forms.Cursor cursor)
        {
            _formManager.SetCursor(cursor);
        }
    }
}
