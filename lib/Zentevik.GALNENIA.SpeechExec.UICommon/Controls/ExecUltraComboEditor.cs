using Infragistics.Win.UltraWinEditors;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The combo editor of the program's common style.</summary>
    public class ExecUltraComboEditor : UltraComboEditor
    {
    }
}
