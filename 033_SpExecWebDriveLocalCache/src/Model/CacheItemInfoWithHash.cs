/*
 * Cache item info plus the content hash held for it; the hash takes no part in the inherited
 * equality, and CacheItemInfoWithHashEqualityComparer adds that check on top.
 */
using System;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemInfoWithHash : CacheItemInfo {
        public byte[] Hash { get; set; }

        public CacheItemInfoWithHash(CacheItemInfo cacheItemInfo, byte[] hash)
            : base(cacheItemInfo) {
            Hash = hash;
        }

        public CacheItemInfoWithHash(string fileName, string hierarchy, Guid webDriveFolderId, int subscriptionId, byte[] hash, Guid dictationId) 
            : base(dictationId, fileName, hierarchy, webDriveFolderId, subscriptionId) {
            Hash = hash;
        }
    }
}
