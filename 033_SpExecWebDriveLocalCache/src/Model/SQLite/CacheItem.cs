/*
 * Entity row of the local cache table: one file of a dictation with its key fields, content hash,
 * pending operation code and status flags, optionally linked to its queued upload.
 */
namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    using System;
    
    public partial class CacheItem
    {
        public string FileName { get; set; }
        public string Hierarchy { get; set; }
        public byte[] Hash { get; set; }
        /// <summary>
        /// Holds a LocalCacheOperation as a byte; it is null on dirty placeholder rows.
        /// </summary>
        public Nullable<byte> Operation { get; set; }
        public int SubscriptionId { get; set; }
        public bool IsDirty { get; set; }
        public bool IsNewlyArrived { get; set; }
        public System.Guid WebDriveFolderId { get; set; }
        public bool IsBackgroundProcessed { get; set; }
        public System.Guid DictationId { get; set; }
        public Nullable<System.DateTime> BeginUploadStarted { get; set; }
    
        public virtual CacheItemToUpload CacheItemToUpload { get; set; }
    }
}
