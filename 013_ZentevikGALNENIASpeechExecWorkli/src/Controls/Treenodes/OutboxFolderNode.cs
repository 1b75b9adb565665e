/*
 * Outbox folder node that uses the outbox icon for both its available and unavailable images.
 */
using System.Drawing; //V2353
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    /// <summary>
    /// folder node representing outbox folder
    /// </summary>
    internal class OutboxFolderNode : MailFolderNode
    {
        #region constructors
        public OutboxFolderNode( string sKey ) : base( sKey, FolderType.OUTBOX_FOLDER )
        {
            Trace.LogEnter( "OutboxFolderNode", "OutboxFolderNode", "{0}", sKey );
            // determineImages has already run inside the base constructors; this line sets the
            // outbox image as the current image once all base constructors have finished.
            Image = m_imgAvailable;
        }

        protected override void determineImages()
        {
            determineImages( null );
        }

        /// <summary>
        /// Ignores folder existence, so the icon is the same whether or not the folder exists.
        /// </summary>
        protected override void determineImages( bool? doesFolderExist )
        {
            Trace.LogEnter( "OutboxFolderNode", "determineImages" );
            m_imgAvailable = m_imgUnAvailable = WLResources.FolderOutbox;
        }
        #endregion
    }
}
