namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The program's rounded panel.</summary>
    public class RoundedPanel : global::SpeechExec.Core.UI.WinForms.Controls.RoundedPanel { }
}
