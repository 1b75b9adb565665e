/*
 * Compares key fields through the inherited Equals, then compares hashes byte by byte; when keys
 * match, both hashes must be non-null, since SequenceEqual throws on a null source.
 */
using System.Collections.Generic;
using System.Linq;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemInfoWithHashEqualityComparer : IEqualityComparer<CacheItemInfoWithHash> {
        public bool Equals(CacheItemInfoWithHash cacheItem1, CacheItemInfoWithHash cacheItem2) {
            return cacheItem1.Equals(cacheItem2) && cacheItem1.Hash.SequenceEqual(cacheItem2.Hash);
        }

        public int GetHashCode(CacheItemInfoWithHash cacheItem) {
            return cacheItem.GetHashCode();
        }
    }
}
