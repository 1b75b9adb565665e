using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Environment;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using SpExec.WebDrive.Client.Activation;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.FolderTree.TreeBuilders;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    /// <summary>
    /// This is the business logics controller of the WebDriveFolderTree
    /// </summary>
    public class WebDriveFolderTreeController
    {
        /// <summary>
        /// The client state controller used for monitoring the (aggregated) client state
        /// </summary>
        IClientStateController             _clientStateController;
        /// <summary>
        /// The tree operation performer used of executing new tree operations (like: Create Folder, Edit Folder, ...)
        /// </summary>
        private IFolderTreeNodeOperationPerformer       _folderTreeNodeOperationPerformer;

        /// <summary>
        /// The "SELive" top node of the tree
        /// </summary>
        public SELiveFoldersTopNode     SELiveTopNode           { get; private set; } 

        /// <summary>
        /// Constructor of the controller
        /// </summary>
        public WebDriveFolderTreeController()
        {
            Trace.LogEnter(this.GetType().Name, "WebDriveFolderTreeController");
        }
        /// <summary>
        /// When the aggregated client state is changed, the state aquired previouse in this controller. This is needed for reacting on the next changes in aggregated client state
        /// </summary>
        private ClientStateChangedEventArgs _PreviousClientState;
        public ClientStateChangedEventArgs  PreviousClientState
        {
            get
            {
                return _PreviousClientState;
            }
        }
        /// <summary>
        /// Indicating if the system is in the progress of clearing the tree.
        /// During the clearing process some events are fired, which should not be treated.
        /// 
        /// - When initializing the tree
        /// - Before entering offline mode the tree is cleared and rebuild in offline mode
        /// </summary>
        public bool                         IsClearingTree          { get; private set; }
        /// <summary>
        /// Indicating if the system is in the progress of rebuilding the tree.
        /// During the building process some events are fired, which should not be treated
        /// </summary>
        public bool                         IsRebuildingTree        { get; private set; }


        /// <summary>
        /// Initializes the controller with initial values
        /// </summary>
        /// <param name="seLiveTopNode">The top treenode of the tree</param>
        /// <param name="clientStateController">The controller of the client state</param>
        /// <param name="folderTreeNodeOperationPerformer">An instance performing actions, relevant with tree nodes</param>
        public virtual void Initialize(SELiveFoldersTopNode seLiveTopNode, IClientStateController clientStateController, IFolderTreeNodeOperationPerformer folderTreeNodeOperationPerformer)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            if (clientStateController == null)
                throw new ArgumentNullException("clientStateController");
            if (seLiveTopNode == null)
                throw new ArgumentNullException("webDriveRootNode");
            if (folderTreeNodeOperationPerformer == null)
                throw new ArgumentNullException("folderTreeNodeOperationPerformer");

            VerifyWebDriveFolderTreeNode(seLiveTopNode);

            this.SELiveTopNode = seLiveTopNode;
            this._folderTreeNodeOperationPerformer = folderTreeNodeOperationPerformer;
            MakeWebDriveRootNodeUnconfigured();
            AttachClientStateController(clientStateController);

            ObjectFactory.RegisterInstance<TreeSelectionSaver>(new TreeSelectionSaver(this.SELiveTopNode, this._folderTreeNodeOperationPerformer));

            // prepare the PreviousClientState
            ChangePreviousClientState(AggregatedClientState.Undefined, null);
        }

        private void ChangePreviousClientState(AggregatedClientState newAggregatedState, DSAPPSETTINGS newClientSettingsDS)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            _PreviousClientState = new ClientStateChangedEventArgs(newAggregatedState, newClientSettingsDS);
        }

        /// <summary>
        /// Deinitializes the object
        /// </summary>
        public void Deinitialize()
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            DetachClientStateController();
            this.SELiveTopNode = null;
        }

        private void AttachClientStateController(IClientStateController clientStateController)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            DetachClientStateController();

            _clientStateController = clientStateController;
            _clientStateController.AggregatedClientStateChanged += OnClientStateController_AggregatedClientStateChanged;
        }

        private void DetachClientStateController()
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            if (_clientStateController != null)
            {
                try
                {
                    _clientStateController.AggregatedClientStateChanged -= OnClientStateController_AggregatedClientStateChanged;
                }
                catch { }
                _clientStateController = null;
            }
        }

        /// <summary>
        /// Verifies if the webdrive root node is an empty node (contains no sub nodes), if not an ArgumentException is thrown
        /// </summary>
        /// <param name="seLiveTopNode">The webdrive root node to verify on</param>
        private void VerifyWebDriveFolderTreeNode(SELiveFoldersTopNode seLiveTopNode)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            if (seLiveTopNode.Nodes.Count != 0)
                throw new System.ArgumentException("WebDrive root treenode must not contain any children nodes");
        }

        #region Event handling
        private void OnClientStateController_AggregatedClientStateChanged(ClientStateChangedEventArgs e)
        {
            if (e.ClientState == AggregatedClientState.Undefined)
                throw new System.ApplicationException("Aggregated client state value cannot be " + typeof(AggregatedClientState).Name + "." + AggregatedClientState.Undefined.ToString());

            bool isInvokeRequired = false;
            try
            {
                isInvokeRequired = SELiveTopNode.Control != null && SELiveTopNode.Control.IsDisposed == false && SELiveTopNode.Control.InvokeRequired == true;
            }
            catch (Exception _e)
            {
                Trace.LogError("Error in OnClientStateController_AggregatedClientStateChanged when determining isInvokeRequired", _e);
            }

            if (isInvokeRequired == true)
            {
                SELiveTopNode.Control.Invoke(new Action<ClientStateChangedEventArgs>(OnClientStateController_AggregatedClientStateChanged), e);
                return;
            }

            DSAPPSETTINGS newClientSettingsDS = e.ClientSettings;
            AggregatedClientState newClientState = e.ClientState;
            try
            {
                IsRebuildingTree = true;

                if (newClientState == AggregatedClientState.InOnlineMode || 
                    newClientState == SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOfflineMode)
                {
                    // store selected folder item before recreating tree, for reselecting afterwards.
                    // It is assumed here that no connection change is required (when this is required, the selected item is irrelevant anyway)
                    ObjectFactory.GetInstance<TreeSelectionSaver>().StoreSelection();
                    
                    CreateOnlineOfflineTreeState(e, (newClientState == AggregatedClientState.InOnlineMode));
                    
                    // restore the selected folder item
                    ObjectFactory.GetInstance<TreeSelectionSaver>().RestoreSelection();
                }             
                else if (newClientState == AggregatedClientState.InDisabledMode || 
                    newClientState == AggregatedClientState.UnConfigured)
                {
                    ObjectFactory.GetInstance<TreeSelectionSaver>().ClearSelection();

                    if (newClientState == AggregatedClientState.UnConfigured)
                    {
                        CreateUnconfiguredTreeState();
                    }
                    else
                    {
                        CreateDisabledTreeState();
                    }
                    newClientSettingsDS = null; // client settings are not relevant in unconfigured or disabled state
                }
                else
                {
                    throw new System.ApplicationException(e.ClientState.ToString() + " is still unhandled in WebDriveFolderTreeController.OnClientStateController_AggregatedClientStateChanged");
                }
            }
            catch (Exception _e)
            {
                Trace.LogError("Error in OnClientStateController_AggregatedClientStateChanged: ", _e);
            }
            finally
            {
                IsRebuildingTree = false;
                // store the current client state as being previous
                ChangePreviousClientState(e.ClientState, newClientSettingsDS);
            }
        }
        #endregion Event handling


        /// <summary>
        /// Creates the unconfigure tree state
        /// </summary>
        protected virtual void CreateUnconfiguredTreeState()
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            MakeWebDriveRootNodeUnconfigured();
        }

        /// <summary>
        /// Creates the disabled tree state
        /// </summary>
        protected virtual void CreateDisabledTreeState()
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            Stopwatch clock = Stopwatch.StartNew();
            MakeWebDriveRootNodeDisabled();
            clock.Stop();
            Trace.Log("CreateDisabledTreeState: took: " + clock.ElapsedMilliseconds.ToString());
        }

        /// <summary>
        /// Creates the online or offline tree state
        /// </summary>
        protected virtual void CreateOnlineOfflineTreeState(SpExec.WebDrive.Client.Activation.ClientState.ClientStateChangedEventArgs clientState, bool createOnline)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", createOnline);

            Stopwatch clock = Stopwatch.StartNew();

            bool fullTreeRebuildNecessary = IsFullTreeRebuildNecessaryByNewState(_PreviousClientState, clientState);
            if (!fullTreeRebuildNecessary)
                fullTreeRebuildNecessary = CompareSettingChanges(_PreviousClientState.ClientSettings, clientState.ClientSettings).Changed;

            try
            {
                if (fullTreeRebuildNecessary)
                {
                    ClearSubNodes(SELiveTopNode.Nodes);
                    BuildFullNodeTree(clientState);
                }
            }
            catch (Exception e)
            {
                Trace.LogError("Unhandled exception in WebDriveFolderTreeController:", e);
                throw;
            }
            finally
            {
                (new TreeOnlineStateChanger()).Run(SELiveTopNode,
                    new TreeDisplayMode(createOnline, this.IsSELiveToDoFolderVisible(clientState)));                
            }
            // Tracing
            Trace.Log(string.Format("CreateOnlineOfflineTreeState: for IsOnline{0} live code took {1}: ", createOnline, clock.ElapsedMilliseconds));

            SELiveTopNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
            SELiveTopNode.Enabled = true;
            if (fullTreeRebuildNecessary)
                SELiveTopNode.Expanded = true;
        }

        /// <summary>
        /// Determines the SELive to do visibility state, based on the passed client state
        /// </summary>
        /// <param name="clientState">The client state holding the client settings</param>
        /// <returns>True when the to do folder is to be shown, false otherwise</returns>
        protected bool IsSELiveToDoFolderVisible(ClientStateChangedEventArgs clientState)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            bool isVisible = false;
            // Only when a scribe client, show the to do folder 
            // (Scribe clients are responsible for dictation distribution)
            try
            {
                if (ApplicationInfo.I.Role == Role.Transcriptionist &&
                    ApplicationInfo.I.Level == ApplicationLevel.Workstation)
                {
                    isVisible = clientState.ClientSettings.FOLDERS.IsSELiveToDoVisible();
                }
            }
            catch { }
            return isVisible;
        }

        /// <summary>
        /// Determines if the full existing tree needs to be rebuilt, based on the previous client state
        /// </summary>
		/// <returns>Returns true when full tree delete and rebuild is necessary, false otherwise</returns>
        protected virtual bool IsFullTreeRebuildNecessaryByNewState(ClientStateChangedEventArgs previousClientState, ClientStateChangedEventArgs newClientState)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            AggregatedClientState previousState = previousClientState.ClientState;
            switch (previousState)
            {
                case AggregatedClientState.Undefined:
                    return true;
                case AggregatedClientState.UnConfigured:
                    return true;
                case AggregatedClientState.InOnlineMode:
                    return false;
                case AggregatedClientState.InOfflineMode:
                    return false;
                case AggregatedClientState.InDisabledMode:
                    return true;

            }

            return true;            
        }

        private SELiveClientSettingsCompareResult CompareSettingChanges(DSAPPSETTINGS previousSELiveAppSettings, DSAPPSETTINGS newSELiveAppSettings)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            Stopwatch clock = Stopwatch.StartNew();
            SELiveClientSettingsChangeComparer comparer = ObjectFactory.GetInstance<SELiveClientSettingsChangeComparer>();
            comparer.Initialize(previousSELiveAppSettings, newSELiveAppSettings);
            var result = comparer.Compare();
            clock.Stop();
            Trace.Log(string.Format("{0}.CompareSettingChanges took {1} ms", GetType().Name, clock.ElapsedMilliseconds));
            return result;
        }

        /// <summary>
        /// Builds the SELive treenode tree, with full nodes (two nodes per treenode: one for online mode and another for offline mode)      
        /// </summary>
        private void BuildFullNodeTree(ClientStateChangedEventArgs clientState)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            var treeBuilder = TreeBuilderFactory.CreateTreeBuilder(clientState.ClientSettings, this._folderTreeNodeOperationPerformer);
            var dictionary = treeBuilder.BuildFullNodeTree();
            if (dictionary != null && dictionary.Count > 0)
            {
                // first, add treenodes to their parents
                foreach (KeyValuePair<SELiveFolderItem, IOnlineOfflineTreenode> node in dictionary)
                {
                    if (node.Value != null)
                    {
                        SELiveTopNode.Nodes.Add((UltraTreeNode)node.Value);
                    }
                }

                // then add them to the DictationManagement
                foreach (KeyValuePair<SELiveFolderItem, IOnlineOfflineTreenode> node in dictionary)
                {
                    if (node.Value != null)
                    {
                        _folderTreeNodeOperationPerformer.AddFolderTreeNodeToDictationManagement(node.Value, node.Key); 
                    }
                }
            }
        }

        /// <summary>
        /// Converts the webdrive top node to a unconfigured state (attaches online/offline behavior if missing, removes sub nodes and changes display info)
        /// </summary>
        private void MakeWebDriveRootNodeUnconfigured()
        {
            Trace.LogEnter(this.GetType().Name, "MakeWebDriveRootNodeDefault");

            // add the OnlineOfflineTreenodeBehavior (if not already), which can be used for display online/offline state.
            if (this.SELiveTopNode.OnlineOfflineBehavior == null)
                this.SELiveTopNode.AttachOnlineOfflineBehavior(new OnlineOfflineTreenodeBehavior(this.SELiveTopNode));
            // remove sub nodes 
            ClearSubNodes(this.SELiveTopNode.Nodes);
            // change the top node state images
            ObjectFactory.GetInstance<TreeOnlineStateChanger>().Run(this.SELiveTopNode, new TreeDisplayMode(true, false));
            // set top node settings
            this.SELiveTopNode.Text = SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_Top_NotConfigured;
            this.SELiveTopNode.Expanded = false;
            this.SELiveTopNode.Override.HotTracking = DefaultableBoolean.False;
            this.SELiveTopNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
            this.SELiveTopNode.Enabled = false;
        }

        /// <summary>
        /// Converts the webdrive top node to a disabled state (removes sub nodes, adds a dummy node and changes display info)
        /// </summary>
        private void MakeWebDriveRootNodeDisabled()
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            // remove sub nodes 
            ClearSubNodes(this.SELiveTopNode.Nodes);
            // change the top node state images
            ObjectFactory.GetInstance<TreeOnlineStateChanger>().Run(this.SELiveTopNode, new TreeDisplayMode(true, false));
            AddDummyDisabledNode(this.SELiveTopNode);

            // set top node settings
            this.SELiveTopNode.Text = SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_Top_NotEnabled;
            this.SELiveTopNode.Expanded = false;
            this.SELiveTopNode.Override.HotTracking = DefaultableBoolean.False;
            this.SELiveTopNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
            this.SELiveTopNode.Enabled = true;
        }

        /// <summary>
        /// Adds a dummy node to the unconfigured webdrive node (top node)
        /// </summary>
        /// <param name="seLiveTopNode">The top node of the file browser tree</param>
        private void AddDummyUnconfiguredNode(SELiveFoldersTopNode seLiveTopNode)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            SELiveUnconfiguredDummyNode dummyNode = new SELiveUnconfiguredDummyNode();
            seLiveTopNode.Nodes.Add(dummyNode);
        }


        /// <summary>
        /// Adds a dummy node to the disabled webdrive node (top node)
        /// </summary>
        /// <param name="seLiveTopNode">The top node of the file browser tree</param>
        private void AddDummyDisabledNode(SELiveFoldersTopNode seLiveTopNode)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            SELiveDisabledDummyNode dummyNode = new SELiveDisabledDummyNode();
            seLiveTopNode.Nodes.Add(dummyNode);
        }

        /// <summary>
        /// Removes the passed tree nodes and their sub nodes
        /// </summary>
        /// <param name="treeNodesCollection">The collection of tree nodes to clear</param>
        private void ClearSubNodes(TreeNodesCollection treeNodesCollection)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                IsClearingTree = true;
                TreeClearer clearer = new TreeClearer(this._folderTreeNodeOperationPerformer);
                clearer.ClearFullNodeTree(treeNodesCollection);
            }
            finally
            {
                IsClearingTree = false;
            }
        }
        #region Event handling

        public void HandleBeforeTreeNodeCollapse(object sender, CancelableNodeEventArgs e)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            if (e.TreeNode is SELiveFoldersTopNode)
            {
                e.Cancel = !this.IsSELiveTopNodeCollapsable;
            }
        }

        public void HandleBeforeTreeNodeSelect(object sender, BeforeSelectEventArgs e)
        {
            Trace.LogEnter(this.GetType().Name, MethodBase.GetCurrentMethod().Name);

            var selectedTreenodes = e.NewSelections;

            if (selectedTreenodes == null ||
                selectedTreenodes.Count != 1)
                return;

            if (selectedTreenodes[0] is SELiveFoldersTopNode)
            {
                e.Cancel = true;
            }
            else if (selectedTreenodes[0] is SELiveUnconfiguredDummyNode)
            {
                e.Cancel = true;
                this._folderTreeNodeOperationPerformer.StartWebDrive();
            }
            else if (selectedTreenodes[0] is SELiveDisabledDummyNode)
            {
                e.Cancel = true;
                this._folderTreeNodeOperationPerformer.EnableWebDrive();
            }
        }

        public bool IsSELiveTopNodeCollapsable
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
