// Replacement of the SpeechDrive broker and the regional web-drive service (the real ones can't be reached from here),
// written from the client's contracts and calls: accounts, subscriptions and folders come from the data file it is
// started with; it keeps each folder's dictation files with their hashes, tells the changes, takes uploads in
// begin/token/end steps with the conflicts the client handles, deletes and copies; file content lies in blob storage
// (azurite), which the client reaches with the shared access signatures this service gives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using OperationContext = System.ServiceModel.OperationContext;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Broker;
using SpExec.WebDrive.Client.ClientSettings;
using SpExec.WebDrive.Client.WebDriveServer;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SubscriptionCanceledFault = SpExec.WebDrive.Client.WebDriveServer.SubscriptionCanceledFault;
using UnexpectedFault = SpExec.WebDrive.Client.WebDriveServer.UnexpectedFault;

namespace SpeechDriveServer
{
    /// <summary>
    /// One instance serves every call (InstanceContextMode.Single) on many threads at once, so each
    /// operation that reads or changes the folders' file lists or the pending transfers takes
    /// _lock. Subscriptions, users and folders are read once from the accounts file. The file lists
    /// and the open upload transfers live only in memory, while file contents are blobs in a
    /// container named subscription-&lt;Id&gt;. An upload runs in three steps: BeginUploadDictation
    /// hands out write signatures for new blob names, the client writes the blobs, and
    /// EndUploadDictation checks that they exist before it commits the files to the target folder.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class SpeechDriveService : ISELiveBroker, SELiveService
    {
        /// <summary>Azurite's development account: its well-known name and key.</summary>
        private const string StorageAccountName = "devstoreaccount1";
        private const string StorageAccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        private class Subscription
        {
            public int Id;
            public string Name, SessionInfo;
            public bool TranscriptionService, MultiSpeaker, Canceled, Suspended;
            public List<XElement> Users;
            public List<WebDriveFolder> Folders;
            public CloudBlobContainer Container;
        }

        /// <summary>A file of a dictation in a folder: its own ID (the XML file's is the dictation's), the dictation's ID and its blob.</summary>
        private class StoredFile
        {
            public string Name, Hierarchy, Blob;
            public byte[] Hash;
            public Guid FileId, DictationId;
        }

        private readonly object _lock = new object();
        private readonly string _address;
        private readonly List<Subscription> _subscriptions;
        private readonly Dictionary<Guid, List<StoredFile>> _files = new Dictionary<Guid, List<StoredFile>>();
        private readonly HashSet<string> _pendingTransfers = new HashSet<string>();

        public SpeechDriveService(string address, Uri blobEndpoint, string accountsFile)
        {
            _address = address;
            var blobClient = new CloudBlobClient(blobEndpoint, new StorageCredentials(StorageAccountName, StorageAccountKey));
            _subscriptions = XDocument.Load(accountsFile).Root.Elements("Subscription").Select(s => new Subscription
            {
                Id = (int)s.Attribute("Id"),
                Name = (string)s.Attribute("Name"),
                SessionInfo = (string)s.Attribute("SessionInfo"),
                TranscriptionService = (bool?)s.Attribute("TranscriptionService") ?? false,
                MultiSpeaker = (bool?)s.Attribute("MultiSpeaker") ?? false,
                Canceled = (bool?)s.Attribute("Canceled") ?? false,
                Suspended = (bool?)s.Attribute("Suspended") ?? false,
                Users = s.Elements("User").ToList(),
                Folders = s.Elements("Folder").Select(f => new WebDriveFolder
                {
                    FolderId = (Guid)f.Attribute("Id"),
                    FolderType = (UserFolderType)Enum.Parse(typeof(UserFolderType), (string)f.Attribute("Type")),
                    FriendlyName = (string)f.Attribute("Name")
                }).ToList(),
                Container = blobClient.GetContainerReference("subscription-" + (int)s.Attribute("Id"))
            }).ToList();
            foreach (var subscription in _subscriptions)
            {
                subscription.Container.CreateIfNotExists();
                subscription.Folders.ForEach(f => _files[f.FolderId] = new List<StoredFile>());
            }
        }

        private static FaultException<T> Fault<T>(T detail) where T : new()
        {
            return new FaultException<T>(detail, typeof(T).Name);
        }

        private static bool IsUser(XElement user, string email, string password, int role)
        {
            return string.Equals((string)user.Attribute("Email"), email, StringComparison.OrdinalIgnoreCase)
                && (string)user.Attribute("Password") == password
                && (int)(UserRole)Enum.Parse(typeof(UserRole), (string)user.Attribute("Role")) == role;
        }

        #region Broker

        public string GetServiceUrl(int subscriptionId, string clientVersion)
        {
            if (_subscriptions.All(s => s.Id != subscriptionId))
                throw Fault(new NoSuitableServiceFoundFault());
            return _address;
        }

        public string GetProductionMasterServiceUrl(int subscriptionId)
        {
            return GetServiceUrl(subscriptionId, null);
        }

        public SubscriptionListContext GetAssociatedSubscriptionList(string email, string password, int role, string clientVersion)
        {
            var subscriptions = _subscriptions.Where(s => s.Users.Any(u => IsUser(u, email, password, role))).ToList();
            if (subscriptions.Count == 0)
                throw Fault(new AuthenticationFault());
            return new SubscriptionListContext
            {
                AssociatedSubscriptions = subscriptions.Select(s => new SubscriptionContext { SubscriptionId = s.Id, SubscriptionName = s.Name, SessionInfo = s.SessionInfo }).ToArray()
            };
        }

        /// <summary>The replacement keeps no activation records.</summary>
        public PreActivationDetailsContext GetSubscriptionForActivation(int subscriptionId, Guid activationId, int role, string clientVersion)
        {
            throw Fault(new InvalidActivationRecordFault());
        }

        public PreActivationDetailsContext GetSubscriptionForActivationWithoutSubscriptionId(Guid activationId, int role, string clientVersion)
        {
            throw Fault(new InvalidActivationRecordFault());
        }

        #endregion

        #region Regional service

        /// <summary>The subscription of the account in the call's header, whose password (encrypted by the client) must fit.</summary>
        private Subscription Authenticate()
        {
            var headers = OperationContext.Current.IncomingMessageHeaders;
            int index = headers.FindHeader("UserAccount", ClientMessageInspector.HeaderNamespace);
            var account = index < 0 ? null : headers.GetHeader<UserAccount>(index);
            var subscription = account == null ? null : _subscriptions.FirstOrDefault(s => s.Id == account.SubscriptionId
                && s.Users.Any(u => IsUser(u, account.UserName, Encryption.I.DecryptString(account.EncryptedPassword), (int)account.Role)));
            if (subscription == null)
                throw Fault(new UserDoesNotExistOrPasswordIsInvalidFault());
            return subscription;
        }

        /// <summary>An open subscription's folder and its files.</summary>
        private List<StoredFile> Folder(Subscription subscription, Guid folderId)
        {
            if (subscription.Canceled)
                throw Fault(new SubscriptionCanceledFault { AccountID = subscription.Id });
            if (subscription.Suspended)
                throw Fault(new SubscriptionSuspendedFault());
            if (subscription.Folders.All(f => f.FolderId != folderId))
                throw Fault(new FolderNotFoundFault());
            return _files[folderId];
        }

        private static StoredFile Find(IEnumerable<StoredFile> files, WebDriveFileInfoWithHash info)
        {
            return files.FirstOrDefault(f => string.Equals(f.Name, info.Name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(f.Hierarchy ?? "", info.Hierarchy ?? "", StringComparison.OrdinalIgnoreCase));
        }

        private static bool SameHash(StoredFile file, WebDriveFileInfoWithHash info)
        {
            return info.Hash != null && file.Hash.SequenceEqual(info.Hash);
        }

        private static WebDriveFileInfoWithDictationId Info(StoredFile file)
        {
            return new WebDriveFileInfoWithDictationId { Name = file.Name, Hierarchy = file.Hierarchy, Hash = file.Hash, DictationId = file.FileId };
        }

        private static bool IsXml(string name)
        {
            return name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase);
        }

        private FileTransferToken Token(Subscription subscription, string blob, SharedAccessBlobPermissions permissions)
        {
            var signature = subscription.Container.GetBlockBlobReference(blob).GetSharedAccessSignature(
                new SharedAccessBlobPolicy { Permissions = permissions, SharedAccessExpiryTime = DateTimeOffset.UtcNow.AddHours(1) });
            return new FileTransferToken { TransferId = subscription.Container.Name + "/" + blob, AccessSignature = signature, StorageAccount = StorageAccountName };
        }

        /// <summary>The dictation's files on the server: those of its ID, or of the XML file of that name.</summary>
        private static List<StoredFile> Dictation(List<StoredFile> folder, Guid dictationId, WebDriveFileInfoWithHash xmlFile)
        {
            var xml = folder.FirstOrDefault(f => f.DictationId == dictationId) ?? (xmlFile == null ? null : Find(folder, xmlFile));
            return xml == null ? new List<StoredFile>() : folder.Where(f => f.DictationId == xml.DictationId).ToList();
        }

        /// <summary>Each file the client last saw must still be on the server as it saw it (a client holds a dictation's other files only once it opened it).</summary>
        private static void CheckUnchangedOnServer(Guid dictationId, Guid folderId, List<StoredFile> onServer, WebDriveFileInfoWithHash[] originals)
        {
            if (originals.Length == 0)
                return;
            if (onServer.Count == 0)
                throw Fault(new DictationDeletedOnServerFault());
            var changed = onServer.Where(f => originals.Any(o => Find(new[] { f }, o) != null && !SameHash(f, o))).ToList();
            var deleted = originals.Where(o => Find(onServer, o) == null).ToList();
            if (changed.Count > 0 || deleted.Count > 0)
            {
                throw Fault(new DictationChangedOnServerFault
                {
                    DictationId = dictationId,
                    FolderId = folderId,
                    FilesChangedOnServer = changed.Select(f => new WebDriveFileInfoWithHash { Name = f.Name, Hierarchy = f.Hierarchy, Hash = f.Hash }).ToArray(),
                    FilesDeletedOnServer = deleted.Select(d => new WebDriveFileInfoWithDictationId { Name = d.Name, Hierarchy = d.Hierarchy, Hash = d.Hash }).ToArray()
                });
            }
        }

        /// <summary>Deletes the blobs of the dropped files that no file refers to any more.</summary>
        private void DropBlobs(Subscription subscription, IEnumerable<StoredFile> dropped)
        {
            foreach (var file in dropped.Where(d => !_files.Values.Any(list => list.Any(f => f.Blob == d.Blob))))
                subscription.Container.GetBlockBlobReference(file.Blob).DeleteIfExists();
        }

        public UserSettingsContext GetUserSettings(string userName, UserRole role)
        {
            var subscription = Authenticate();
            return new UserSettingsContext { FolderConfiguration = new FolderConfigurationContext { Folders = subscription.Folders.ToArray() } };
        }

        public TranscriptionServiceAccountSettingsContext GetTranscriptionServiceAccountSettings()
        {
            var subscription = Authenticate();
            return new TranscriptionServiceAccountSettingsContext { IsTranscriptionServiceEnabled = subscription.TranscriptionService, IsMultiSpeakerTranscriptionEnabled = subscription.MultiSpeaker };
        }

        public NdevSrSettingsContext GetNdevSrSettings()
        {
            Authenticate();
            return new NdevSrSettingsContext { IsNdevSrEnabled = false, PreferredNdevLanguageCodes = new string[0], SupportedNdevLanguageCodes = new string[0] };
        }

        /// <summary>The XML files the client lacks or has in another version, and those it has that the server no longer has.</summary>
        public DictationChangesResult GetDictationXmlChangesForFolder(Guid folderId, XmlFileInfoWithHash[] dictations)
        {
            lock (_lock)
            {
                var folder = Folder(Authenticate(), folderId);
                var xmls = folder.Where(f => IsXml(f.Name)).ToList();
                return new DictationChangesResult
                {
                    FilesToDownload = xmls.Where(f => dictations.All(d => Find(new[] { f }, d) == null || !SameHash(f, d))).Select(Info).ToArray(),
                    FilesToDelete = dictations.Where(d => Find(xmls, d) == null).Select(d => new WebDriveFileInfoWithDictationId { Name = d.Name, Hierarchy = d.Hierarchy, Hash = d.Hash }).ToArray()
                };
            }
        }

        public DictationChangesResult GetChangesForDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles)
        {
            lock (_lock)
            {
                var onServer = Dictation(Folder(Authenticate(), folderId), xmlFile.DictationId, xmlFile);
                if (onServer.Count == 0)
                    throw Fault(new DictationFileNotFoundFault());
                var local = new WebDriveFileInfoWithHash[] { xmlFile }.Concat(otherFiles ?? new WebDriveFileInfoWithHash[0]).ToList();
                return new DictationChangesResult
                {
                    FilesToDownload = onServer.Where(f => local.All(l => Find(new[] { f }, l) == null || !SameHash(f, l))).Select(Info).ToArray(),
                    FilesToDelete = local.Where(l => Find(onServer, l) == null).Select(l => new WebDriveFileInfoWithDictationId { Name = l.Name, Hierarchy = l.Hierarchy, Hash = l.Hash }).ToArray()
                };
            }
        }

        /// <summary>Checks the client's versions against the source folder and opens a transfer for each new or changed file.</summary>
        public WebDriveFileUploadToken[] BeginUploadDictation(Guid dictationId, Guid sourceFolderId, WebDriveFileClientStatusForUpload[] files)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                var folder = Folder(subscription, sourceFolderId);
                var onServer = Dictation(folder, dictationId, files.Select(f => f.OriginalFile).FirstOrDefault(o => o != null && IsXml(o.Name)));
                CheckUnchangedOnServer(dictationId, sourceFolderId, onServer, files.Where(f => f.OriginalFile != null).Select(f => f.OriginalFile).ToArray());
                var tokens = new List<WebDriveFileUploadToken>();
                foreach (var file in files.Where(f => f.CurrentFile != null && (f.OriginalFile == null || !f.CurrentFile.Hash.SequenceEqual(f.OriginalFile.Hash ?? new byte[0]))))
                {
                    var token = Token(subscription, Guid.NewGuid().ToString("N"), SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Create);
                    _pendingTransfers.Add(token.TransferId);
                    tokens.Add(new WebDriveFileUploadToken { Name = file.CurrentFile.Name, UploadToken = token });
                }
                return tokens.ToArray();
            }
        }

        public FileTransferToken GetUploadTransferToken(Guid folderId, string transferId)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                Folder(subscription, folderId);
                if (!_pendingTransfers.Contains(transferId))
                    throw Fault(new UnexpectedFault());
                return Token(subscription, transferId.Substring(transferId.IndexOf('/') + 1), SharedAccessBlobPermissions.Write | SharedAccessBlobPermissions.Create);
            }
        }

        public FileTransferToken GetDownloadTransferToken(Guid folderId, WebDriveFileInfoWithHash file)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                var stored = Find(Folder(subscription, folderId), file);
                if (stored == null)
                    throw Fault(new DictationFileNotFoundFault());
                return Token(subscription, stored.Blob, SharedAccessBlobPermissions.Read);
            }
        }

        /// <summary>Commits the dictation in the target folder as the client now has it: uploaded files with their new blobs, the others as they were.</summary>
        public void EndUploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, WebDriveFileClientStatusForUploadWithToken[] uploadedFiles, WebDriveFileClientStatusForUploadWithToken[] unchangedFiles)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                var source = Folder(subscription, sourceFolderId);
                var target = Folder(subscription, targetFolderId);
                var onServer = Dictation(source, dictationId, uploadedFiles.Select(f => f.OriginalFile).FirstOrDefault(o => o != null && IsXml(o.Name)));
                CheckUnchangedOnServer(dictationId, sourceFolderId, onServer, uploadedFiles.Where(f => f.OriginalFile != null).Select(f => f.OriginalFile).ToArray());
                var serverDictationId = onServer.Select(f => f.DictationId).FirstOrDefault();
                var taken = target.Where(f => f.DictationId != serverDictationId && uploadedFiles.Any(u => Find(new[] { f }, u.CurrentFile) != null)).ToList();
                if (taken.Count > 0)
                    throw Fault(new DictationFileAlreadyExistsFault { IsServerSideCopy = false });
                if (uploadedFiles.Any(u => u.UploadToken != null && (!_pendingTransfers.Contains(u.UploadToken.TransferId)
                    || !subscription.Container.GetBlockBlobReference(u.UploadToken.TransferId.Substring(u.UploadToken.TransferId.IndexOf('/') + 1)).Exists())))
                    throw Fault(new UnexpectedFault());

                var committed = uploadedFiles.Select(u =>
                {
                    var old = u.OriginalFile == null ? null : Find(onServer, u.OriginalFile);
                    bool isXml = IsXml(u.CurrentFile.Name);
                    return new StoredFile
                    {
                        Name = u.CurrentFile.Name,
                        Hierarchy = u.CurrentFile.Hierarchy ?? "",
                        Hash = u.CurrentFile.Hash,
                        DictationId = dictationId,
                        FileId = isXml ? dictationId : old != null ? old.FileId : Guid.NewGuid(),
                        Blob = u.UploadToken != null ? u.UploadToken.TransferId.Substring(u.UploadToken.TransferId.IndexOf('/') + 1) : old.Blob
                    };
                }).ToList();
                uploadedFiles.Where(u => u.UploadToken != null).ToList().ForEach(u => _pendingTransfers.Remove(u.UploadToken.TransferId));
                source.RemoveAll(onServer.Contains);
                target.AddRange(committed);
                DropBlobs(subscription, onServer);
            }
        }

        public void DeleteDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                var folder = Folder(subscription, folderId);
                var onServer = Dictation(folder, xmlFile.DictationId, xmlFile);
                CheckUnchangedOnServer(xmlFile.DictationId, folderId, onServer, new WebDriveFileInfoWithHash[] { xmlFile }.Concat(otherFiles ?? new WebDriveFileInfoWithHash[0]).ToArray());
                folder.RemoveAll(onServer.Contains);
                DropBlobs(subscription, onServer);
            }
        }

        /// <summary>Copies the dictation's files into the target folder under the target XML file's name (the blobs are shared).</summary>
        public void CopyDictation(Guid sourceFolderId, WebDriveFileInfoWithDictationId sourceXmlFile, Guid targetFolderId, WebDriveFileInfoWithDictationId targetXmlFile)
        {
            lock (_lock)
            {
                var subscription = Authenticate();
                var onServer = Dictation(Folder(subscription, sourceFolderId), sourceXmlFile.DictationId, sourceXmlFile);
                var target = Folder(subscription, targetFolderId);
                if (onServer.Count == 0)
                    throw Fault(new DictationDeletedOnServerFault());
                string sourcePrefix = sourceXmlFile.Name.Substring(0, sourceXmlFile.Name.Length - 4), targetPrefix = targetXmlFile.Name.Substring(0, targetXmlFile.Name.Length - 4);
                var copies = onServer.Select(f => new StoredFile
                {
                    Name = targetPrefix + f.Name.Substring(Math.Min(sourcePrefix.Length, f.Name.Length)),
                    Hierarchy = targetXmlFile.Hierarchy ?? "",
                    Hash = f.Hash,
                    DictationId = targetXmlFile.DictationId,
                    FileId = IsXml(f.Name) ? targetXmlFile.DictationId : Guid.NewGuid(),
                    Blob = f.Blob
                }).ToList();
                if (copies.Any(c => Find(target, new WebDriveFileInfoWithHash { Name = c.Name, Hierarchy = c.Hierarchy }) != null))
                    throw Fault(new DictationFileAlreadyExistsFault { IsServerSideCopy = true });
                target.AddRange(copies);
            }
        }

        #endregion
    }
}
