/*
 * Stand-in for the plug-ins that hand mails to a mail client program (Simple MAPI, Extended MAPI,
 * Lotus Notes, GroupWise). No such client runs here: testing and sending report that it is not available.
 */
using Zentevik.GALNENIA.SpeechExec.Delivery.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns
{
    public class MailClientPlugIn : DeliveryPlugIn
    {
        private readonly string m_clientName;

        public MailClientPlugIn(string id, string clientName) : base(id)
        {
            m_clientName = clientName;
        }

        public override void Test()
        {
            throw new ExBaseDeliveryException("The mail client (" + m_clientName + ") is not available.");
        }

        public override void Send(TemplateClass item, string[] files)
        {
            Test();
        }
    }
}
