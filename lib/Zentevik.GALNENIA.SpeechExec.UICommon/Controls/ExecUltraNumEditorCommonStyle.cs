using Infragistics.Win.UltraWinEditors;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The number box of the program's common style.</summary>
    public class ExecUltraNumEditorCommonStyle : UltraNumericEditor
    {
    }
}
