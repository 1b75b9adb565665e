using System;
using System.Collections.Generic;
using System.Reflection;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace SpExec.WebDrive.Client.Folders.FolderTree.TreeBuilders
{
    /// <summary>
    /// Builder for all tree root folders on a client application
    /// </summary>
    internal class TreeBuilder
    {
        protected DSAPPSETTINGS _appSettingsDS;
        protected IFolderTreeNodeOperationPerformer _treeNodeOperationPerformer;

        /// <summary>
        /// Constructor of the builder
        /// </summary>
        /// <param name="appSettingsDS">The settings of the appclient</param>
        /// <param name="treeNodeOperationPerformer">The operation performer, used for accessing for some operations on tree nodes</param>
        public TreeBuilder(DSAPPSETTINGS appSettingsDS, IFolderTreeNodeOperationPerformer treeNodeOperationPerformer)
        {
            Trace.LogEnter("TreeBuilder", "TreeBuilder");

            if (appSettingsDS == null)
                throw new ArgumentNullException("appSettingsDS");
            if (treeNodeOperationPerformer == null)
                throw new ArgumentNullException("treeNodeOperationPerformer");

            _appSettingsDS = appSettingsDS;
            _treeNodeOperationPerformer = treeNodeOperationPerformer;
        }

        /// <summary>
        /// Builds the tree with full nodes (2 nodes per treenode: one for online and another for offline)
        /// </summary>
        /// <returns>The treenode tree dictionary</returns>
        internal Dictionary<SELiveFolderItem, IOnlineOfflineTreenode> BuildFullNodeTree()
        {
            Trace.LogEnter("TreeBuilder", MethodBase.GetCurrentMethod().Name);
            Trace.Log("    start TreeBuilder.BuildFullTree");

            var treeNodeDic = new Dictionary<SELiveFolderItem, IOnlineOfflineTreenode>();
            foreach (SELiveFolderItem rootFolderItem in this.CreateValidFolderItemList())
            {
                IOnlineOfflineTreenode folderTreenode = null;
                try
                {
                    folderTreenode = _treeNodeOperationPerformer.CreateFolderTreeNode(rootFolderItem);
                }
                catch(Exception e)
                {
                    Trace.LogError(this.GetType().Name + ".BuildFullNodeTree: error when calling CreateFolderTreeNode", e);
                    throw;
                }

                if (folderTreenode != null)
                {
                    treeNodeDic.Add(rootFolderItem, folderTreenode);
                }
            }
            Trace.Log("    end TreeBuilder.BuildFullTree");

            return treeNodeDic;
        }

        /// <summary>
        /// Creates a list of folderitems which are valid for current live folder settings
        /// </summary>
        /// <returns>The list of valid folder items</returns>
        protected virtual List<SELiveFolderItem> CreateValidFolderItemList()
        {
            Trace.LogEnter("TreeBuilder", MethodBase.GetCurrentMethod().Name);

            var folderItemList = new List<SELiveFolderItem>();

            foreach (var liveFolderRow in _appSettingsDS.LIVEFOLDERS)
            {
                if (this.IsValidFolderForCurrentProduct(liveFolderRow))
                {
                    SELiveFolderItem seLiveRootItem = ObjectFactory.GetInstance<FolderItemFactory>(true).CreateFolderItem(liveFolderRow);
                    if (seLiveRootItem != null)
                        folderItemList.Add(seLiveRootItem);
                }
            }

            foreach (var folderRow in _appSettingsDS.FOLDERS)
            {
                SELiveFolderItem seLiveFolderItem = ObjectFactory.GetInstance<FolderItemFactory>(true).CreateFolderItem(folderRow);
                if (seLiveFolderItem != null)
                    folderItemList.Add(seLiveFolderItem);
            }

            return folderItemList;
        }

        /// <summary>
        /// Checks if the passed folder is a valid folder for current product (registered product type)
        /// </summary>
        /// <param name="liveFolderRow">The folder to check</param>
        /// <returns>A boolean indicating if the folder is a valid folder for running product</returns>
        protected virtual bool IsValidFolderForCurrentProduct(DSAPPSETTINGS.LIVEFOLDERSRow liveFolderRow)
        {
            Trace.LogEnter("TreeBuilder", MethodInfo.GetCurrentMethod().Name);

            return liveFolderRow.IsValidFolderTypeForProduct();
        }
    }
}
