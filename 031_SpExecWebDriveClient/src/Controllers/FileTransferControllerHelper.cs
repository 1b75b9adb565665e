using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SELive.Service.Logic.Controllers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;

namespace SpExec.WebDrive.Client.Controllers
{
    /// <summary>
    /// The steps of a file transfer: the file descriptions that the service takes, and the encrypted transfer of a file's content
    /// in chunks to or from its blob.
    /// </summary>
    public class FileTransferControllerHelper
    {
        /// <summary>File name and percent done of the file being transferred.</summary>
        public virtual event Action<string, int> TransferProgress;

        /// <summary>
        /// Describes each file of a dictation for BeginUploadDictation: a new file has only its current version, an updated one its
        /// version before the update too, a file without a pending operation only its original version; a file being deleted is
        /// left out. An update that moved the dictation from another folder gives that folder as the source folder.
        /// </summary>
        public virtual WebDriveFileClientStatusForUpload[] ConstructWebDriveFileClientStatuses(Guid dictationId, CacheItemChangeInfo[] dictationCacheItems, ref Guid sourceFolderId)
        {
            Trace.LogEnterC();
            var statuses = new List<WebDriveFileClientStatusForUpload>();
            foreach (var item in dictationCacheItems)
            {
                var current = ToFileInfo(item.CacheItemInfoWithHash);
                switch (item.Operation)
                {
                    case LocalCacheOperation.New:
                        statuses.Add(new WebDriveFileClientStatusForUpload { CurrentFile = current });
                        break;
                    case LocalCacheOperation.Update:
                        var old = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>()
                            .GetOldCacheItemForCurrentlyUpdatedCacheItem(dictationId, item.CacheItemInfoWithHash);
                        if (old != null)
                        {
                            sourceFolderId = old.WebDriveFolderId;
                        }
                        statuses.Add(new WebDriveFileClientStatusForUpload { OriginalFile = old == null ? null : ToFileInfo(old), CurrentFile = current });
                        break;
                    case LocalCacheOperation.Delete:
                        break;
                    default:
                        statuses.Add(new WebDriveFileClientStatusForUpload { OriginalFile = current });
                        break;
                }
            }
            return statuses.ToArray();
        }

        public virtual void ConstructWebDriveFileInfo(CacheItemChangeInfo[] dictationCacheItems, out WebDriveFileInfoWithDictationId xmlFileInfo, out WebDriveFileInfoWithHash[] otherFilesInfo)
        {
            ConstructWebDriveFileInfo(dictationCacheItems.Select(c => c.CacheItemInfoWithHash).ToArray(), out xmlFileInfo, out otherFilesInfo);
        }

        /// <summary>Splits the files of a dictation into its XML file, which carries the dictation ID, and the others.</summary>
        public virtual void ConstructWebDriveFileInfo(CacheItemInfo[] dictationCacheItems, out WebDriveFileInfoWithDictationId xmlFileInfo, out WebDriveFileInfoWithHash[] otherFilesInfo)
        {
            Trace.LogEnterC();
            xmlFileInfo = null;
            var others = new List<WebDriveFileInfoWithHash>();
            foreach (var item in dictationCacheItems)
            {
                var hash = (item as CacheItemInfoWithHash)?.Hash;
                if (string.Compare(Path.GetExtension(item.FileName), ".xml", true) == 0)
                {
                    xmlFileInfo = new WebDriveFileInfoWithDictationId { Name = item.FileName, Hierarchy = item.Hierarchy, Hash = hash, DictationId = item.DictationId };
                }
                else
                {
                    others.Add(new WebDriveFileInfoWithHash { Name = item.FileName, Hierarchy = item.Hierarchy, Hash = hash });
                }
            }
            otherFilesInfo = others.ToArray();
        }

        /// <summary>
        /// Encrypts the file with the subscription's blob password and writes it to the blob of the transfer in chunks.
        /// Returns false when the user aborted a cancelable transfer.
        /// </summary>
        public virtual bool UploadFileChunks(Guid folderId, string transferId, string filePath, byte[] hash, IWebDriveViewBase webDriveViewBase, bool isCancelable)
        {
            Trace.LogEnterC(filePath);
            var azureController = ObjectFactory.GetInstance<AzureController>();
            var token = azureController.SELiveServiceClient.GetUploadTransferToken(folderId, transferId);
            var blob = azureController.CreateSharedAccessSignatureBlob(token);
            var encryption = new FileTransferControllerEncryption(webDriveViewBase.BlobPassword);
            var fileName = Path.GetFileName(filePath);

            using (var file = File.OpenRead(filePath))
            using (var blobStream = azureController.OpenBlobStreamForWrite(blob))
            {
                encryption.Init(blobStream);
                try
                {
                    var buffer = new byte[FileTransferControllerEncryptDecryptBase.ChunkSize];
                    long done = 0;
                    int read;
                    while ((read = file.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (isCancelable && webDriveViewBase.IsProgressAborted)
                        {
                            return false;
                        }
                        encryption.DoEncryptDecryptChunk(read == buffer.Length ? buffer : buffer.Take(read).ToArray());
                        done += read;
                        OnTransferProgress(fileName, (int)(done * 100 / Math.Max(1, file.Length)));
                    }
                    encryption.EndEncryptDecryptChunk();
                }
                finally
                {
                    encryption.DeInit();
                }
            }
            OnTransferProgress(fileName, 100);
            return true;
        }

        /// <summary>Reads the file's blob, decrypts it and writes it to the local folder under the file's name.</summary>
        public virtual void DownloadFileChunks(CacheItemInfo cacheItemInfo, string localFolderPath, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnterC(cacheItemInfo.FileName);
            var azureController = ObjectFactory.GetInstance<AzureController>();
            var token = azureController.SELiveServiceClient.GetDownloadTransferToken(cacheItemInfo.WebDriveFolderId,
                new WebDriveFileInfoWithHash { Name = cacheItemInfo.FileName, Hierarchy = cacheItemInfo.Hierarchy, Hash = (cacheItemInfo as CacheItemInfoWithHash)?.Hash });
            var blob = azureController.CreateSharedAccessSignatureBlob(token);
            var decryption = new FileTransferControllerDecryption(webDriveViewBase.BlobPassword);

            Directory.CreateDirectory(localFolderPath);
            using (var blobStream = azureController.OpenBlobStreamForRead(blob))
            using (var file = File.Create(Path.Combine(localFolderPath, cacheItemInfo.FileName)))
            {
                decryption.Init(file);
                try
                {
                    var buffer = new byte[FileTransferControllerEncryptDecryptBase.ChunkSize];
                    int read;
                    long done = 0;
                    while ((read = blobStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        decryption.DoEncryptDecryptChunk(read == buffer.Length ? buffer : buffer.Take(read).ToArray());
                        done += read;
                        OnTransferProgress(cacheItemInfo.FileName, blobStream.CanSeek && blobStream.Length > 0 ? (int)(done * 100 / blobStream.Length) : 0);
                    }
                    decryption.EndEncryptDecryptChunk();
                }
                finally
                {
                    decryption.DeInit();
                }
            }
            OnTransferProgress(cacheItemInfo.FileName, 100);
        }

        private static WebDriveFileInfoWithHash ToFileInfo(CacheItemInfoWithHash item)
        {
            return new WebDriveFileInfoWithHash { Name = item.FileName, Hierarchy = item.Hierarchy, Hash = item.Hash };
        }

        private void OnTransferProgress(string fileName, int percent)
        {
            TransferProgress?.Invoke(fileName, percent);
        }
    }
}
