using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SpeechExec.Core.UI.WinForms.Dialogs;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    /// <summary>The checks shared by the code dialogs of the device's PIN and PUK.</summary>
    public static class PINPUKCodeHelper
    {
        /// <summary>OK of a <see cref="FrmCodeDlg"/>: a new code must be given and consist of digits only; else the dialog stays open.</summary>
        public static void commonOnEncryCodeOKButtonClick(object sender, CancelEventArgs e)
        {
            var dialog = (FrmCodeDlg)sender;
            string code = dialog.NewCode1Plain;
            if (code.Length > 0 && code.All(char.IsDigit))
                return;
            e.Cancel = true;
            MessageBox.Show(dialog, UICommonStrings.ERROR_CODE_MUST_BE_DIGITS, dialog.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
