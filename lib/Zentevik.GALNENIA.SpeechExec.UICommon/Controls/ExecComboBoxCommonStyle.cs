using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The combo box of the program's common style.</summary>
    public class ExecComboBoxCommonStyle : ComboBox
    {
    }
}
