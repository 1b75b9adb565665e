/*
 * Treats two cache rows as the same dictation when their sound file names and hierarchies match
 * case-insensitively and their folder and subscription are equal, so names differing only by a
 * stripped extension match.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using SpExec.WebDrive.LocalCache.Model.SQLite;
using System.Collections.Generic;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemByDictationComparer : IEqualityComparer<SQLite.CacheItem> {
        public bool Equals(SQLite.CacheItem cacheItem1, SQLite.CacheItem cacheItem2) {
            return (string.Compare(cacheItem1.GetSoundFileName(), cacheItem2.GetSoundFileName(), true) == 0
                && string.Compare(cacheItem1.Hierarchy, cacheItem2.Hierarchy, true) == 0
                && cacheItem1.WebDriveFolderId == cacheItem2.WebDriveFolderId
                && cacheItem1.SubscriptionId == cacheItem2.SubscriptionId);
        }

        public int GetHashCode(SQLite.CacheItem obj) {
            // A constant hash keeps all items in one bucket; hashed lookups then decide by Equals
            // alone.
            return 0;
        }
    }
}
