/*
 * Wraps Control.FindForm in a virtual, logged method that a subclass can replace.
 */
using Zentevik.GALNENIA.SpeechExec;
using System.Windows.Forms;

namespace SELive.ActivationStarter.Utility
{
    public class ControlUtilities
    {
        public virtual Form FindForm(Control c)
        {
            Trace.LogEnter("ControlUtilities", "FindForm");

            return c.FindForm();
        }
    }
}
