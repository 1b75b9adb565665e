/*
 * Sends a mail to a single recipient: placeholders in the body are filled from the dictionary by
 * StringFormatHelper, and the message is handed to SendMailWithDefaultProgramWrapper.
 */
using System.Collections.Generic;

using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Delivery;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    public class MailManager
    {
        public void SendMailWithTemplate(string to, string subject, string body, Dictionary<string, string> placeHolders)
        {
            Trace.LogEnter("MailManager", "SendMailWithTemplate");

            MailTemplateClass mail = new MailTemplateClass();
            // The recipient string is used as one address and is not split on separators.
            mail.To = new string[] { to };
            mail.Subject = subject;
            body = new StringFormatHelper().Format(body, placeHolders, true);
            mail.BodyText = body;
            SendMailWithDefaultProgramWrapper.SendMail(mail);
        }
    }
}
