/*
 * Declares a disposable repository contract for cached items tied to dictation ids. It covers item
 * records with hashes, staged add, update and delete steps that are later executed or undone,
 * cleanup of orphaned and duplicated entries, lookups of older versions, and an upload queue. Two
 * events report when items are added to or removed from that queue.
 */
using System;
using System.Collections.Generic;
using SpExec.WebDrive.LocalCache.Model;

namespace SpExec.WebDrive.LocalCache.Interfaces
{
    public interface ILocalCacheRepository : IDisposable
    {
        /// <summary>
        /// Returns a bool so the caller learns whether the start took place.
        /// FinishAddOrUpdateCacheItem takes the same item type plus the final hash.
        /// </summary>
        bool StartAddOrUpdateCacheItemIfItHasNoOperation(CacheItemInfo cacheItemInfo);
        void FinishAddOrUpdateCacheItem(CacheItemInfo cacheItemId, byte[] hash);
        void DeleteCacheItem(Guid? dictationId, CacheItemInfoWithoutId cacheItemId);
        void AddCacheItemWithNewOperation(CacheItemInfo cacheItemInfo, byte[] hash, bool setNewlyArrivedFlag,
           bool isBackgroundProcessed);
        void SetUpdateOperation(CacheItemInfo sourceCacheItemInfo, CacheItemInfoWithHash targetCacheItemInfo, bool isBackgroundProcessed);
        void SetDeleteOperation(CacheItemInfo cacheItemId);
        /// <summary>
        /// The dictation id is nullable here, but UndoCacheItemOperations requires one.
        /// </summary>
        void ExecuteCacheItemOperation(Guid? dictationId, CacheItemInfo[] cacheItemIdArray);
        void UndoCacheItemOperations(Guid dictationId, CacheItemInfo[] cacheItemIdArray);
        void UpdateHashOfPendingCacheItem(CacheItemInfo cacheItem, byte[] newHash);
        void DeleteOrphanedOldCacheItems();
        void SetBeginUploadStartedOfCacheItem(CacheItemInfo cacheItem, DateTime value);
        void DeleteDuplicatedCacheItems(CacheItemInfoWithoutId cacheItemId);
        CacheItemChangeInfo GetCacheItem(CacheItemInfoWithoutId cacheItemId);
        bool DoesCacheItemExist(CacheItemInfoWithoutId cacheItemId);
        /// <summary>
        /// Returns a list of arrays rather than a flat list, so the items come back in groups.
        /// </summary>
        List<CacheItemChangeInfo[]> GetPendingDictationCacheItemsNotInUploadQueue(int currentSubscriptionId,
            bool excludeBackgroundProcessedItems, bool isBackgroundProcessRunning);
        CacheItemInfoWithHash GetDirtyCacheItem();
        CacheItemChangeInfo[] GetCacheItemsOfDictation(CacheItemInfoWithoutId cacheItemId);
        CacheItemChangeInfo[] GetCacheItemsOfDictation(Guid dictationId);
        bool GetCacheItemNewlyArrivedValue(CacheItemInfoWithoutId cacheItemId);
        Guid GetDictationIdOfCacheItem(CacheItemInfoWithoutId cacheItemId);
        CacheItemInfoWithHash GetOldCacheItemForCurrentlyUpdatedCacheItem(Guid? dictationId, CacheItemInfoWithoutId cacheItemInfo);
        CacheItemInfoWithHash GetMatchingCacheItemByExtension(CacheItemInfoWithHash[] storedOldCacheItemInfos,
            string searchedCacheItemName);
        /// <summary>
        /// The postfix defaults to null, and the result is the SQLite model entities themselves.
        /// </summary>
        IEnumerable<Model.SQLite.CacheItem> GetCacheItemsForFolder(int subsId, Guid folderId, string postfix = null);
        CacheItemInfoWithHash GetOldCacheItemBeforeUpdate(Guid dictationId);
        /// <summary>
        /// The priority is a plain byte, which matches the byte-backed UploadPriority values.
        /// </summary>
        void AddCacheItemOfDictationToUploadQueue(Guid dictationId, string accountName, DateTime queuedTime, byte priority, string extraInfo);
        void RemoveCacheItemOfDictationFromUploadQueue(Guid dictationId);
        void RemoveDictationFromUploadQueueIfExistsOnlyLocally(CacheItemInfoWithoutId cacheItemId);
        CacheItemInfoToUpload[] GetUploadQueueContent(int subscriptionId, string accountName, IEnumerable<Guid> commonFolderIds);
        CacheItemStateInUploadQueue GetCacheItemStateInUploadQueue(CacheItemInfo cacheItemId);
        event Action<CacheItemInfoToUpload> UploadQueueItemAdded;
        /// <summary>
        /// Deletions are reported as a batch, as an item array together with a string.
        /// </summary>
        event Action<CacheItemInfo[], string> UploadQueueItemsDeleted;
    }
}
