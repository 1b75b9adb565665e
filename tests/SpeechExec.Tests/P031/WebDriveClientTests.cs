/*
 * Tests the SpeechDrive client layer against a real local cache repository kept in a temp folder.
 * It covers syncing from the server, building upload descriptions, splitting file info, the
 * local-only login shortcut, path helpers, hashing, chunked encryption and binding creation. Each
 * WebDriveClientTests instance registers its temp path provider and its initialized repository in
 * the static ObjectFactory, where the code under test resolves them. Dispose unregisters both and
 * deletes the folder. RecordingView stands in for the window and keeps the progress texts, removed
 * entries and exceptions it is handed so assertions can read them back. WebDriveUtilityTests needs
 * no shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using SELive.Service.Logic.Controllers;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;
using SpeechExec.Tests.WebDriveLocalCache;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace SpeechExec.Tests.WebDriveClient
{
    /// <summary>The window side of an operation, recording what the client asks of it.</summary>
    internal class RecordingView : IWebDriveViewBase
    {
        /// <summary>
        /// Public lists, so assertions can read every progress message, removed dictation path and
        /// handled exception in the order the client produced them.
        /// </summary>
        public List<string> Texts = new List<string>();
        public List<string> RemovedEntries = new List<string>();
        public List<Exception> Errors = new List<Exception>();
        public string DictationFileSpec { get; set; }
        public EventManager EventManager { get; set; }
        /// <summary>
        /// Defaults to subscription 7, the same number the tests use for cache items and local path
        /// lookups.
        /// </summary>
        public int SubscriptionId { get; set; } = 7;
        public string UserName { get; set; } = "anna";
        public string BlobPassword { get; set; }
        public bool IsProgressAborted { get; set; }
        public bool ExcludeBackgroundProcessedItems { get; set; }
        public bool IsSRQueueRunning { get; set; }
        public void UpdateProgressText(string message) { Texts.Add(message); }
        public void UpdateProgressPercent(int percent) { }
        /// <summary>
        /// Builds a real property object from the XML, unlike the two lookups below, which return
        /// null.
        /// </summary>
        public IDictationProperty CreateWebDriveDictationFromXml(string xmlFilePath) { return WebDriveDictationProperty.CreateFromXml(xmlFilePath); }
        public IDictationProperty GetDictationPropertyObject(string filePath) { return null; }
        public IDictationProperty GetDictationPropertyObjectWithoutCaching(string filePath) { return null; }
        public void SetDictationFileSpec(string newDictationFileSpec) { DictationFileSpec = newDictationFileSpec; }
        /// <summary>
        /// Records the exception instead of showing it, so the backup tests can cast each entry and
        /// check its error kind.
        /// </summary>
        public void HandleExceptions(Exception ex) { Errors.Add(ex); }
        public void ShowErrorDialog(string message) { }
        public void RenameDictation(string dictationFilePath, string newDictationFilePath) { }
        public void ExportDictationLocally() { }
        public void SwitchOffWebDrive() { }
        public void DeleteNonProxySettingsAndRestartUploadQueue() { }
        /// <summary>
        /// The sync test expects exactly the deleted audio file's full path to arrive here.
        /// </summary>
        public void DeleteDictationEntryFromFolder(string dictationFileSpec) { RemovedEntries.Add(dictationFileSpec); }
        public void ClearAttachedDocument(string dictationFileSpec) { }
        public void InterruptBackgroundSynchronizationAndWaitForExitIfRunning() { }
    }

    /// <summary>
    /// Shares an xUnit collection with the other local-cache tests so they do not run in parallel;
    /// all of them register instances in the static ObjectFactory and would replace each other's.
    /// </summary>
    [Collection("LocalCache")]
    public class WebDriveClientTests : IDisposable
    {
        /// <summary>
        /// One folder id is shared by every test of the class, while _folder is unique per test
        /// instance, so each test gets its own database.
        /// </summary>
        private static readonly Guid Folder = Guid.NewGuid();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wdc-" + Guid.NewGuid().ToString("N"));
        private readonly LocalCacheFolderPathProvider _paths;
        private readonly LocalCacheRepository _repo;
        private readonly RecordingView _view = new RecordingView();

        public WebDriveClientTests()
        {
            _paths = new TempFolderPathProvider(_folder);
            // The provider is registered before the repository is created, so Initialize puts its
            // database under _folder; the repository is registered afterwards for helpers that
            // resolve it.
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(_paths);
            _repo = new LocalCacheRepository();
            _repo.Initialize();
            ObjectFactory.RegisterInstance<ILocalCacheRepository>(_repo);
        }

        public void Dispose()
        {
            // Unregisters what the constructor registered, then disposes the repository before
            // deleting its folder; an IOException from the delete is swallowed so a leftover file
            // lock does not fail the run.
            ObjectFactory.UnregisterInstance(typeof(ILocalCacheRepository));
            ObjectFactory.UnregisterInstance(typeof(LocalCacheFolderPathProvider));
            _repo.Dispose();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Stores an item the way a finished download does: start marks it dirty, and finish saves
        /// the one-byte hash and leaves it with no pending operation.
        /// </summary>
        private CacheItemInfo Committed(string name, byte hash, Guid? id = null)
        {
            var item = new CacheItemInfo(id ?? Guid.NewGuid(), name, "", Folder, 7);
            _repo.StartAddOrUpdateCacheItemIfItHasNoOperation(item);
            _repo.FinishAddOrUpdateCacheItem(item, new[] { hash });
            return item;
        }

        [Fact]
        public void FilesDeletedOnTheServer_AreDeletedLocallyWithTheirCacheRows()
        {
            // A committed cache row plus its file on disk stands for audio that was in sync before
            // this call.
            var audio = Committed("a.wav", 1);
            string dictationFolder = new WebDriveUtility().GetLocalPathForWebfolderId(7, Folder);
            Directory.CreateDirectory(dictationFolder);
            string audioPath = Path.Combine(dictationFolder, "a.wav");
            File.WriteAllText(audioPath, "sound");

            // Passed an empty XML-file list and one audio entry that matches the cache row's name
            // and hash; the assertions expect this to be handled as a deletion on the server, so
            // nothing is downloaded, the file and its row go, and the view drops the entry.
            var downloaded = new SynchronizationHelper().SynchronizeDictationFilesFromServer(new WebDriveFileInfoWithDictationId[0],
                new[] { new WebDriveFileInfoWithHash { Name = "a.wav", Hierarchy = "", Hash = new byte[] { 1 } } }, Folder, _view,
                GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);

            Assert.Empty(downloaded);
            Assert.False(File.Exists(audioPath));
            Assert.False(_repo.DoesCacheItemExist(audio));
            Assert.Equal(new[] { audioPath }, _view.RemovedEntries);
        }

        [Fact]
        public void UploadDescription_TellsNewUpdatedAndUnchangedFilesApart_AndLeavesDeletedOnesOut()
        {
            // Three synced files of dictation d.wav with hashes 1, 2 and 3, and below a fourth,
            // d.wav, added as New with hash 4.
            var xml = Committed("d.wav.xml", 1);
            var doc = Committed("d.wav.doc", 2);
            var gone = Committed("d.wav.txt", 3);
            var audio = new CacheItemInfo(Guid.NewGuid(), "d.wav", "", Folder, 7);
            _repo.AddCacheItemWithNewOperation(audio, new byte[] { 4 }, false, false);
            // The XML row is replaced by one with the same dictation id that was synced in another
            // folder and is then updated into Folder with hash 9, so it carries an Update whose
            // old version lies in movedFrom.
            var movedFrom = Guid.NewGuid();
            var oldXml = new CacheItemInfo(xml.DictationId, "d.wav.xml", "", movedFrom, 7);
            _repo.DeleteCacheItem(null, xml);
            _repo.AddCacheItemWithNewOperation(oldXml, new byte[] { 1 }, false, false);
            _repo.ExecuteCacheItemOperation(null, new CacheItemInfo[] { oldXml });
            _repo.SetUpdateOperation(oldXml, new CacheItemInfoWithHash(xml, new byte[] { 9 }), false);
            // The txt file gets a pending delete and is expected to be left out of the statuses.
            _repo.SetDeleteOperation(gone);

            var items = _repo.GetCacheItemsOfDictation(xml);
            Guid source = Folder;
            // source starts as the current folder and is passed by ref; the helper is expected to
            // replace it with movedFrom, the folder of the XML's old version.
            var statuses = new FileTransferControllerHelper().ConstructWebDriveFileClientStatuses(xml.DictationId, items, ref source);

            Assert.Equal(movedFrom, source);
            Assert.Equal(3, statuses.Length);
            // Each status is keyed by whichever side it has: a new file has only a current side,
            // the updated XML has both, hash 9 now and hash 1 before, and the unchanged doc has
            // only its original side.
            var byName = statuses.ToDictionary(s => (s.CurrentFile ?? s.OriginalFile).Name);
            Assert.Null(byName["d.wav"].OriginalFile);
            Assert.Equal(new byte[] { 9 }, byName["d.wav.xml"].CurrentFile.Hash);
            Assert.Equal(new byte[] { 1 }, byName["d.wav.xml"].OriginalFile.Hash);
            Assert.Null(byName["d.wav.doc"].CurrentFile);
        }

        [Fact]
        public void FileInfo_SplitsTheXmlFileWithTheDictationIdFromTheOthers()
        {
            var id = Guid.NewGuid();
            WebDriveFileInfoWithDictationId xml;
            WebDriveFileInfoWithHash[] others;
            // The XML is recognised even with an upper-case extension, and the dictation id is
            // taken from that item, not from the audio's.
            new FileTransferControllerHelper().ConstructWebDriveFileInfo(new CacheItemInfo[] {
                new CacheItemInfoWithHash("e.wav", "", Folder, 7, new byte[] { 1 }, Guid.NewGuid()),
                new CacheItemInfoWithHash("e.wav.XML", "", Folder, 7, new byte[] { 2 }, id) }, out xml, out others);
            Assert.Equal(id, xml.DictationId);
            Assert.Equal(new byte[] { 2 }, xml.Hash);
            Assert.Equal("e.wav", others.Single().Name);
        }

        [Fact]
        public void OperationsOnLocalFilesOnly_DoNotGoOnline()
        {
            // Neither a file under the test's temp folder nor a null entry counts as a SpeechDrive
            // path, so the call is expected to return true without going online even though the
            // model was built with null.
            Assert.True(new DeleteDictationVM(null).TryLoginToWebDriveIfNeeded(new[] { Path.Combine(_folder, "local.wav"), null }, ErrorHandlingType.AlwaysShowErrors));
            Assert.Empty(_view.Texts);
        }

        [Fact]
        public void SubfolderHierarchy_IsRelativeToTheSpeechDriveFolder()
        {
            var utility = new WebDriveUtility();
            string root = utility.GetLocalPathForWebfolderId(7, Folder);
            Assert.True(utility.IsWebDrivePath(Path.Combine(root, "a.wav")));
            // The hierarchy is the directory part between the folder root and the file: "sub" for
            // root/sub/a.wav and the empty string for a file directly in the root.
            Assert.Equal("sub", utility.ConstructSubfolderHierarchy(7, Folder, Path.Combine(root, "sub", "a.wav")));
            Assert.Equal("", utility.ConstructSubfolderHierarchy(7, Folder, Path.Combine(root, "a.wav")));
        }
    }

    public class WebDriveUtilityTests
    {
        [Fact]
        public void Hash_IsTheSha256OfTheContent()
        {
            // The helper must return the same bytes as SHA-256 computed over the same content.
            var bytes = new byte[] { 1, 2, 3 };
            using (var sha = SHA256.Create())
                Assert.Equal(sha.ComputeHash(bytes), new WebDriveUtility().ComputeHash(new MemoryStream(bytes)));
        }

        [Fact]
        public void DictationIsCorrupt_OnlyWhenTheServerDeletesItsSingleAttachmentAndSendsNothing()
        {
            var utility = new WebDriveUtility();
            // Corrupt only with no XML file and a lone non-XML file such as a.wav.doc; a lone
            // a.wav.xml among the other files, or an XML in the first list, is not corrupt.
            var doc = new[] { new WebDriveFileInfoWithHash { Name = "a.wav.doc" } };
            Assert.True(utility.IsDictationCorrupt(new WebDriveFileInfoWithDictationId[0], doc));
            Assert.False(utility.IsDictationCorrupt(new WebDriveFileInfoWithDictationId[0], new[] { new WebDriveFileInfoWithHash { Name = "a.wav.xml" } }));
            Assert.False(utility.IsDictationCorrupt(new[] { new WebDriveFileInfoWithDictationId { Name = "a.wav.xml" } }, doc));
        }

        [Fact]
        public void EncryptedContent_IsReadBackWithTheSameBlobPassword()
        {
            // A 32-character password, 16 'k' then 16 'v'; the 5-character one at the end is
            // rejected with ArgumentException.
            string password = new string('k', 16) + new string('v', 16);
            // One full chunk plus 77 bytes, so the data does not end on a chunk boundary; the byte
            // cast makes the values cycle through 0 to 255.
            var plain = Enumerable.Range(0, FileTransferControllerEncryptDecryptBase.ChunkSize + 77).Select(i => (byte)i).ToArray();
            var encrypted = new MemoryStream();
            var encryption = new FileTransferControllerEncryption(password);
            encryption.Init(encrypted);
            encryption.DoEncryptDecryptChunk(plain);
            encryption.EndEncryptDecryptChunk();
            var cipher = encrypted.ToArray();
            // Only the leading part is compared because the ciphertext can be longer than the
            // plaintext.
            Assert.NotEqual(plain, cipher.Take(plain.Length));

            var decrypted = new MemoryStream();
            var decryption = new FileTransferControllerDecryption(password);
            decryption.Init(decrypted);
            // Both sides use Init, then Do, then End; the whole ciphertext, including whatever End
            // wrote, goes to the decryptor in one call.
            decryption.DoEncryptDecryptChunk(cipher);
            decryption.EndEncryptDecryptChunk();
            Assert.Equal(plain, decrypted.ToArray());
            Assert.Throws<ArgumentException>(() => new FileTransferControllerEncryption("short"));
        }

        [Fact]
        public void Binding_UsesTransportSecurityForHttps_AndTheProxyWhenOneIsSet()
        {
            var helper = new AzureControllerConfigurationHelper();
            // An https address gets Transport security with no proxy given.
            Assert.Equal(SecurityMode.Transport, helper.CreateBinding("https://broker.example", null).Security.Mode);
            var proxy = new ProxySettings { ProxyMode = Zentevik.GALNENIA.SpeechExec.Common.Enums.ProxyMode.Custom, ProxyServerAddress = "127.0.0.1", ProxyServerPort = 3128 };
            // A plain http address gets no security, and the Custom proxy's host and port 3128 are
            // combined into an http URI used as ProxyAddress.
            var binding = helper.CreateBinding("http://127.0.0.1:1/x", proxy);
            Assert.Equal(SecurityMode.None, binding.Security.Mode);
            Assert.Equal(new Uri("http://127.0.0.1:3128"), binding.ProxyAddress);
        }
    }
}
