/*
 * Signals that a cache item is missing from the local cache database, and can carry the item that
 * was looked up so callers can read its file name, folder and subscription.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using SpExec.WebDrive.LocalCache.Model;
using System;

namespace SpExec.WebDrive.LocalCache.Exceptions {
    public class CacheItemNotFoundException : SpeechExecBaseException {

        public CacheItemInfoWithoutId NotFoundCacheItem {
            get; private set;
        }

        public CacheItemNotFoundException() : base("Cache item not found in local cache database!") {
        }

        /// <summary>
        /// The null-conditional accesses let a null item still build a message, with empty fields;
        /// NotFoundCacheItem then stays null.
        /// </summary>
        public CacheItemNotFoundException(CacheItemInfoWithoutId notFoundCacheItem) : base(string.Format("Cache item not found in local cache database! FileName: {0}, FolderID: {1}, SubscriptionID: {2}",
                                                                                                 notFoundCacheItem?.FileName, notFoundCacheItem?.WebDriveFolderId, notFoundCacheItem?.SubscriptionId)) {
            NotFoundCacheItem = notFoundCacheItem;
        }

        public CacheItemNotFoundException(string message) : base(message) {
        }

        public CacheItemNotFoundException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
