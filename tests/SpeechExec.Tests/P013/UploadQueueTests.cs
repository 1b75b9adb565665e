/*
 * Fills the SpeechLive upload queue directly, without a started Worklist, and checks which item
 * comes next and which items RemoveItemSynchronizedIfLocalDictation takes out. Item builds every
 * entry with the same folder, so entries differ only by file name, priority, queue time and
 * operation.
 */
using System;
using SpExec.WebDrive.LocalCache.Model;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

namespace SpeechExec.Tests.P013
{
    /// <summary>The SpeechLive upload queue's data set, as the queue uploader uses it.</summary>
    public class UploadQueueTests
    {
        /// <summary>
        /// One folder ID shared by all items, so lookups by name and folder can match entries made
        /// in different tests.
        /// </summary>
        private static readonly Guid Folder = Guid.NewGuid();

        /// <summary>
        /// The same new Guid goes both into the cache item information and into the queue entry, so
        /// the DictationId the queue returns identifies the entry.
        /// </summary>
        private static CacheItemInfoToUpload Item(string file, UploadPriority priority, DateTime queued, LocalCacheOperation operation)
        {
            Guid id = Guid.NewGuid();
            var info = new CacheItemChangeInfo
            {
                CacheItemInfoWithHash = new CacheItemInfoWithHash(file, "Inbox", Folder, 7, new byte[0], id),
                Operation = operation
            };
            return new CacheItemInfoToUpload(id, info, "account", queued, priority, null);
        }

        [Fact]
        public void TheNextItemIsTheHighestPriority_ThenTheOldest()
        {
            // Worked example: normalOldest is queued at t0, fastOlder at t0+1 min and fastNewer at
            // t0+2 min. Fast outranks Normal, so fastOlder comes first even though normalOldest is
            // older; once fastOlder is removed, fastNewer comes next.
            var t0 = new DateTime(2024, 1, 1, 8, 0, 0);
            CacheItemInfoToUpload normalOldest = Item("a.dss", UploadPriority.Normal, t0, LocalCacheOperation.New);
            CacheItemInfoToUpload fastNewer = Item("b.dss", UploadPriority.Fast, t0.AddMinutes(2), LocalCacheOperation.New);
            CacheItemInfoToUpload fastOlder = Item("c.dss", UploadPriority.Fast, t0.AddMinutes(1), LocalCacheOperation.New);
            var queue = new DSUploadQueue();
            queue.UploadQueue.Initialize(new[] { normalOldest, fastNewer, fastOlder });

            Assert.Equal(fastOlder.DictationId, queue.UploadQueue.GetFirstQueuedItemInfoSynchronized().DictationId);
            queue.UploadQueue.RemoveItemSynchronized(fastOlder.DictationId);
            Assert.Equal(fastNewer.DictationId, queue.UploadQueue.GetFirstQueuedItemInfoSynchronized().DictationId);
        }

        [Fact]
        public void RemoveIfLocal_RemovesOnlyDictationsNotYetOnTheServer()
        {
            var queue = new DSUploadQueue();
            CacheItemInfoToUpload local = Item("new.dss", UploadPriority.Normal, DateTime.Now, LocalCacheOperation.New);
            CacheItemInfoToUpload onServer = Item("changed.dss", UploadPriority.Normal, DateTime.Now, LocalCacheOperation.Update);
            queue.UploadQueue.AddItemSynchronized(local);
            queue.UploadQueue.AddItemSynchronized(onServer);

            // The Update entry counts as already on the server and stays queued; the test expects
            // a name and folder differing only in case, CHANGED.dss and inbox, still to find it.
            Assert.Equal(UploadState.NotUploadedAndExistsOnServer,
                queue.UploadQueue.RemoveItemSynchronizedIfLocalDictation(new CacheItemInfoWithoutId("CHANGED.dss", "inbox", Folder, 7)));
            // The New entry exists only locally and is removed, which leaves a count of 1; asking
            // for it a second time finds nothing.
            Assert.Equal(UploadState.NotUploadedAndExistsOnlyLocally,
                queue.UploadQueue.RemoveItemSynchronizedIfLocalDictation(new CacheItemInfoWithoutId("new.dss", "Inbox", Folder, 7)));
            Assert.Equal(1, queue.UploadQueue.CountSynchronized);
            Assert.Equal(UploadState.NotInQueue,
                queue.UploadQueue.RemoveItemSynchronizedIfLocalDictation(new CacheItemInfoWithoutId("new.dss", "Inbox", Folder, 7)));
        }
    }
}
