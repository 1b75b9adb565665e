/*
 * Starts the local SpeechDrive replacement server once for every test in the "SpeechDrive"
 * collection. It points the current user's registry at that server and resets AzureController's
 * static state so the new addresses are read. SpeechDriveClient is one isolated client: its own
 * temp root, local cache repository and controllers. These are registered in ObjectFactory, which
 * keeps one instance per type, so a test with two clients must call Use before acting for one of
 * them. SpeechDriveView supplies the window side of the operations, reading the account from the
 * client's settings and counting conflict prompts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Win32;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ViewModels;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.ErrorHandling;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Repositories;
using SpeechExec.Tests.WebDriveLocalCache;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.WebDriveClient
{
    /// <summary>The SpeechDrive replacement (stubs/SpeechDriveServer), started once, with the tests' registry pointed at it.</summary>
    public class SpeechDriveServerFixture : IDisposable
    {
        /// <summary>
        /// Fixed folder ids. The tests put dictations into the first and copy into the second, and
        /// expect the server to list both as folders.
        /// </summary>
        public static readonly Guid MyDictations = new Guid("6f1c1d6e-4a7b-4c1e-9c55-0d1a2b3c4d01");
        public static readonly Guid Inbox = new Guid("6f1c1d6e-4a7b-4c1e-9c55-0d1a2b3c4d02");
        private readonly Process _server;

        public SpeechDriveServerFixture()
        {
            // Two free loopback ports: one for the broker and one for the blob service. Both are
            // passed to the start script.
            int port = FreePort(), blobPort = FreePort();
            // The script path is resolved from the test binaries' directory, four levels up.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SpeechDriveServer/start.sh"));
            // in a process group of its own, so that azurite and the service end with it (Dispose)
            _server = Process.Start(new ProcessStartInfo("setsid", string.Format("bash \"{0}\" {1} {2}", script, port, blobPort))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            });
            // The first line the script writes to standard output is taken as the ready signal. A
            // null line means the output stream ended before that. A timeout of 60 seconds counts
            // as failure too.
            var ready = Task.Run(() => _server.StandardOutput.ReadLine());
            if (!ready.Wait(60000) || ready.Result == null)
                throw new InvalidOperationException("The SpeechDrive replacement did not start.");
            // The broker address is a plain URL. The blob address keeps a {0} format placeholder
            // for the client to fill in.
            using (var key = Registry.CurrentUser.CreateSubKey(AzureController.WEBDRIVE_URL_REGKEY))
            {
                key.SetValue("SpeechDriveBrokerURL", "http://127.0.0.1:" + port);
                key.SetValue("SpeechDriveBlobURL", "http://127.0.0.1:" + blobPort + "/{0}");
            }
            // the addresses are read once per process, which an earlier test (the Worklist's start) may have begun
            typeof(AzureController).TypeInitializer.Invoke(null, null);
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick a free port. The port is read and the listener
        /// stopped, so the server can bind that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Closing standard input is the stop signal the fixture sends first. If the process is
        /// still running after 10 seconds, "kill -KILL -- -id" kills the whole process group that
        /// setsid started.
        /// </summary>
        public void Dispose()
        {
            _server.StandardInput.Close();
            if (!_server.WaitForExit(10000))
                Process.Start("kill", "-KILL -- -" + _server.Id).WaitForExit();
        }
    }

    /// <summary>
    /// Tests marked [Collection("SpeechDrive")] share one fixture instance, and xUnit does not run
    /// tests in the same collection in parallel.
    /// </summary>
    [CollectionDefinition("SpeechDrive")]
    public class SpeechDriveCollection : ICollectionFixture<SpeechDriveServerFixture>
    {
    }

    /// <summary>The window side of the operations, with its account from the settings as the Worklist's views have it.</summary>
    internal class SpeechDriveView : RecordingView, IRefreshFolderView, IRecordOrTranscribeDictationView, IDeleteDictationView
    {
        /// <summary>
        /// Returned to the client whenever a dictation conflict is raised, and changeable per test.
        /// Conflicts counts how often that happened.
        /// </summary>
        public DictationConflictResolveType Resolution = DictationConflictResolveType.TakeServerVersion;
        public int Conflicts;

        public SpeechDriveView(DSAPPSETTINGS settings)
        {
            // The subscription, account name and decrypted blob password come from the settings
            // passed in. An unsigned client gets 0 and nulls.
            SubscriptionId = settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
            UserName = settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", (string)null);
            BlobPassword = Encryption.I.DecryptString(settings.APPSETTINGS.GetSettingValue("WebDrive_BlobPassword", (string)null));
            EventManager = new EventManager();
            // Each conflict prompt is counted and answered with Resolution, without any user
            // interaction.
            EventManager.DictationChangedErrorOccured += (path, canExport) => { Conflicts++; return Resolution; };
        }

        public bool SimplePlayerRequested { get; set; }
        public bool IsCheckOutStopped { get; set; }
        /// <summary>
        /// Searches subfolders too. A missing folder gives an empty array instead of an exception.
        /// </summary>
        public string[] GetXmlFilesInFolder(string path) { return Directory.Exists(path) ? Directory.GetFiles(path, "*.xml", SearchOption.AllDirectories) : new string[0]; }
        /// <summary>
        /// Always reports the dictation as not queued, so a delete never waits on the upload queue.
        /// </summary>
        public DequeueForDeleteResult DequeueDictation(string dictationFilePath) { return DequeueForDeleteResult.NotInQueue; }
        /// <summary>
        /// Removes every file whose name begins with the dictation's name, e.g. "doomed.wav" and
        /// "doomed.wav.xml".
        /// </summary>
        public void DeleteDictation(string dictationFilePath) { foreach (var file in Directory.GetFiles(Path.GetDirectoryName(dictationFilePath), Path.GetFileName(dictationFilePath) + "*")) File.Delete(file); }
    }

    /// <summary>One Worklist's SpeechDrive side: its local cache and folders, settings and controllers, registered as the Worklist registers them.</summary>
    internal class SpeechDriveClient : IDisposable
    {
        /// <summary>
        /// A unique temp root per client, so two clients in one test keep separate local caches.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "sdc-" + Guid.NewGuid().ToString("N"));
        public readonly LocalCacheRepository Repository;
        public readonly WebDriveSettingsController Settings = new WebDriveSettingsController();
        public readonly MainController Main = new MainController();
        /// <summary>
        /// Each client starts offline. Tests go online explicitly through Main.TryGoOnline.
        /// </summary>
        public readonly ConnectionManager Connection = new ConnectionManager { IsOffline = true };
        public readonly AzureController Azure = new AzureController(null, null, 0);
        private readonly DictationsPathProvider _paths;

        private class DictationsPathProvider : TempFolderPathProvider
        {
            private readonly string _root;
            public DictationsPathProvider(string root) : base(root) { _root = root; }
            /// <summary>
            /// Dictations are laid out as Root/WEBDRIVE_DICTATIONS_SUBPATH/subscriptionId/folderId,
            /// e.g. …/4711/&lt;MyDictations id&gt;.
            /// </summary>
            public override string GetLocalCacheDictationsRootFolder() { return Path.Combine(_root, WEBDRIVE_DICTATIONS_SUBPATH); }
            public override string GetLocalCacheDictationsFolderForSubscriptionIDFolderId(int subscriptionID, Guid seLiveFolderID)
            {
                return Path.Combine(GetLocalCacheDictationsRootFolder(), subscriptionID.ToString(), seLiveFolderID.ToString());
            }
        }

        /// <summary>
        /// The path provider is registered before the repository is created. All instances are
        /// registered through Use before Repository.Initialize and Settings.Initialize run, so both
        /// run with this client's instances in ObjectFactory.
        /// </summary>
        public SpeechDriveClient()
        {
            _paths = new DictationsPathProvider(Root);
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(_paths);
            Repository = new LocalCacheRepository();
            Use();
            Repository.Initialize();
            Settings.Initialize(Main);
        }

        /// <summary>Makes this client the process's one.</summary>
        public void Use()
        {
            // Registers all six instances again. In a two-client test, the client constructed or
            // used last otherwise owns every one of them.
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(_paths);
            ObjectFactory.RegisterInstance<ILocalCacheRepository>(Repository);
            ObjectFactory.RegisterInstance(Settings);
            ObjectFactory.RegisterInstance(Main);
            ObjectFactory.RegisterInstance(Connection);
            ObjectFactory.RegisterInstance(Azure);
        }

        /// <summary>Configures the account through the wizard, as the Worklist's start of SpeechDrive does.</summary>
        public ConfigurationWizardVM SignIn(string email = "author@example.org", string password = "dictate", UserRole role = UserRole.Author)
        {
            // If SignIn or Finish fails, no settings are loaded: after a wrong password,
            // Settings.Settings is still null. The wizard is returned either way so callers can
            // read its Message.
            Use();
            var wizard = new ConfigurationWizardVM(role, email, Encryption.I.EncryptString(password), null);
            if (wizard.SignIn() && wizard.Finish())
                Settings.LoadSettings(wizard.WebDriveSettings);
            return wizard;
        }

        /// <summary>
        /// Builds a new view on each access, so Errors and Conflicts belong to that instance. Tests
        /// keep a single view in a variable when they assert on it.
        /// </summary>
        public SpeechDriveView View { get { return new SpeechDriveView(Settings.Settings); } }

        public string FolderPath(Guid folderId)
        {
            // Uses the signed-in subscription id, or 0 before sign-in, so a client that has not
            // signed in gets a different folder.
            return _paths.GetLocalCacheDictationsFolderForSubscriptionIDFolderId(Settings.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0), folderId);
        }

        /// <summary>A recorded dictation: its sound file and property file.</summary>
        public string Record(Guid folderId, string name, string author)
        {
            // Creates the folder, writes the sound file, and writes a property file next to it, at
            // sound + ".xml", naming the given author.
            string folder = FolderPath(folderId);
            Directory.CreateDirectory(folder);
            string sound = Path.Combine(folder, name);
            RecognitionUI.CorrectionWindowTests.WriteWav(sound, 4375);   // a sound the Worklist's player opens
            File.WriteAllText(sound + ".xml", "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>" + author + "</PropertyValue></DictationProperties></NewDataSet>");
            return sound;
        }

        public void Dispose()
        {
            // Removes every type Use registered, so a later test does not reach this client's
            // disposed instances.
            foreach (var type in new[] { typeof(LocalCacheFolderPathProvider), typeof(ILocalCacheRepository), typeof(WebDriveSettingsController), typeof(MainController), typeof(ConnectionManager), typeof(AzureController) })
                ObjectFactory.UnregisterInstance(type);
            Repository.Dispose();
            System.Transactions.Transaction.Current = null;   // Mono's WCF client leaves one on the thread
            // Leftover files that cannot be deleted are ignored rather than failing the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
