using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The label of the program's common style; its look comes from the style set it names.</summary>
    public class ExecUltraLabelCommonStyle : UltraLabel
    {
    }
}
