/*
 * Contract for showing dialogs and messages. ShowDialog takes a WndBase subtype and constructor
 * arguments and returns a nullable bool. ShowQuestion returns a WPF MessageBoxResult, and
 * SetCursor takes a Windows Forms cursor.
 */
using System.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces
{
    public interface IDialogDisplayer
    {
        bool? ShowDialog<T>(params object[] paramsForConstructor) where T : SpExec.Core.UI.Wpf.Windows.WndBase;
        void ShowErrorMessage(string errorMessage);
        void ShowErrorMessage(string errorMessage, string details);
        void ShowWarningMessage(string warningMessage);
        MessageBoxResult ShowQuestion(string question, MessageBoxButton buttons);
        void SetCursor(System.Windows.Forms.Cursor cursor);
    }
}
