/*
 * Entity row keeping a cache item's key fields and hash as they were before an update, filled by
 * CreateOldCacheItemBeforeUpdate.
 */
namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    using System;
    
    public partial class OldCacheItemBeforeUpdate
    {
        public System.Guid DictationId { get; set; }
        public string FileName { get; set; }
        public string Hierarchy { get; set; }
        public System.Guid WebDriveFolderId { get; set; }
        public int SubscriptionId { get; set; }
        public byte[] Hash { get; set; }
    }
}
