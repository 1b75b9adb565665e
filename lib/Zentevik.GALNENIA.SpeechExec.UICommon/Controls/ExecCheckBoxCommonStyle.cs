using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The check box of the program's common style.</summary>
    public class ExecCheckBoxCommonStyle : CheckBox
    {
    }
}
