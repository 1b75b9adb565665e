/*
 * Wraps SingleOrDefault so that a failing lookup, for example one where several items match the
 * predicate, is logged with the caller's operation name before the exception is rethrown
 * unchanged.
 */
using Zentevik.GALNENIA.SpeechExec;
using System;
using System.Linq;

namespace SpExec.WebDrive.LocalCache.Model {
    public static class CacheItemInfoWithHashExtensions {
        public static CacheItemInfoWithHash SingleOrDefaultCacheItem(this CacheItemInfoWithHash[] items, Func<CacheItemInfoWithHash, bool> predicate, string operationType) {
            try {
                return items.SingleOrDefault(predicate);
            }
            catch {
                Trace.LogError("Couldn't find single matching element in CacheItemInfoWithHash collection for the following operation: " + operationType);
                throw;
            }
        }
    }
}
