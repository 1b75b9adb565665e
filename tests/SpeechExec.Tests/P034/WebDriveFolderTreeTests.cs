using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.FolderTree;
using SpExec.WebDrive.LocalCache;
using SpeechExec.Tests.WebDriveLocalCache;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.WebDriveFolders
{
    /// <summary>The client state as the Worklist reports it.</summary>
    internal class ClientStates : IClientStateController
    {
        public event Action<ClientStateChangedEventArgs> AggregatedClientStateChanged;
        /// <summary>
        /// Raising the event directly is what drives the controller's rebuild of the branch; the
        /// test passes null settings when it reports the disabled state.
        /// </summary>
        public void Report(AggregatedClientState state, DSAPPSETTINGS settings) { AggregatedClientStateChanged(new ClientStateChangedEventArgs(state, settings)); }
    }

    /// <summary>The Worklist's side of the tree: it makes a plain node for each folder and records what is asked of it.</summary>
    internal class NodePerformer : IFolderTreeNodeOperationPerformer
    {
        /// <summary>
        /// Filled by AddFolderTreeNodeToDictationManagement, one entry per folder node the
        /// controller hands over; the first test expects exactly the Inbox folder here.
        /// </summary>
        public List<SELiveFolderItem> Registered = new List<SELiveFolderItem>();
        public int StartRequests;
        public void Initialize(SELiveFoldersTopNode seLiveTopNode) { }
        public IOnlineOfflineTreenode CreateFolderTreeNode(SELiveFolderItem folderItem)
        {
            // The node key is the folder key, which is what the first test compares against a
            // freshly built SELiveFolderKey for the same subscription and id.
            var node = new OnlineOfflineTreenodeBase(folderItem.SELiveFolderKey.FolderKey) { Text = folderItem.DisplayName };
            node.AttachOnlineOfflineBehavior(new FolderTypedOnlineOfflineTreenodeBehavior(node, folderItem.Type));
            return node;
        }
        public void AddFolderTreeNodeToDictationManagement(IOnlineOfflineTreenode folderNode, SELiveFolderItem folderItem) { Registered.Add(folderItem); }
        public void StartWebDrive() { StartRequests++; }
        public void EnableWebDrive() { }
        public void RemoveFolderTreeNodeFromDictationManagement(IOnlineOfflineTreenode folderNode) { }
        public void LegacyRestorePreviouslySelectedNode() { }
    }

    [Collection("LocalCache")]
    public class WebDriveFolderTreeTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance keeps cache files from one test out of the next.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wdf-" + Guid.NewGuid().ToString("N"));
        private readonly DSAPPSETTINGS _settings = new DSAPPSETTINGS();
        private readonly ClientStates _states = new ClientStates();
        private readonly NodePerformer _performer = new NodePerformer();
        private readonly SELiveFoldersTopNode _top = new SELiveFoldersTopNode();

        public WebDriveFolderTreeTests()
        {
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(new TempFolderPathProvider(_folder));
            ObjectFactory.RegisterInstance(new WebDriveSettingsController { Settings = _settings });
            // The subscription name later appears in the top node's text once the client goes
            // online.
            _settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionName", "Clinic");
            // Reports raised through _states after this call are what fill or empty _top.
            new WebDriveFolderTreeController().Initialize(_top, _states, _performer);
        }

        public void Dispose()
        {
            // TreeSelectionSaver is unregistered too, so nothing the controller set up outlives
            // the test; with parallel runs disabled, registrations never overlap.
            foreach (var type in new[] { typeof(LocalCacheFolderPathProvider), typeof(WebDriveSettingsController), typeof(TreeSelectionSaver) })
                ObjectFactory.UnregisterInstance(type);
        }

        [Fact]
        public void TheBranch_FollowsTheClientState()
        {
            // Before any state report the branch is empty, disabled and shows the not-configured
            // text.
            Assert.Empty(_top.Nodes);
            Assert.False(_top.Enabled);
            Assert.Equal(SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_Top_NotConfigured, _top.Text);

            var inbox = Guid.NewGuid();
            _settings.LIVEFOLDERS.AddLIVEFOLDERSRow(5, inbox, (int)WebDriveFolderTypes.Generic, "Inbox");
            // This row's type value 99 is not a WebDriveFolderTypes member the test uses; the
            // Single below expects it to produce no node and no registration.
            _settings.LIVEFOLDERS.AddLIVEFOLDERSRow(5, Guid.NewGuid(), 99, "Unknown type");
            _states.Report(AggregatedClientState.InOnlineMode, _settings);

            UltraTreeNode folderNode = _top.Nodes.Single();
            Assert.Equal(new SELiveFolderKey(5, inbox).FolderKey, folderNode.Key);
            Assert.Equal("Inbox", _performer.Registered.Single().DisplayName);
            Assert.Contains("Clinic", _top.Text);

            // A disabled report with null settings replaces the folder nodes with a single dummy
            // node.
            _states.Report(AggregatedClientState.InDisabledMode, null);
            Assert.IsType<SELiveDisabledDummyNode>(_top.Nodes.Single());
        }

        [Fact]
        public void FolderChanges_AreToldFromUnchangedSettings()
        {
            var comparer = new SELiveClientSettingsChangeComparer();
            var before = new DSAPPSETTINGS();
            var after = new DSAPPSETTINGS();
            var id = Guid.NewGuid();
            before.LIVEFOLDERS.AddLIVEFOLDERSRow(5, id, 0, "Inbox");
            after.LIVEFOLDERS.AddLIVEFOLDERSRow(5, id, 0, "Inbox");
            // Two separately built settings with equal folder rows compare as unchanged; renaming
            // the row in one is enough to report a change.
            comparer.Initialize(before, after);
            Assert.False(comparer.Compare().Changed);
            after.LIVEFOLDERS.First().FriendlyName = "Renamed";
            Assert.True(comparer.Compare().Changed);
            // With no earlier settings, the comparer reports a change.
            comparer.Initialize(null, after);
            Assert.True(comparer.Compare().Changed);
        }
    }
}
