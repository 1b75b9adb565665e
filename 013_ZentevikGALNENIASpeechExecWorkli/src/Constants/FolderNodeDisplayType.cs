/*
 * Three folder-node display modes with explicit values 0 to 2; ShowAllNodes is 0 and so is the
 * default.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Constants
{
    public enum FolderNodeDisplayType
    {
        ShowAllNodes = 0,
        HideOfflineSpeechDriveNodes = 1,
        HideAnySpeechDriveNodes = 2
    }
}
