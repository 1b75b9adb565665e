/*
 * Entity row for a queued upload of one dictation, with account, queue time, priority byte and
 * extra text, linked to its CacheItem row.
 */
namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    using System;
    
    public partial class CacheItemToUpload
    {
        public System.Guid DictationId { get; set; }
        public string AccountName { get; set; }
        public System.DateTime QueuedTime { get; set; }
        public byte Priority { get; set; }
        public string ExtraInfo01 { get; set; }
    
        public virtual CacheItem CacheItem { get; set; }
    }
}
