namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Recognition
{
    /// <summary>
    /// The introduction shown before speech-recognition training from a pocket-memo recording. The Worklist's window
    /// manager tracks it as an open window type; nothing in the build opens it yet.
    /// </summary>
    public class FrmDpmDragonTrainingIntro : FrmBase
    {
    }
}
