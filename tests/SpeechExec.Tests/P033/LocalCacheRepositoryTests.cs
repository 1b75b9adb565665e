/*
 * Tests the SQLite-backed local cache repository, which keeps a row per SpeechDrive file with its
 * hash and a pending operation (New, Update, Delete or none). The tests also cover the upload
 * queue built on those rows and the provider that maps cache items to disk paths. Each test
 * registers a TempFolderPathProvider for a fresh temp folder, then creates and initializes a
 * repository there. Dispose disposes the repository, unregisters the provider and deletes the
 * folder. Info builds items in subscription 7 and the shared folder unless told otherwise, Hash
 * makes a three-byte hash from one value, and Committed stores an item as a finished download with
 * no operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Exceptions;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.WebDriveLocalCache
{
    // The repository's database goes to a temp folder through a registered path provider, as 013 registers its own.
    internal class TempFolderPathProvider : LocalCacheFolderPathProvider
    {
        private readonly string _folder;
        public TempFolderPathProvider(string folder) : base(WorklistAppType.Dictation, true) { _folder = folder; }
        /// <summary>
        /// Both database paths are redirected under the given folder, the SQLite file inside a db
        /// subfolder, which the first test checks Initialize fills.
        /// </summary>
        public override string GetLocalCacheDbFilesRootFolder() { return _folder; }
        public override string GetLocalCacheDbFilePath() { return Path.Combine(_folder, "WebDriveLocalCache101.sdf"); }
        public override string GetLocalCacheSQLiteDbFilePath() { return Path.Combine(_folder, "db", "SpLiveLocalCache_11_8.sqlite"); }
    }

    [Collection("LocalCache")]
    public class LocalCacheRepositoryTests : IDisposable
    {
        private static readonly Guid Folder = Guid.NewGuid();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "lc-" + Guid.NewGuid().ToString("N"));
        private readonly LocalCacheRepository _repo;

        public LocalCacheRepositoryTests()
        {
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(new TempFolderPathProvider(_folder));
            _repo = new LocalCacheRepository();
            _repo.Initialize();
        }

        public void Dispose()
        {
            _repo.Dispose();
            ObjectFactory.UnregisterInstance(typeof(LocalCacheFolderPathProvider));
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        private static CacheItemInfo Info(string name, int subscription = 7, Guid? folder = null, Guid? id = null)
        {
            // Each call gets a new dictation id unless one is given, so two items with the same
            // name are still different rows.
            return new CacheItemInfo(id ?? Guid.NewGuid(), name, "", folder ?? Folder, subscription);
        }

        /// <summary>
        /// Three equal bytes, so hashes built from different values never match.
        /// </summary>
        private static byte[] Hash(byte b) { return new byte[] { b, b, b }; }

        [Fact]
        public void Initialize_CopiesTheEmbeddedDatabase_AndANewItemIsStoredWithItsOperation()
        {
            Assert.True(File.Exists(Path.Combine(_folder, "db", "SpLiveLocalCache_11_8.sqlite")));
            var item = Info("a.wav");
            _repo.AddCacheItemWithNewOperation(item, Hash(1), false, false);

            // Found through a key without an id and with the name in upper case, so the lookup
            // matches file names without regard to case.
            var stored = _repo.GetCacheItem(new CacheItemInfoWithoutId("A.WAV", "", Folder, 7));
            Assert.Equal(LocalCacheOperation.New, stored.Operation);
            Assert.Equal(Hash(1), stored.CacheItemInfoWithHash.Hash);
            Assert.Equal(item.DictationId, _repo.GetDictationIdOfCacheItem(item));
            // The same name and folder under subscription 8 is another key and is not found.
            Assert.False(_repo.DoesCacheItemExist(Info("a.wav", subscription: 8)));
        }

        [Fact]
        public void Download_IsRegisteredInTwoPhases_WithOneDirtyItemAtATime()
        {
            var item = Info("b.wav");
            // Start returns true and marks the item dirty; a second start while one item is still
            // dirty throws.
            Assert.True(_repo.StartAddOrUpdateCacheItemIfItHasNoOperation(item));
            Assert.Equal(item, _repo.GetDirtyCacheItem());
            Assert.Throws<InvalidOperationException>(() => _repo.StartAddOrUpdateCacheItemIfItHasNoOperation(Info("c.wav")));

            // Finish stores the hash, clears the dirty mark and leaves no operation; finishing
            // again without a new start throws.
            _repo.FinishAddOrUpdateCacheItem(item, Hash(2));
            Assert.Null(_repo.GetDirtyCacheItem());
            Assert.Null(_repo.GetCacheItem(item).Operation);
            Assert.Throws<InvalidOperationException>(() => _repo.FinishAddOrUpdateCacheItem(item, Hash(3)));

            // an item with a pending local operation is not overwritten by a download
            _repo.SetDeleteOperation(item);
            // Start returns false for an item with a pending operation and leaves the item as it
            // is.
            Assert.False(_repo.StartAddOrUpdateCacheItemIfItHasNoOperation(item));
        }

        private CacheItemInfo Committed(string name, byte hash)
        {
            var item = Info(name);
            _repo.StartAddOrUpdateCacheItemIfItHasNoOperation(item);
            _repo.FinishAddOrUpdateCacheItem(item, Hash(hash));
            return item;
        }

        [Fact]
        public void Update_IsUndoneToTheOldVersion_OrExecutedWithoutIt()
        {
            var item = Committed("d.wav", 4);
            var renamed = new CacheItemInfoWithHash(new CacheItemInfo(item.DictationId, "e.wav", "", Folder, 7), Hash(5));
            // Updates d.wav into e.wav with the same dictation id and hash 5; the row is then
            // found under the new name, and a second update on it throws.
            _repo.SetUpdateOperation(item, renamed, false);
            Assert.Equal(LocalCacheOperation.Update, _repo.GetCacheItem(renamed).Operation);
            Assert.Throws<InvalidOperationException>(() => _repo.SetUpdateOperation(renamed, renamed, false));

            // Undo brings back the old name with hash 4 and no operation, and the renamed row is
            // gone.
            _repo.UndoCacheItemOperations(item.DictationId, new CacheItemInfo[] { renamed });
            var back = _repo.GetCacheItem(item);
            Assert.Null(back.Operation);
            Assert.Equal(Hash(4), back.CacheItemInfoWithHash.Hash);
            Assert.False(_repo.DoesCacheItemExist(renamed));

            _repo.SetUpdateOperation(item, renamed, false);
            // Executing instead keeps e.wav with no operation and drops the saved old version, so
            // asking for it throws.
            _repo.ExecuteCacheItemOperation(item.DictationId, new CacheItemInfo[] { renamed });
            Assert.Null(_repo.GetCacheItem(renamed).Operation);
            Assert.Throws<CacheItemNotFoundException>(() => _repo.GetOldCacheItemBeforeUpdate(item.DictationId));
        }

        [Fact]
        public void Delete_OfALocalOnlyItemIsImmediate_OtherwiseItWaitsForTheServer()
        {
            var deleted = new List<CacheItemInfo>();
            // Every removal is collected here, so the test can count both deletions.
            _repo.UploadQueueItemsDeleted += (items, extra) => deleted.AddRange(items);

            var local = Info("f.wav");
            _repo.AddCacheItemWithNewOperation(local, Hash(1), false, false);
            // An item still marked New is removed at once on delete and reported through the
            // event.
            _repo.SetDeleteOperation(local);
            Assert.False(_repo.DoesCacheItemExist(local));
            Assert.Equal(new CacheItemInfo[] { local }, deleted);

            var synced = Committed("g.wav", 2);
            // A synced item only gets a Delete operation; its row disappears when the operation is
            // executed, raising the event a second time.
            _repo.SetDeleteOperation(synced);
            Assert.Equal(LocalCacheOperation.Delete, _repo.GetCacheItem(synced).Operation);
            _repo.ExecuteCacheItemOperation(null, new CacheItemInfo[] { synced });
            Assert.False(_repo.DoesCacheItemExist(synced));
            Assert.Equal(2, deleted.Count);

            Assert.Throws<CacheItemNotFoundException>(() => _repo.SetDeleteOperation(Info("missing.wav")));
        }

        [Fact]
        public void AddingAnExistingKey_RaisesCacheItemAlreadyExists()
        {
            var item = Info("h.wav");
            _repo.AddCacheItemWithNewOperation(item, Hash(1), false, false);
            // Another name with the same dictation id is rejected, so the id alone already counts
            // as an existing key.
            Assert.Throws<CacheItemAlreadyExistsException>(() => _repo.AddCacheItemWithNewOperation(Info("other.wav", id: item.DictationId), Hash(2), false, false));
        }

        [Fact]
        public void FilesOfADictation_AreGroupedByTheSoundFileName()
        {
            foreach (var name in new[] { "k.wav", "k.wav.xml", "k.wav.docx", "k.wav.x.docx", "k2.wav.xml" })
                _repo.AddCacheItemWithNewOperation(Info(name), Hash(1), false, false);

            // Looked up through k.wav.xml, the group holds k.wav plus names that add one extension
            // to it; k.wav.x.docx and k2.wav.xml are left out.
            var files = _repo.GetCacheItemsOfDictation(new CacheItemInfoWithoutId("k.wav.xml", "", Folder, 7))
                .Select(c => c.CacheItemInfoWithHash.FileName).OrderBy(n => n);
            Assert.Equal(new[] { "k.wav", "k.wav.docx", "k.wav.xml" }, files);

            // Two pending dictations are expected for the five New rows, none of them queued yet;
            // the count equals the number of XML files among them.
            var pending = _repo.GetPendingDictationCacheItemsNotInUploadQueue(7, false, false);
            Assert.Equal(2, pending.Count);
        }

        [Fact]
        public void UploadQueue_ListsTheAccountsItems_AndReportsTheirState()
        {
            var added = new List<CacheItemInfoToUpload>();
            _repo.UploadQueueItemAdded += added.Add;
            var mine = Info("m.wav");
            var common = Guid.NewGuid();
            // Belongs to subscription 9 in another folder; it appears in the subscription 7
            // listing only because that folder is passed as common.
            var othersInCommonFolder = Info("n.wav", subscription: 9, folder: common);
            var committed = Committed("o.wav", 3);
            _repo.AddCacheItemWithNewOperation(mine, Hash(1), false, false);
            _repo.AddCacheItemWithNewOperation(othersInCommonFolder, Hash(1), false, false);
            _repo.SetDeleteOperation(committed);

            Assert.Equal(CacheItemStateInUploadQueue.NotInUploadQueue, _repo.GetCacheItemStateInUploadQueue(mine));
            // Priority goes in as a byte and comes back in the first added item as Fast.
            _repo.AddCacheItemOfDictationToUploadQueue(mine.DictationId, "Anna", DateTime.Now, (byte)UploadPriority.Fast, "x");
            _repo.AddCacheItemOfDictationToUploadQueue(othersInCommonFolder.DictationId, "Bert", DateTime.Now, (byte)UploadPriority.Normal, null);
            _repo.AddCacheItemOfDictationToUploadQueue(committed.DictationId, "Anna", DateTime.Now, (byte)UploadPriority.Normal, null);
            Assert.Equal(3, added.Count);
            Assert.Equal(UploadPriority.Fast, added[0].Priority);

            // Once queued, the New item exists only locally, while the committed item with a
            // Delete operation waits for its delete.
            Assert.Equal(CacheItemStateInUploadQueue.OnlyExistsLocally, _repo.GetCacheItemStateInUploadQueue(mine));
            // Looked up with an empty dictation id; name, folder and subscription still find the
            // row.
            Assert.Equal(CacheItemStateInUploadQueue.WaitingForDeleteInUploadQueue, _repo.GetCacheItemStateInUploadQueue(new CacheItemInfo(Guid.Empty, committed)));

            // the account name is matched without case; a common folder admits every account's items
            var content = _repo.GetUploadQueueContent(7, "ANNA", new[] { common });
            // Both sides are sorted, because the order of the content is not part of what is
            // checked.
            Assert.Equal(new[] { mine.DictationId, committed.DictationId, othersInCommonFolder.DictationId }.OrderBy(g => g), content.Select(c => c.DictationId).OrderBy(g => g));

            var removed = new List<CacheItemInfo>();
            _repo.UploadQueueItemsDeleted += (items, extra) => removed.AddRange(items);
            // Only the local-only item is removed; the committed one still has a server copy
            // pending deletion and stays.
            _repo.RemoveDictationFromUploadQueueIfExistsOnlyLocally(mine);
            _repo.RemoveDictationFromUploadQueueIfExistsOnlyLocally(committed);
            Assert.Equal(new CacheItemInfo[] { mine }, removed);
            // Left is the committed item alone: the local one was removed, and a null
            // common-folder list no longer admits the other subscription's item.
            Assert.Single(_repo.GetUploadQueueContent(7, "anna", null));
        }

        [Fact]
        public void UsingTheRepositoryBeforeInitialize_Throws()
        {
            // A repository that was never initialized throws on use; using still disposes it.
            using (var repo = new LocalCacheRepository())
                Assert.Throws<LocalCacheRepositoryNotInitializedException>(() => repo.GetDirtyCacheItem());
        }
    }

    public class LocalCacheFolderPathProviderTests
    {
        [Fact]
        public void CacheItemPath_IsBuiltFromSubscriptionFolderAndHierarchy()
        {
            var folder = Guid.NewGuid();
            // Umbrella with false builds paths without a registered provider, while Pro with true
            // is refused by the constructor below.
            var provider = new LocalCacheFolderPathProvider(WorklistAppType.Umbrella, false);
            string path = provider.GetLocalPathForCacheItem(new CacheItemInfoWithoutId("a.wav", "sub", folder, 5));
            // The path ends in subscription, folder id, hierarchy and file name, and contains a
            // "PT" directory segment.
            Assert.EndsWith(Path.Combine("5", folder.ToString(), "sub", "a.wav"), path);
            Assert.Contains(Path.DirectorySeparatorChar + "PT" + Path.DirectorySeparatorChar, path);
            Assert.Throws<InvalidOperationException>(() => new LocalCacheFolderPathProvider(WorklistAppType.Pro, true));
        }
    }
}
