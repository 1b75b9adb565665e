/*
 * Seven worklist panel kinds with implicit values 0 to 6; MainGrid is 0.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    internal enum WorklistPanelType
    {
        MainGrid,
        FolderTree,
        DevicesTree,
        Filter,
        WaitingList,
        SpeechRecognition,
        UploadQueue
    }
}
