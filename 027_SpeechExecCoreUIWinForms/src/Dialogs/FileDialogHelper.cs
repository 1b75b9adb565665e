using System.Windows.Forms;

namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>Open and save file dialogs set up the one way the programs use them.</summary>
    public static class FileDialogHelper
    {
        public static OpenFileDialog getOpenFileDialog(string initialDirectory, string filter)
        {
            return new OpenFileDialog { InitialDirectory = initialDirectory, Filter = filter, CheckFileExists = true, RestoreDirectory = true };
        }

        public static OpenFileDialog getOpenFileDialogMultiSelect()
        {
            return new OpenFileDialog { Multiselect = true, CheckFileExists = true, RestoreDirectory = true };
        }

        public static SaveFileDialog getSaveFileDialog(string initialDirectory, string filter)
        {
            return new SaveFileDialog { InitialDirectory = initialDirectory, Filter = filter, OverwritePrompt = true, RestoreDirectory = true };
        }
    }
}
