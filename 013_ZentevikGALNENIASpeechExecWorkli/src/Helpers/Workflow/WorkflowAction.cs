/*
 * Nine workflow actions with implicit values 0 to 8; None is 0 and so is the default.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow
{
    public enum WorkflowAction
    {
        None,
        None_DictationUsedBySomeoneElse,
        OnlineRecognizer,
        CorrectionWindow,
        SimplePlayer,
        Recorder,
        Player,
        PlayerLimited,
        Player_LockFile
    }
}
