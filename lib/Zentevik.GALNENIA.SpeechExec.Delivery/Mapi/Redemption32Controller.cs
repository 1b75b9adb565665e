using System;
using SpExec.Email.Mapi.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Delivery.Mapi
{
    /// <summary>The program's mail session in the mail helper; logging off closes it, which ends the helper.</summary>
    public class Redemption32Controller
    {
        private ISERedemptionSession m_session;

        public Redemption32Controller(ISERedemptionSession session)
        {
            m_session = session;
        }

        public void LogOff()
        {
            ISERedemptionSession session = m_session;
            m_session = null;
            try
            {
                session?.Close();
            }
            catch (Exception)
            {
                // the helper may end before it answers
            }
        }
    }
}
