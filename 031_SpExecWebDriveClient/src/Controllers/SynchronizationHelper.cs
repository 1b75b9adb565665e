/*
 * Synchronizes one subscription's dictations in both directions. Upward, the pending cache items
 * of a dictation are deleted on the server when every item has a delete or no operation, and
 * uploaded otherwise; the cached operations are then finalized, and any failure is wrapped in
 * SynchronizeFromClientException. Downward, the server's change list for a dictation drives local
 * deletes and downloads filtered by file type. Collaborators are fetched from ObjectFactory on
 * each call, and the view supplies the subscription, the queue flags, progress text and abort.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;

namespace SpExec.WebDrive.Client.Controllers
{
    /// <summary>
    /// Brings the local cache and SpeechDrive together: pending local operations go to the server (upload or delete, then the
    /// operation is committed in the cache), and the server's changes of a dictation come down (files deleted, files downloaded).
    /// </summary>
    public class SynchronizationHelper
    {
        /// <summary>Sends every pending dictation of the subscription that is not waiting in the upload queue.</summary>
        public virtual void SynchronizeFromClient(IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter(nameof(SynchronizationHelper), nameof(SynchronizeFromClient));

            // The view's flags are passed through to select items; a null result means nothing is
            // pending.
            var pendingDictations = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>()
                .GetPendingDictationCacheItemsNotInUploadQueue(webDriveViewBase.SubscriptionId, webDriveViewBase.ExcludeBackgroundProcessedItems, webDriveViewBase.IsSRQueueRunning);
            if (pendingDictations == null)
            {
                return;
            }

            // Null groups are skipped. Each dictation is sent without the chance to cancel, and a
            // failure throws and stops the dictations still left.
            foreach (var dictationCacheItems in pendingDictations.Where(d => d != null))
            {
                SynchronizeDictationFromClient(dictationCacheItems, webDriveViewBase, false);
            }
        }

        /// <summary>Sends one queued dictation and takes it out of the queue. Returns false when the user aborted the upload.</summary>
        public virtual bool SynchronizeDictationFromUploadQueue(Guid dictationId, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter(nameof(SynchronizationHelper), nameof(SynchronizeDictationFromUploadQueue), "{0}", dictationId);

            var dictationCacheItems = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetCacheItemsOfDictation(dictationId);
            // A dictation unknown to the cache counts as done, but its queue entry is not removed
            // here.
            if (dictationCacheItems == null)
            {
                return true;
            }

            // After an abort the dictation stays in the upload queue, so it can be sent again
            // later.
            if (!SynchronizeDictationFromClient(dictationCacheItems, webDriveViewBase, true))
            {
                return false;
            }
            // Reached only after the upload and cache finalization succeeded; an exception skips
            // the removal too.
            ObjectFactory.GetInstance<LocalCacheHelper>().RemoveDictationFromUploadQueue(dictationId);
            return true;
        }

        /// <summary>
        /// Returns false only when a cancelable upload was aborted; the cached operations are then
        /// left unfinalized.
        /// </summary>
        private bool SynchronizeDictationFromClient(CacheItemChangeInfo[] dictationCacheItems, IWebDriveViewBase webDriveViewBase, bool isCancelable)
        {
            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            var fileTransferController = ObjectFactory.GetInstance<FileTransferController>();
            CacheItemInfo[] cacheItemInfos = dictationCacheItems.Select(c => (CacheItemInfo)c.CacheItemInfoWithHash).ToArray();

            try
            {
                Guid folderId = localCacheHelper.GetWebfolderIdForDictation(dictationCacheItems);
                // For example, items with Delete and null operations take the delete path, while
                // any New or Update item leads to an upload; an empty array also takes the delete
                // path.
                if (dictationCacheItems.All(c => c.Operation == null || c.Operation == LocalCacheOperation.Delete))
                {
                    fileTransferController.DeleteDictation(folderId, dictationCacheItems);
                }
                else
                {
                    // A missing dictation ID is passed on as Guid.Empty.
                    Guid dictationId = localCacheHelper.GetDictationIdForDictation(dictationCacheItems) ?? Guid.Empty;
                    string localFolderPath = ObjectFactory.GetInstance<WebDriveUtility>().GetLocalPathForWebfolderId(webDriveViewBase.SubscriptionId, folderId);
                    // The items are marked as started before the transfer, so the mark is already
                    // set when the upload aborts or fails.
                    localCacheHelper.SetBeginUploadStartedOfDictation(cacheItemInfos);
                    if (!fileTransferController.UploadDictation(dictationId, folderId, localFolderPath, dictationCacheItems, webDriveViewBase, isCancelable))
                    {
                        return false;
                    }
                }
                // Runs for both the delete and the upload path, once the server call has returned.
                localCacheHelper.FinalizeCachedOperations(cacheItemInfos);
                return true;
            }
            catch (Exception ex)
            {
                // The dictation's items travel with the exception so the caller can tell which
                // dictation failed.
                throw new SynchronizeFromClientException(dictationCacheItems, ex);
            }
        }

        /// <summary>Asks the server for the changes of a dictation and applies them. Returns the names of the downloaded files.</summary>
        public virtual string[] SynchronizeDictationFromServer(CacheItemInfo[] dictationCacheItems, IWebDriveViewBase webDriveViewBase, GetWebDriveFileTypes fileTypes)
        {
            Trace.LogEnter(nameof(SynchronizationHelper), nameof(SynchronizeDictationFromServer));

            Guid folderId = ObjectFactory.GetInstance<LocalCacheHelper>().GetWebfolderIdForDictation(dictationCacheItems);
            DictationChangesResult changes = ObjectFactory.GetInstance<FileTransferController>().GetChangesForDictation(folderId, dictationCacheItems, webDriveViewBase);
            // When there are no changes, no files are downloaded and an empty array is returned.
            if (changes == null)
            {
                return new string[0];
            }
            return SynchronizeDictationFilesFromServer(changes.FilesToDownload, changes.FilesToDelete, folderId, webDriveViewBase, fileTypes);
        }

        /// <summary>
        /// Deletes the files that the server deleted and downloads the changed files of the asked types, the XML file last (its arrival
        /// completes the dictation). Files with a pending local operation are left alone. Returns the names of the downloaded files.
        /// </summary>
        public virtual string[] SynchronizeDictationFilesFromServer(WebDriveFileInfoWithDictationId[] filesToDownload, WebDriveFileInfoWithHash[] filesToDelete, Guid folderId, IWebDriveViewBase webDriveViewBase, GetWebDriveFileTypes fileTypes)
        {
            Trace.LogEnter(nameof(SynchronizationHelper), nameof(SynchronizeDictationFilesFromServer));

            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            int subscriptionId = webDriveViewBase.SubscriptionId;
            string localFolderPath = ObjectFactory.GetInstance<WebDriveUtility>().GetLocalPathForWebfolderId(subscriptionId, folderId);

            // Deletes run before downloads, and a null list counts as empty; a null hierarchy
            // becomes "" so the path points at the folder itself.
            foreach (var file in filesToDelete ?? new WebDriveFileInfoWithHash[0])
            {
                string hierarchy = file.Hierarchy ?? string.Empty;
                localCacheHelper.DeleteFileWithCacheRegistration(null, new CacheItemInfoWithoutId(file.Name, hierarchy, folderId, subscriptionId),
                    Path.Combine(localFolderPath, hierarchy, file.Name), webDriveViewBase);
            }

            var downloaded = new List<string>();
            var fileTransferController = ObjectFactory.GetInstance<FileTransferController>();
            // Files of unwanted types are skipped; OrderBy puts false before true, so XML files
            // come last, and because it is stable the other files keep the server's order.
            foreach (var file in (filesToDownload ?? new WebDriveFileInfoWithDictationId[0]).Where(f => IsOfTypes(f.Name, fileTypes)).OrderBy(f => IsXml(f.Name)))
            {
                string hierarchy = file.Hierarchy ?? string.Empty;
                webDriveViewBase.UpdateProgressText(string.Format(Properties.Resources.DownloadingFile, file.Name));
                // The name is added to the result after the call returns, whether or not the
                // helper actually downloaded the file.
                localCacheHelper.DownloadFileWithCacheRegistrationIfLocalFileHasNoOperation(new CacheItemInfo(file.DictationId, file.Name, hierarchy, folderId, subscriptionId),
                    Path.Combine(localFolderPath, hierarchy), webDriveViewBase, fileTransferController);
                downloaded.Add(file.Name);
            }
            return downloaded.ToArray();
        }

        private static bool IsXml(string fileName)
        {
            return string.Compare(Path.GetExtension(fileName), ".xml", true) == 0;
        }

        /// <summary>
        /// An XML file follows the XML flag, a media extension follows the audio flag, and every
        /// other file counts as a document.
        /// </summary>
        private static bool IsOfTypes(string fileName, GetWebDriveFileTypes fileTypes)
        {
            if (IsXml(fileName))
            {
                return fileTypes.IsXmlNeeded();
            }
            return ExtensionConstants.fileHasMediaExtension(fileName) ? fileTypes.IsAudioNeeded() : fileTypes.IsDocumentNeeded();
        }
    }
}
