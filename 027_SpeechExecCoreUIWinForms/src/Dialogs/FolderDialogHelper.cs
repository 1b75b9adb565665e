namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    public static class FolderDialogHelper
    {
        public static FolderSelectDialog getFolderBrowserdialog(string initialPath, string title)
        {
            return new FolderSelectDialog(initialPath, title);
        }
    }
}
