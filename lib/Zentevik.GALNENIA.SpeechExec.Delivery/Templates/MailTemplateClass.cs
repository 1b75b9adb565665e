using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    /// <summary>An e-mail to send: recipients, subject, text and attachments. Its XML is also the form of the preset mail contents.</summary>
    public class MailTemplateClass : TemplateClass
    {
        public enum enShowSendDialog
        {
            Never,
            Always
        }

        public string[] To { get; set; } = new string[0];

        public string Subject { get; set; }

        public string BodyText { get; set; }

        /// <summary>Files to send besides the dictation.</summary>
        public string[] Attachments { get; set; } = new string[0];

        /// <summary>Takes recipients, subject and text from preset mail contents; empty values are taken only when <paramref name="bApplyEmptyValues"/> is set.</summary>
        public void ApplySettingsAsXML(string sXML, bool bApplyEmptyValues)
        {
            var preset = (MailTemplateClass)FromXml(sXML);
            if (bApplyEmptyValues || preset.To.Length > 0)
                To = preset.To;
            if (bApplyEmptyValues || !string.IsNullOrEmpty(preset.Subject))
                Subject = preset.Subject;
            if (bApplyEmptyValues || !string.IsNullOrEmpty(preset.BodyText))
                BodyText = preset.BodyText;
        }

        public override void ApplySettingsAndCreateXML(IWin32Window owner, ref string sXMLData, ref bool bAborted)
        {
            if (ShowSendMsgDialog == enShowSendDialog.Always)
            {
                using (var dialog = new FrmEmailContentsConfig())
                {
                    dialog.MailContentsXML = ToXml();
                    dialog.TitlePostfix = SendDlgTitlePostfix;
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                    {
                        bAborted = true;
                        return;
                    }
                    ApplySettingsAsXML(dialog.MailContentsXML, true);
                }
            }
            base.ApplySettingsAndCreateXML(owner, ref sXMLData, ref bAborted);
        }
    }
}
