namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>The base of the WinForms splash screens: a window other windows do not put themselves over.</summary>
    public class FrmSplashScreenBase : FrmBase
    {
    }
}
