/*
 * Carries the values for a notification message to the author about a dictation. HasAttachments
 * reports whether any files go with it.
 */
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Parameters for sending notification messages to the author
    /// </summary>
    internal class AuthorMailNotifParam
    {
        internal string ReceivingPath = "";
        internal string DictationName = "";
        internal enDictationState DictationState = enDictationState.None;
        internal string[] Attachments;
        internal bool SaveAttachmentsEnabled;

        /// <summary>
        /// True only when the array is non-null and has at least one element, so callers need no
        /// separate null check.
        /// </summary>
        internal bool HasAttachments => Attachments != null && Attachments.Length != 0;
    }
}
