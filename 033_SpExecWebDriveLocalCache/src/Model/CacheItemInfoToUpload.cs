/*
 * Detached description of one queued upload: the dictation, its change info, the account, the
 * queue time, the priority and an extra text field, built from a CacheItemToUpload row.
 */
using SpExec.WebDrive.LocalCache.Model.SQLite;
using System;

namespace SpExec.WebDrive.LocalCache.Model {

    public class CacheItemInfoToUpload {
        public Guid DictationId { get; set; }

        public string AccountName { get; set; }

        public CacheItemChangeInfo CacheItemInfo { get; set; }

        public DateTime QueuedTime { get; set; }

        public UploadPriority Priority { get; set; }

        public string ExtraInfo01 { get; set; }

        public CacheItemInfoToUpload(Guid dictationId, CacheItemChangeInfo cacheItemInfo, string accountName, DateTime queuedTime, UploadPriority priority, string extraInfo) {
            DictationId = dictationId;
            AccountName = accountName;
            CacheItemInfo = cacheItemInfo;
            QueuedTime = queuedTime;
            Priority = priority;
            ExtraInfo01 = extraInfo;
        }

        /// <summary>
        /// Equality uses only DictationId, so a set or Distinct keeps one upload per dictation
        /// whatever the other fields hold; GetHashCode matches this.
        /// </summary>
        public override bool Equals(object obj) {
            var other = obj as CacheItemInfoToUpload;

            if (other == null) {
                return false;
            }

            return DictationId == other.DictationId;
        }

        public override int GetHashCode() {
            return DictationId.GetHashCode();
        }
    }
}
