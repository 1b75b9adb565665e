/*
 * One mail session of the 64-bit helper, handed to the caller through Remoting. Closing it raises
 * SessionClosed, which ends the helper process.
 */
using System;
using SpExec.Email.Mapi.Shared;

namespace SpExec.SE64Mailer
{
    public class Redemption64Controller : MarshalByRefObject, ISERedemptionSession
    {
        public event Action SessionClosed;

        public void Close()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter(GetType().Name, "Close");
            SessionClosed?.Invoke();
        }
    }
}
