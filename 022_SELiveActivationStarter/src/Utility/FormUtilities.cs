/*
 * Virtual, logged wrapper that closes the given form; a null form throws.
 */
using Zentevik.GALNENIA.SpeechExec;
using System.Windows.Forms;

namespace SELive.ActivationStarter.Utility
{
    public class FormUtilities
    {
        public virtual void CloseForm(Form f)
        {
            Trace.LogEnter("FormUtilities", "CloseForm");

            f.Close();
        }
    }
}
