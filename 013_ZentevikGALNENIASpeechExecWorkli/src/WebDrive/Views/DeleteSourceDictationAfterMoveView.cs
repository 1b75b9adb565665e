/*
 * Deletes the source dictation after a move, then tidies the local web folder cache. After the
 * dictation and its folder entry are removed, the code looks up the web folder id, its local path
 * and the dictation's subfolder hierarchy. It then deletes that subfolder if it is empty.
 * Dequeueing uses the same result mapping as the plain delete view.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Core;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class DeleteSourceDictationAfterMoveView : WebDriveViewBase, IDeleteDictationView
    {
        public DeleteSourceDictationAfterMoveView(IProgressCallback progressForm = null) : base(progressForm)
        {
        }

        public void DeleteDictation(string dictationFilePath)
        {
            // The dictation and its folder entry are removed before the cleanup, so the subfolder
            // can already be empty when it is checked.
            deleteDictation(dictationFilePath);
            DeleteDictationEntryFromFolder(dictationFilePath);

            //Remove empty subfolders from webfolder cache in case it is not root folder
            try
            {
                // Any exception from these lookups or from the removal is swallowed, so a failed
                // cleanup never fails the delete that already happened.
                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
                var webfolderId = webDriveUtility.GetWebfolderId(dictationFilePath);
                var localPath = webDriveUtility.GetLocalPathForWebfolderId(SubscriptionId, webfolderId);
                var subFolder = webDriveUtility.ConstructSubfolderHierarchy(SubscriptionId, webfolderId, dictationFilePath);

                // A null or empty hierarchy skips the removal entirely.
                if (!string.IsNullOrEmpty(subFolder))
                {
                    var lcHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    lcHelper.DeleteSubfolderIfEmpty(localPath, subFolder);
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Only NotInQueue and Dequeued pass through. Every other queue result becomes
        /// CannotDequeue.
        /// </summary>
        public DequeueForDeleteResult DequeueDictation(string dictationFilePath)
        {
            var dequeuResult = 
                Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue.WebDriveQueueUploader.I.DequeueDictationIfInQueue(dictationFilePath);
            switch (dequeuResult)
            {
                case Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue.DequeueResult.NotInQueue:
                    return DequeueForDeleteResult.NotInQueue;
                case Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue.DequeueResult.Dequeued:
                    return DequeueForDeleteResult.Dequeued;
                default:
                    return DequeueForDeleteResult.CannotDequeue;
            }
        }
    }
}
