using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The group box of the program's common style.</summary>
    public class ExecUltraGroupBox : UltraGroupBox
    {
    }
}
