/*
 * Tests copying a SpeechDrive dictation folder to a backup target while the client stays offline.
 * The constructor registers three things: a path provider whose dictations root is Dictations
 * under the temp folder, a MainController whose TryGoOnline returns null, and an offline
 * ConnectionManager. It then builds a source folder at Dictations/7/<guid> holding two dictations,
 * one of them in a subfolder. Each file's text is its own relative name. Target-folder problems
 * are expected to reach FolderView.HandleExceptions as BackupTargetFolderNotSuitableException
 * rather than being thrown.
 */
using System;
using System.IO;
using SpExec.WebDrive.Client.BackupWebDriveFolder;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.WebDriveClient
{
    internal class FolderView : RecordingView, IRefreshFolderView
    {
        /// <summary>
        /// Searches all subdirectories, so the XML in sub is found as well.
        /// </summary>
        public string[] GetXmlFilesInFolder(string path) { return Directory.GetFiles(path, "*.xml", SearchOption.AllDirectories); }
    }

    internal class OfflineMainController : MainController
    {
        public override UserSettingsContext TryGoOnline(IWebDriveViewBase commonWebDriveView, ErrorHandlingType errorHandlingType = ErrorHandlingType.ShowOnlyConnectionErrors, bool synchronizeFromClient = true)
        {
            // Returns null instead of user settings, as an attempt that did not connect would.
            return null;
        }
    }

    [Collection("LocalCache")]
    public class WebDriveFolderBackupTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wdb-" + Guid.NewGuid().ToString("N"));
        private readonly string _source;
        private readonly FolderView _view = new FolderView();

        private class DictationsUnderTemp : SpeechExec.Tests.WebDriveLocalCache.TempFolderPathProvider
        {
            private readonly string _root;
            public DictationsUnderTemp(string folder) : base(folder) { _root = Path.Combine(folder, "Dictations"); }
            /// <summary>
            /// Puts the dictations root at &lt;temp&gt;/Dictations, so both the source and the
            /// in-storage target below lie inside the storage the creator checks targets against.
            /// </summary>
            public override string GetLocalCacheDictationsRootFolder() { return _root; }
        }

        public WebDriveFolderBackupTests()
        {
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(new DictationsUnderTemp(_folder));
            ObjectFactory.RegisterInstance<MainController>(new OfflineMainController());
            ObjectFactory.RegisterInstance<ConnectionManager>(new ConnectionManager { IsOffline = true });
            // Mirrors the cache layout of subscription folder, then folder id.
            _source = Path.Combine(_folder, "Dictations", "7", Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(_source, "sub"));
            // Each file's content is its own relative path, so a copy can be checked by reading it
            // back.
            foreach (string file in new[] { "a.wav", "a.wav.xml", Path.Combine("sub", "b.wav"), Path.Combine("sub", "b.wav.xml") })
                File.WriteAllText(Path.Combine(_source, file), file);
        }

        public void Dispose()
        {
            ObjectFactory.UnregisterInstance(typeof(ConnectionManager));
            ObjectFactory.UnregisterInstance(typeof(MainController));
            ObjectFactory.UnregisterInstance(typeof(LocalCacheFolderPathProvider));
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void Backup_CopiesEveryDictationWithItsFilesAndSubfolders()
        {
            string target = Path.Combine(_folder, "backup");
            Directory.CreateDirectory(target);

            var result = new WebDriveFolderBackupCreator(_view).CreateWebDriveFolderBackup(_source, target);

            Assert.Empty(_view.Errors);
            Assert.True(result.WasBackupSuccessful);
            // Two dictations, a.wav and sub/b.wav, each counted once although each has an audio
            // file and an XML file.
            Assert.Equal(2, result.NumberOfBackedUpDictations);
            Assert.Equal("a.wav", File.ReadAllText(Path.Combine(target, "a.wav")));
            Assert.True(File.Exists(Path.Combine(target, "sub", "b.wav.xml")));
        }

        [Fact]
        public void Backup_RefusesMissingNonEmptyOrSpeechDriveTargets()
        {
            string missing = Path.Combine(_folder, "missing");
            string full = Path.Combine(_folder, "full");
            Directory.CreateDirectory(full);
            File.WriteAllText(Path.Combine(full, "x.txt"), "x");
            string inStorage = Path.Combine(_folder, "Dictations", "7", "empty");
            Directory.CreateDirectory(inStorage);

            // A fresh creator for each target; every call must report failure rather than throw.
            foreach (string target in new[] { missing, full, inStorage })
                Assert.False(new WebDriveFolderBackupCreator(_view).CreateWebDriveFolderBackup(_source, target).WasBackupSuccessful);

            // One error per target, in the same order: missing, non-empty, and inside the
            // Dictations storage.
            Assert.Equal(new[] { BackupTargetFolderError.FolderDoesNotExists, BackupTargetFolderError.FolderIsNotEmpty, BackupTargetFolderError.FolderIsWebDriveBackStorage },
                _view.Errors.ConvertAll(e => ((BackupTargetFolderNotSuitableException)e).BackupTargetFolderError).ToArray());
            // Nothing from the source was copied into the non-empty folder.
            Assert.False(File.Exists(Path.Combine(full, "a.wav")));
        }
    }
}
