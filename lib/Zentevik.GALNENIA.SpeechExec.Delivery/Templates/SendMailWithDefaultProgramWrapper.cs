/*
 * Opens a new message in the user's default mail program through a mailto: link. A mailto: link carries
 * no files, so the paths of the attachments are listed at the end of the text for the user to attach.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    public static class SendMailWithDefaultProgramWrapper
    {
        public static bool SendMail(MailTemplateClass mail)
        {
            string body = mail.BodyText ?? "";
            if (mail.Attachments.Length > 0)
                body += "\r\n\r\n" + string.Join("\r\n", mail.Attachments);
            string uri = "mailto:" + string.Join(";", mail.To.Select(Uri.EscapeDataString))
                + "?subject=" + Uri.EscapeDataString(mail.Subject ?? "") + "&body=" + Uri.EscapeDataString(body);
            try
            {
                Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
