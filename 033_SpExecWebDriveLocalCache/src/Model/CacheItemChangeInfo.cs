/*
 * Detached snapshot of one cache row's identity, hash, pending operation, status flags and upload
 * start time, filled by GetItemChangeInfoFromCacheItem so callers need not hold the entity.
 */
using SpExec.WebDrive.LocalCache.Model.SQLite;
using System;

namespace SpExec.WebDrive.LocalCache.Model {
    public class CacheItemChangeInfo {
        
        public CacheItemInfoWithHash CacheItemInfoWithHash {
            get; set;
        }

        public LocalCacheOperation? Operation {
            get; set;
        }

        public bool IsDirty {
            get; set;
        }

        public bool IsNewlyArrived {
            get; set;
        }

        public bool IsBackgroundProcessed {
            get; set;
        }

        public DateTime? BeginUploadStarted {
            get; set;
        }
    }
}
