/*
 * Shows an error as a modal message box with a localized error title, an OK button and the error
 * icon, after logging the message text.
 */
using Zentevik.GALNENIA.SpeechExec;
using SELive.ActivationStarter.Resources;
using System;
using System.Windows.Forms;

namespace SELive.ActivationStarter.Utility
{
    public class MessageBoxDisplayer
    {
        public MessageBoxDisplayer()
        {
            Trace.LogEnter("MessageBoxDisplayer", "MessageBoxDisplayer");
        }

        /// <summary>
        /// A null owner is allowed; the box then has no owner window.
        /// </summary>
        public virtual DialogResult ShowError(IWin32Window owner, String errorMessage)
        {
            Trace.LogEnter("MessageBoxDisplayer", "ShowError", "{0}", errorMessage);

            return MessageBox.Show(owner, errorMessage, ActivationStarterStrings.TitleError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
