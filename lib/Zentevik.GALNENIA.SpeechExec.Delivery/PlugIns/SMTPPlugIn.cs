/*
 * Delivers a MailTemplateClass as one SMTP message, with the item's files as attachments. The
 * sender, server, port, SSL flag and credentials come from the plug-in settings. Test only opens a
 * raw TCP connection and checks for a 220 greeting, without logging in or using SSL.
 */
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using Zentevik.GALNENIA.SpeechExec.Delivery.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns
{
    /// <summary>Sends e-mails to the SMTP server of its settings.</summary>
    public class SMTPPlugIn : DeliveryPlugIn
    {
        public SMTPPlugIn() : base("PlugInPOPSMTP", "SMTPServer", "Port", "EnableSsl", "UserName", "Password", "From")
        {
        }

        private int Port
        {
            // A missing or non-numeric Port setting falls back to 25.
            get { return int.TryParse(GetSetting("Port"), out int port) ? port : 25; }
        }

        public override void Test()
        {
            using (var client = new TcpClient())
            {
                client.ReceiveTimeout = 10000;
                client.Connect(GetSetting("SMTPServer"), Port);
                string greeting = new StreamReader(client.GetStream()).ReadLine();
                // A server that closes without sending a line gives null, which is reported the
                // same way as a wrong greeting.
                if (greeting == null || !greeting.StartsWith("220"))
                    throw new ExBaseDeliveryException("The SMTP server does not answer: " + greeting);
            }
        }

        public override void Send(TemplateClass item, string[] files)
        {
            var mailItem = (MailTemplateClass)item;
            // An empty From setting makes MailAddress throw before anything is sent.
            using (var message = new MailMessage { From = new MailAddress(GetSetting("From")), Subject = mailItem.Subject ?? "", Body = mailItem.BodyText ?? "" })
            using (var client = new SmtpClient(GetSetting("SMTPServer"), Port) { EnableSsl = GetSetting("EnableSsl") == "true", Timeout = 30000 })
            {
                // Each recipient is added as it stands, so an invalid address throws here.
                foreach (string to in mailItem.To)
                    message.To.Add(to);
                foreach (string file in files)
                    message.Attachments.Add(new Attachment(file));
                if (GetSetting("UserName") != "")
                    client.Credentials = new NetworkCredential(GetSetting("UserName"), GetSetting("Password"));
                client.Send(message);
            }
        }
    }
}
