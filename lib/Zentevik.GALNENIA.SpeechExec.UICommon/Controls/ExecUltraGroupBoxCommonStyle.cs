using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The group box of the program's common style, framing a group of settings.</summary>
    public class ExecUltraGroupBoxCommonStyle : UltraGroupBox
    {
    }
}
