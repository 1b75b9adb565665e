using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The program's label.</summary>
    public class ExecUltraLabel : UltraLabel
    {
    }
}
