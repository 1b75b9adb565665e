using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>A panel of the program's common style drawn as a frame around its client area.</summary>
    public class ExecUltraPanelAsFrame : UltraPanel
    {
    }
}
