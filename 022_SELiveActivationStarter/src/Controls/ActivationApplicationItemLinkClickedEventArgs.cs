/*
 * Carries the application item whose link was clicked to the page handlers, which use its
 * ApplicationType to look up the matching download URL or installed executable.
 */
using Zentevik.GALNENIA.SpeechExec;

namespace SELive.ActivationStarter.Controls
{
    public class ActivationApplicationItemLinkClickedEventArgs
    {
        #region Public Members

        /// <summary>
        /// Gets the event Sender
        /// </summary>
        public ActivationApplicationItemControlBase SourceApplicationItem { get; private set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Stores the reference as given; handlers read SourceApplicationItem.ApplicationType from
        /// it.
        /// </summary>
        public ActivationApplicationItemLinkClickedEventArgs(ActivationApplicationItemControlBase source)
        {
            Trace.LogEnter();

            SourceApplicationItem = source;
        }

        #endregion
    }
}
