using Infragistics.Win.UltraWinEditors;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The text box of the program's common style.</summary>
    public class ExecUltraTextEditorCommonStyle : UltraTextEditor
    {
        public System.Windows.Forms.ScrollBars Scrollbars
        {
            get { return ScrollBars; }
            set { ScrollBars = value; }
        }
    }
}
