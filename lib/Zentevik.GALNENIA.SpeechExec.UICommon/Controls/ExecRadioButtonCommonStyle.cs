using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The radio button of the program's common style.</summary>
    public class ExecRadioButtonCommonStyle : RadioButton
    {
    }
}
