/*
 * Adds a dictation id to the key fields of CacheItemInfoWithoutId; equality and hash code stay
 * inherited, so two infos with different dictation ids but the same key compare equal.
 */
using System;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemInfo : CacheItemInfoWithoutId {
        public Guid DictationId { get; set; }

        public CacheItemInfo(Guid dictationId, string fileName, string hierarchy, Guid webDriveFolderId, int subscriptionId)
            : base(fileName, hierarchy, webDriveFolderId, subscriptionId) {
            DictationId = dictationId;
        }

        public CacheItemInfo(CacheItemInfo instance)
            : base(instance) {
            DictationId = instance.DictationId;
        }

        public CacheItemInfo(Guid dictationId, CacheItemInfoWithoutId cacheItemInfoWithoutID) 
            : base(cacheItemInfoWithoutID) {
            DictationId = dictationId;
        }
    }
}
