/*
 * Signature for handlers that answer a folder request through its arguments.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void BrowseForFolderEventHandler(BrowseForFolderEventArgs e);
}
