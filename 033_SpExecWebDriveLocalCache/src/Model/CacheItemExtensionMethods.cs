/*
 * Converts between the SQLite cache entities and the detached info classes, and derives names and
 * ids from them. Rows become CacheItemInfoWithHash or CacheItemChangeInfo snapshots, while info
 * objects become new CacheItem or OldCacheItemBeforeUpdate rows with their flags preset. A
 * dictation's id is read from its single XML item.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using SpExec.WebDrive.LocalCache.Model.SQLite;
using System;
using System.IO;
using System.Linq;

namespace SpExec.WebDrive.LocalCache.Model {
    public static class CacheItemExtensionMethods {

        private static CacheItemInfoWithHash GetCacheItemInfoFromCacheItem(SQLite.CacheItem item) {
            // CacheItemInfoWithHash takes the hash before the dictation id, unlike CacheItemInfo's
            // constructor, which starts with the id.
            return new CacheItemInfoWithHash(item.FileName, item.Hierarchy, item.WebDriveFolderId, item.SubscriptionId, item.Hash, item.DictationId);
        }

        public static CacheItemInfoWithHash GetCacheItemInfoFromCacheItem(this OldCacheItemBeforeUpdate item) {
            return new CacheItemInfoWithHash(item.FileName, item.Hierarchy, item.WebDriveFolderId, item.SubscriptionId, item.Hash, item.DictationId);
        }

        public static string GetSoundFileNameOfDictationFile(this string dictationFileName) {

            // Names with a media extension are kept whole; any other loses its last extension and
            // any directory, so "a.wav.xml" becomes "a.wav" if it is not itself a media name.
            return ExtensionConstants.fileHasMediaExtension(dictationFileName) ? dictationFileName : Path.GetFileNameWithoutExtension(dictationFileName);
        }

        public static string GetSoundFileName(this SQLite.CacheItem cacheItem) {
            return GetSoundFileNameOfDictationFile(cacheItem.FileName);
        }

        /// <summary>
        /// A null Operation byte casts to a null LocalCacheOperation, so rows without a pending
        /// operation yield Operation null.
        /// </summary>
        public static CacheItemChangeInfo GetItemChangeInfoFromCacheItem(this SQLite.CacheItem item) {
            return new CacheItemChangeInfo {
                CacheItemInfoWithHash = GetCacheItemInfoFromCacheItem(item),
                Operation = (LocalCacheOperation?)item.Operation,
                IsDirty = item.IsDirty,
                IsNewlyArrived = item.IsNewlyArrived,
                IsBackgroundProcessed = item.IsBackgroundProcessed,
                BeginUploadStarted = item.BeginUploadStarted
            };
        }

        /// <summary>
        /// The dictationId argument, not cacheItemInfo.DictationId, becomes the row's id; the row
        /// starts with a New operation, not dirty, and with BeginUploadStarted unset.
        /// </summary>
        public static CacheItem CreateCacheItemWithNewOperation(this CacheItemInfo cacheItemInfo, Guid dictationId, byte[] hash, bool setNewlyArrivedFlag, bool isBackgroundProcessed) {
            return new CacheItem() {
                DictationId = dictationId,
                FileName = cacheItemInfo.FileName,
                Hierarchy = cacheItemInfo.Hierarchy,
                WebDriveFolderId = cacheItemInfo.WebDriveFolderId,
                SubscriptionId = cacheItemInfo.SubscriptionId,
                Hash = hash,
                Operation = (byte)LocalCacheOperation.New,
                IsDirty = false,
                IsNewlyArrived = setNewlyArrivedFlag,
                IsBackgroundProcessed = isBackgroundProcessed
            };
        }

        /// <summary>
        /// Produces a placeholder row with no hash or operation, marked dirty and newly arrived,
        /// keeping the info's own dictation id; IsBackgroundProcessed is left false.
        /// </summary>
        public static CacheItem CreateDirtyCacheItem(this CacheItemInfo cacheItemInfo) {
            return new CacheItem() {
                DictationId = cacheItemInfo.DictationId,
                FileName = cacheItemInfo.FileName,
                Hierarchy = cacheItemInfo.Hierarchy,
                WebDriveFolderId = cacheItemInfo.WebDriveFolderId,
                SubscriptionId = cacheItemInfo.SubscriptionId,
                Hash = null,
                Operation = null,
                IsDirty = true,
                IsNewlyArrived = true
            };
        }

        /// <summary>
        /// Snapshots the given id and hash, with the info's key fields, as an
        /// OldCacheItemBeforeUpdate row.
        /// </summary>
        public static OldCacheItemBeforeUpdate CreateOldCacheItemBeforeUpdate(this CacheItemInfo cacheItemInfo, Guid dictationId, byte[] hash) {
            return new OldCacheItemBeforeUpdate() {
                DictationId = dictationId,
                FileName = cacheItemInfo.FileName,
                Hierarchy = cacheItemInfo.Hierarchy,
                WebDriveFolderId = cacheItemInfo.WebDriveFolderId,
                SubscriptionId = cacheItemInfo.SubscriptionId,
                Hash = hash
            };
        }

        public static Guid GetDictationId(this CacheItemInfo[] cacheItemInfos) {
            // SingleOrDefault throws InvalidOperationException if two or more names end with
            // ".xml"; the match is case-sensitive, so a name ending in ".XML" is not found.
            var xmlItem = cacheItemInfos.SingleOrDefault(x => x.FileName.EndsWith(".xml"));
            if(xmlItem == null)
            {
                throw new ArgumentException("There is no XML cache item for the dictation.");
            }

            if(xmlItem.DictationId == Guid.Empty)
            {
                throw new InvalidOperationException("The Dictation Id cannot be an empty Guid.");
            }

            return xmlItem.DictationId;
        }

        public static CacheItemInfoToUpload GetItemInfoFromCacheItemToUpload(this CacheItemToUpload item) {
            // The upload row's Priority byte is cast straight to UploadPriority, and its CacheItem
            // must be loaded for the change info to be built.
            return new CacheItemInfoToUpload(item.DictationId,
                item.CacheItem.GetItemChangeInfoFromCacheItem(),  item.AccountName, item.QueuedTime, (UploadPriority)item.Priority, item.ExtraInfo01);
        }
    }
}
