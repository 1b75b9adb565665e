/*
 * Entity Framework context over the SQLite local cache, exposing the tables for cache items,
 * queued uploads and pre-update snapshots. The model must come from the metadata named in the
 * connection string, because code-first model building throws.
 */
namespace SpExec.WebDrive.LocalCache.Model.SQLite
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public partial class Entities : DbContext
    {
        private SQLiteConnectionStrategy _connectionStrategy;
    
        public Entities()
            : base("name=Entities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<CacheItem> CacheItems { get; set; }
        public virtual DbSet<CacheItemToUpload> CacheItemToUploads { get; set; }
        public virtual DbSet<OldCacheItemBeforeUpdate> OldCacheItemBeforeUpdates { get; set; }

        /// <summary>
        /// Takes a full Entity Framework connection string; the strategy only decides whether
        /// Dispose forces a garbage collection.
        /// </summary>
        public Entities(string entityFrameworkConnectionString, SQLiteConnectionStrategy connectionStrategy = SQLiteConnectionStrategy.Default) : base(entityFrameworkConnectionString) {

            Zentevik.GALNENIA.SpeechExec.Trace.LogEnterC();

            _connectionStrategy = connectionStrategy;
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);

            // Runs after the base disposal, so pending finalizers have completed before Dispose
            // returns.
            if (_connectionStrategy == SQLiteConnectionStrategy.GCCollectAtDispose) {
                GC.Collect();        //Explicit GC generation because implicit GC does not happen at appdomain unloading for some reason
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
