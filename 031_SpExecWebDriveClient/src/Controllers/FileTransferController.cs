/*
 * Moves dictation files between a local folder and the web drive backend through
 * AzureController.SELiveServiceClient, with FileTransferControllerHelper building file descriptors
 * and moving chunks. An upload runs in order: re-hash changed files and record new hashes in the
 * local cache repository, begin the upload to get per-file tokens, send each file's chunks, then
 * commit with EndUploadDictation, retrying when the server reports overload. Delete, copy and
 * per-dictation change queries split cache items into an XML descriptor plus other-file
 * descriptors and call the service only when the XML descriptor exists. Helper progress is relayed
 * through the two public events, with handlers attached per call and detached in finally blocks.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Model.SQLite;
using SpExec.WebDrive.LocalCache.Repositories;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;

#endregion

namespace SpExec.WebDrive.Client.Controllers
{
    public class FileTransferController
    {
        /// <summary>
        /// Raised with a file name and percentage, relayed from the helper's TransferProgress while
        /// an upload or download is running.
        /// </summary>
        public virtual event Action<string, int> TextAndPercentTransferProgress;
        /// <summary>
        /// Raised with a file name without extension just before a delete or copy request is sent.
        /// </summary>
        public virtual event Action<string> TextTransferProgress;

        /// <summary>
        /// Total attempts for the commit call. The counter starts at 1 and the fault is rethrown
        /// when it equals this value, so 3 gives three attempts with no delay between them.
        /// </summary>
        private const int MaxUploadRetryCount = 3;
        /// <summary>
        /// Given a dictation, uploads the given dictation to the subscription folder
        /// </summary>
        /// <param name="dictationId">The dictation Id</param>
        /// <param name="folderId">The target backend folder id</param>
        /// <param name="localFolderPath">The source local folder from which the given dictation is uploaded</param>
        /// <param name="dictationCacheItems">An array of cacheitems belonging to the provided dictation that are to be uploaded</param>
        /// <param name="webDriveViewBase"> </param>
        /// <param name="isCancelable"></param>
        /// <returns>Returns true if upload is complete, false if user cancelled it</returns>
        public virtual bool UploadDictation(Guid dictationId, Guid folderId, string localFolderPath, CacheItemChangeInfo[] dictationCacheItems, IWebDriveViewBase webDriveViewBase, bool isCancelable = false)
        {
            Trace.LogEnterC();
            var fileTransferControllerHelper = ObjectFactory.GetInstance<FileTransferControllerHelper>();
            // The handler is detached in the finally block, so it is removed even when the upload
            // throws.
            fileTransferControllerHelper.TransferProgress += OnUploadDownloadTransferProgress;

            try
            {
                // Copied because the helper takes it by ref and may change it; the changed value
                // becomes the source folder, while the original folderId stays the commit's target
                // folder.
                var sourceFolderId = folderId;
                var dictationInfoForBeginUpload = fileTransferControllerHelper.ConstructWebDriveFileClientStatuses(dictationId, dictationCacheItems, ref sourceFolderId);
                var dictationFilePaths = new List<string>();
                foreach (var cacheItem in dictationCacheItems)
                {
                    // Builds localFolderPath\Hierarchy\FileName, e.g. "C:\Data", "Sub", "a.xml"
                    // gives "C:\Data\Sub\a.xml". Later steps find these paths by matching the end
                    // of the path against a file name.
                    dictationFilePaths.Add(Path.Combine(localFolderPath, cacheItem.CacheItemInfoWithHash.Hierarchy, cacheItem.CacheItemInfoWithHash.FileName));
                }
                return UploadDictation(dictationId, sourceFolderId, folderId, dictationFilePaths.ToArray(), dictationInfoForBeginUpload, fileTransferControllerHelper, webDriveViewBase, isCancelable);
            }
            finally
            {
                fileTransferControllerHelper.TransferProgress -= OnUploadDownloadTransferProgress;
            }
        }

        private bool UploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, string[] dictationFilePaths, WebDriveFileClientStatusForUpload[] dictationInfoForBeginUpload, FileTransferControllerHelper fileTransferControllerHelper, IWebDriveViewBase webDriveViewBase, bool isCancelable)
        {
            Trace.LogEnterC();
            var azureController = ObjectFactory.GetInstance<AzureController>();
            var localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository,LocalCacheRepository>();

            // Collects entries with no current file. They are given their original file as current
            // and passed to EndUploadDictation as the final argument. Entries that have a current
            // file are re-hashed instead.
            var currentFileStatuses = new List<WebDriveFileClientStatusForUploadWithToken>();
            foreach (var file in dictationInfoForBeginUpload)
            {
                if (file.CurrentFile == null)
                {
                    // Filling CurrentFile here also keeps the later join, which keys on
                    // CurrentFile.Name, from reading a null.
                    file.CurrentFile = file.OriginalFile;
                    currentFileStatuses.Add(new WebDriveFileClientStatusForUploadWithToken() { OriginalFile = file.OriginalFile, CurrentFile = file.OriginalFile });
                    continue;
                }

                //Same as what is used below to calculate the hash to be used during upload. Recalculate at the last moment before begin upload so to reduce the time gap and minimize discrepancy if any
                var newHash = ObjectFactory.GetInstance<WebDriveUtility>().ComputeHash(dictationFilePaths.SingleOrDefault(i => i.EndsWith(file.CurrentFile.Name)));
                // When the file on disk no longer matches the recorded hash, the pending cache
                // item is located with the old hash and updated to the new one. The in-memory hash
                // is replaced only afterwards, because the lookup needs the old value.
                if (!newHash.SequenceEqual(file.CurrentFile.Hash))
                {
                    var cacheItemiToUpdate = new CacheItemInfoWithHash(file.CurrentFile.Name, file.CurrentFile.Hierarchy, targetFolderId, webDriveViewBase.SubscriptionId, file.CurrentFile.Hash, dictationId);
                    localCacheRepository.UpdateHashOfPendingCacheItem(cacheItemiToUpdate, newHash);
                    file.CurrentFile.Hash = newHash;
                }
            }

            // Begin the upload by creating an upload token and establishing the file metadata on the server for the XML, then we will be able to commit chunks.
            var uploadTokens = azureController.SELiveServiceClient.BeginUploadDictation(dictationId, sourceFolderId, dictationInfoForBeginUpload);
            // Left outer join by current file name. Every file stays in the result, and a file the
            // server returned no token for gets a null UploadToken, e.g. files a.xml and b.wav
            // with one token for a.xml give two entries, with b.wav's token null.
            var uploadInfo = dictationInfoForBeginUpload.GroupJoin(
                uploadTokens,
                dict => dict.CurrentFile.Name,
                result => result.Name,
                (dict, outer) => new { dict, outer }
                )
                .SelectMany(
                    e => e.outer.DefaultIfEmpty(),
                    (e, o) => new WebDriveFileClientStatusForUploadWithToken
                    {
                        OriginalFile = e.dict.OriginalFile,
                        CurrentFile = e.dict.CurrentFile,
                        UploadToken = o?.UploadToken
                    }
                ).ToArray();

            // Only files that received a token are sent. Cancellation is checked before each file,
            // and returning false here ends without calling EndUploadDictation.
            foreach (var uploadResult in uploadTokens)
            {
                //certain time if the webdrive view status changes to Aborted we will return false from here
                if (isCancelable && webDriveViewBase.IsProgressAborted)
                {
                    return false;
                }
                // The local path and the hash are found by matching the token's file name against
                // the end of each path or current name. SingleOrDefault throws if more than one
                // entry matches.
                var isSuccess = fileTransferControllerHelper.UploadFileChunks(targetFolderId, uploadResult.UploadToken.TransferId,
                                                            dictationFilePaths.SingleOrDefault(i => i.EndsWith(uploadResult.Name)),
                                                            dictationInfoForBeginUpload.SingleOrDefault(i => i.CurrentFile.Name.EndsWith(uploadResult.Name)).CurrentFile.Hash, webDriveViewBase, isCancelable);

                // A false result from the helper stops the loop before the commit step.
                if (!isSuccess)
                    return false;
            }

            int iRetryCount = 1;
            //Now that we have uploaded all the file chunks, commit the upload
            while (true)
            {
                try
                {
                    // Commits using the joined upload info plus the files that had no current
                    // file. Only ServerOverloadedFault is retried; any other exception leaves the
                    // loop at once.
                    azureController.SELiveServiceClient.EndUploadDictation(dictationId, sourceFolderId, targetFolderId, uploadInfo, currentFileStatuses.ToArray());
                    break;
                }
                catch (FaultException<ServerOverloadedFault> serverOverloadedFault)
                {
                    Trace.LogError(serverOverloadedFault);
                    // On the third consecutive overload fault the fault is rethrown to the caller.
                    if (iRetryCount == MaxUploadRetryCount)
                    {
                        throw serverOverloadedFault;
                    }
                    iRetryCount++;
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes the given files corresponding to a dictation on the backend in the target folder
        /// </summary>
        /// <param name="folderId">The backend folder Id where the files are present</param>
        /// <param name="dictationCacheItems">Contains the files corresponding to a dictation that are to be deleted with the ParentFolderId property set that indicates the folder it belongs to on the frontend</param>
        public virtual void DeleteDictation(Guid folderId, CacheItemChangeInfo[] dictationCacheItems)
        {
            Trace.LogEnterC();
            var fileTransferControllerHelper = ObjectFactory.GetInstance<FileTransferControllerHelper>();
            WebDriveFileInfoWithDictationId xmlFileInfo = null;
            WebDriveFileInfoWithHash[] otherFilesInfo = null;
            // The helper splits the cache items into the dictation's XML descriptor and
            // descriptors for its other files.
            fileTransferControllerHelper.ConstructWebDriveFileInfo(dictationCacheItems, out xmlFileInfo, out otherFilesInfo);
            DeleteDictation(folderId, xmlFileInfo, otherFilesInfo);
        }

        private void DeleteDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFileInfo, WebDriveFileInfoWithHash[] otherFilesInfo)
        {
            Trace.LogEnterC();
            // Without an XML descriptor nothing is sent and no progress event is raised.
            if (xmlFileInfo != null)
            {
                // Reports the XML name without extension, e.g. "D001.xml" is reported as "D001".
                OnDeleteTransferProgress(Path.GetFileNameWithoutExtension(xmlFileInfo.Name));
                var azureController = ObjectFactory.GetInstance<AzureController>();
                azureController.SELiveServiceClient.DeleteDictation(folderId, xmlFileInfo, otherFilesInfo);
            }
        }

        private void OnUploadDownloadTransferProgress(string fileName, int percent)
        {
            // Raises the event only when a handler is attached.
            if (TextAndPercentTransferProgress != null)
                TextAndPercentTransferProgress.Invoke(fileName, percent);
        }

        private void OnDeleteTransferProgress(string fileName)
        {
            if (TextTransferProgress != null)
                TextTransferProgress.Invoke(fileName);
        }

        /// <summary>
        /// Source descriptors come from the helper, while the target XML descriptor is built from
        /// the target cache item, whose WebDriveFolderId gives the destination folder.
        /// </summary>
        public virtual void CopyDictation(Guid sourceFolderId, CacheItemInfoWithHash[] sourceDictationCacheItems, CacheItemInfoWithHash targetDictationXmlCacheItem)
        {
            Trace.LogEnterC();
            FileTransferControllerHelper fileTransferControllerHelper = ObjectFactory.GetInstance<FileTransferControllerHelper>();
            WebDriveFileInfoWithDictationId xmlSourceFileInfo = null;
            WebDriveFileInfoWithHash[] otherSourceFilesInfo = null;
             fileTransferControllerHelper.ConstructWebDriveFileInfo(sourceDictationCacheItems, out xmlSourceFileInfo, out otherSourceFilesInfo);

              WebDriveFileInfoWithDictationId xmlTargetFileInfo = new WebDriveFileInfoWithDictationId()
                {Name = targetDictationXmlCacheItem.FileName, Hierarchy = targetDictationXmlCacheItem.Hierarchy, Hash = targetDictationXmlCacheItem.Hash, DictationId = targetDictationXmlCacheItem.DictationId};

            // xmlTargetFileInfo was just constructed and cannot be null, so only a missing source
            // XML descriptor skips the copy.
            if (xmlSourceFileInfo != null && xmlTargetFileInfo != null)
            {
                // Copy progress goes through the same text-only event used for deletes.
                OnDeleteTransferProgress(Path.GetFileNameWithoutExtension(xmlSourceFileInfo.Name));
                var azureController = ObjectFactory.GetInstance<AzureController>();
                azureController.SELiveServiceClient.CopyDictation(sourceFolderId, xmlSourceFileInfo, targetDictationXmlCacheItem.WebDriveFolderId, xmlTargetFileInfo);
            }
        }

        /// <summary>
        /// Sends the server name, hierarchy and hash for each given XML file that the local cache
        /// mapping knows, and returns the server's lists of files to download and delete.
        /// </summary>
        public virtual DictationChangesResult GetDictationXmlChangesForFolder(Guid folderId, string[] xmlFileNamesWithFullPath, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnterC();
            List<XmlFileInfoWithHash> dictationInfo = new List<XmlFileInfoWithHash>();
            int subscriptionId = webDriveViewBase.SubscriptionId;
            var localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();

            LocalCacheMapping localCacheMapping = ObjectFactory.GetInstance<LocalCacheMapping>();

            // The mapping is loaded for this subscription and folder once, before the per-file
            // lookups below.
            localCacheMapping.FillMapping(subscriptionId, folderId);

            foreach (string xmlFullPath in xmlFileNamesWithFullPath)
            {
                if (webDriveViewBase.IsProgressAborted)
                {
                    // On abort the entries already gathered are dropped, and a result with two
                    // empty arrays is returned without contacting the server.
                    return new DictationChangesResult() { FilesToDownload = new WebDriveFileInfoWithDictationId[0], FilesToDelete = new WebDriveFileInfoWithDictationId[0] };
                }
                // The subfolder hierarchy for the path is built before the mapping lookup for that
                // same path.
                webDriveUtility.ConstructSubfolderHierarchy(subscriptionId, folderId, xmlFullPath);
                var cacheItem = localCacheMapping.GetItem(subscriptionId, folderId, xmlFullPath);
                // Files missing from the mapping are skipped, so the server only receives entries
                // that are in the local cache.
                if (cacheItem != null)
                {
                    dictationInfo.Add(new XmlFileInfoWithHash { Name = cacheItem.FileName, Hierarchy = cacheItem.Hierarchy, Hash = cacheItem.Hash });
                }
            }
            var azureController = ObjectFactory.GetInstance<AzureController>();
            // Fails with a generic exception when no controller or service client is available,
            // after the local list has been built.
            if (azureController == null || azureController.SELiveServiceClient == null)
            {
                throw new Exception("Couldn't create WebDriveSynchronizerClient object");
            }
            return azureController.SELiveServiceClient.GetDictationXmlChangesForFolder(folderId, dictationInfo.ToArray());
        }

        public virtual DictationChangesResult GetChangesForDictation(Guid folderId, CacheItemInfo[] dictationCacheItems, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnterC();
            FileTransferControllerHelper fileTransferControllerHelper = ObjectFactory.GetInstance<FileTransferControllerHelper>();
            WebDriveFileInfoWithDictationId xmlFileInfo = null;
            WebDriveFileInfoWithHash[] otherFilesInfo = null;
            fileTransferControllerHelper.ConstructWebDriveFileInfo(dictationCacheItems, out xmlFileInfo, out otherFilesInfo);

            // With no XML descriptor among the items, the method returns null instead of calling
            // the server.
            if (xmlFileInfo != null)
            {
                var azureController = ObjectFactory.GetInstance<AzureController>();
                return azureController.SELiveServiceClient.GetChangesForDictation(folderId, xmlFileInfo, otherFilesInfo);
            }
            return null;
        }

        /// <summary>
        /// Downloads the given file from the backend, while updating the Download Progress and transfer rate
        /// </summary>
        /// <param name="localFolderPath">The local folder path where the file is to be downloaded to</param>
        public virtual void DownloadFile(CacheItemInfo cacheItemInfo, string localFolderPath, IWebDriveViewBase webDriveView)
        {
            Trace.LogEnterC();
            FileTransferControllerHelper fileTransferControllerHelper = ObjectFactory.GetInstance<FileTransferControllerHelper>();
            fileTransferControllerHelper.TransferProgress += OnUploadDownloadTransferProgress;
            try
            {
                // Chunk download and its progress reporting happen in the helper; this method only
                // relays the progress events.
                fileTransferControllerHelper.DownloadFileChunks(cacheItemInfo, localFolderPath,webDriveView);
            }
            catch
            {
                // Logs the file name, then rethrows with "throw;" so the original exception and
                // stack reach the caller.
                Trace.LogError("An error occured when downloading the file " + cacheItemInfo.FileName);
                throw;
            }
            finally
            {
                fileTransferControllerHelper.TransferProgress -= OnUploadDownloadTransferProgress;
            }
        }

        private void LogHashValues(CacheItemChangeInfo[] dictationCacheItems)
        {
            Trace.LogError("**************************************");
            foreach (var cacheItem in dictationCacheItems)
            {
                var newHashStr = string.Empty;
                var oldHashStr = string.Empty;
                // Appends each hash byte after a comma, e.g. bytes {1, 2} produce ", 1, 2".
                cacheItem.CacheItemInfoWithHash.Hash.ToList().ForEach(x => newHashStr = newHashStr + ", " + x);
                Trace.LogError(cacheItem.CacheItemInfoWithHash.FileName + " new hash: " + newHashStr);
            }
        }
    }
}
