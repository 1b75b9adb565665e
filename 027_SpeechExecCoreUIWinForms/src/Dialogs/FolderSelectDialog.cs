using System;
using System.Windows.Forms;

namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>Lets the user pick a folder; ShowDialog tells whether one was chosen.</summary>
    public class FolderSelectDialog : IDisposable
    {
        private readonly FolderBrowserDialog m_dialog = new FolderBrowserDialog();

        public FolderSelectDialog(string initialPath, string title)
        {
            m_dialog.SelectedPath = initialPath ?? "";
            m_dialog.Description = title;
        }

        public string SelectedPath
        {
            get { return m_dialog.SelectedPath; }
        }

        public bool ShowDialog(IWin32Window owner)
        {
            return m_dialog.ShowDialog(owner) == DialogResult.OK;
        }

        public void Dispose()
        {
            m_dialog.Dispose();
        }
    }
}
