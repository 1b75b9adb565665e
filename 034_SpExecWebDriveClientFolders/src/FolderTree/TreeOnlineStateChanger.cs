/*
 * Pushes a TreeDisplayMode onto the folder tree. A recursive walk sets both flags on every node
 * below the top node, parents before children. Run then updates the top node on its own: its
 * online flag, its caption built from the subscription name setting, and its expansion indicator
 * and hot tracking overrides. The duration of Run is traced.
 */
using System;
using System.Diagnostics;
using Infragistics.Win.UltraWinTree;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    internal class TreeOnlineStateChanger
    {
        /// <summary>
        /// Every node reached must implement IOnlineOfflineTreenode. The first node that does not
        /// throws InvalidCastException, and nodes visited before it keep their new state.
        /// </summary>
        internal void ChangeNodesCollectionOnlineState(TreeNodesCollection treeNodesCollection, TreeDisplayMode treeDisplayMode)
        {
            Trace.LogEnter("TreeOnlineStateChanger", "ChangeNodesCollectionOnlineState");
            foreach (UltraTreeNode node in treeNodesCollection)
            {
                var onlineNode = node as IOnlineOfflineTreenode;
                if (onlineNode == null)
                {
                    throw new InvalidCastException("Node with key:" + node.Key + "is not " + typeof(IOnlineOfflineTreenode).Name);
                }
                ChangeNodeOnlineState(onlineNode, treeDisplayMode);

                // Child collections are walked only after the parent's state is set, so the change
                // goes top-down through each branch.
                var childNodes = node.Nodes;
                if ((childNodes != null) && (childNodes.Count > 0))
                {
                    ChangeNodesCollectionOnlineState(childNodes, treeDisplayMode);
                }
            }
        }

        internal void ChangeNodeOnlineState(IOnlineOfflineTreenode node, TreeDisplayMode treeDisplayMode)
        {
            Trace.LogEnter("TreeOnlineStateChanger", "ChangeNodeOnlineState");
            node.OnlineOfflineBehavior.IsTodoVisible = treeDisplayMode.IsTodoVisible;
            node.OnlineOfflineBehavior.IsOnline = treeDisplayMode.IsOnline;
        }

        internal void Run(SELiveFoldersTopNode seLiveTopNode, TreeDisplayMode treeDisplayMode)
        {
            Trace.LogEnter("TreeOnlineStateChanger", "Run");
            var stopWatch = Stopwatch.StartNew();
            // The top node gets only IsOnline. Its IsTodoVisible is not changed here.
            ChangeNodesCollectionOnlineState(seLiveTopNode.Nodes, treeDisplayMode);
            seLiveTopNode.OnlineOfflineBehavior.IsOnline = treeDisplayMode.IsOnline;
            var settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
            // Stays empty when no settings are loaded, which selects the default online caption
            // below.
            var subscriptionName = "";
            if (settingsController.Settings != null)
            {
                subscriptionName = settingsController.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionName");
            }
            // Offline always shows the offline text. Online with an empty name shows the default
            // text. Otherwise the subscription name is formatted into the online text, so a name
            // "Team A" goes in as format argument 0.
            seLiveTopNode.Text = treeDisplayMode.IsOnline
                                     ? string.IsNullOrEmpty(subscriptionName) ? Properties.Resources.WebDriveTreeNode_Top_Default : string.Format(Properties.Resources.WebDriveTreeNode_Top_Online, subscriptionName)
                                     : Properties.Resources.WebDriveTreeNode_Top_Offline;
            // CheckOnExpand decides whether to show the expand arrow when the node is expanded,
            // instead of always showing it.
            seLiveTopNode.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
            seLiveTopNode.Override.HotTracking = Infragistics.Win.DefaultableBoolean.True;
            stopWatch.Stop();
            Trace.Log(
                string.Format("TreeOnlineStateChanger.Run for isOnline:{0} took {1} ms", treeDisplayMode.IsOnline, stopWatch.ElapsedMilliseconds));
        }
    }
}
