/*
 * A folder tree that accepts files dragged onto its folder nodes, passes accepted drops on to
 * subscribers, and exposes its folder nodes either at the top level or under a local-folders top
 * node. Initialize must run first: it sets empty filter arrays and attaches the drag handlers.
 * DragEnter records the directory shared by all dragged files. DragOver uses that directory to
 * refuse drops back into it, and underlines the hovered folder through m_previousNode. DragDrop
 * filters the files with IsDraggedFileValid and raises ValidFilesDragDropped asynchronously. Which
 * collection counts as the folder level depends on IsDPMTree and
 * FolderTreeController.IsSELiveSupported.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

using Infragistics.Win.UltraWinTree;
using System.Collections.Specialized;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    
    public class DictationFoldersTree : WorklistTree
    {
        /// <summary>
        /// Raised through BeginInvoke in OnValidFileDragDropped, so handlers run asynchronously on
        /// a thread-pool thread, not inside the drop handler.
        /// </summary>
        internal event ValidFilesDragDroppedHandler ValidFilesDragDropped;

        /// <summary>
        /// The folder node currently underlined as drop target. ResetPreviousNode removes the
        /// underline but keeps the reference, so this may point to a node that is no longer
        /// underlined.
        /// </summary>
        private FolderNodeBase m_previousNode;

        /// <summary>
        /// When true, Nodes returns the top-level collection directly, and
        /// addRootNodeForLocalFolder shows a message box before it adds anything.
        /// </summary>
        public bool IsDPMTree { get; set; }

        /// <summary>
        /// Returns without waiting for the handlers. DragDrop passes true for deleteSourceFiles
        /// when the drop effect was Move.
        /// </summary>
        internal void OnValidFileDragDropped(FolderNodeBase folder, string[] draggedFileName, bool deleteSourceFiles, bool bFromOutside)
        {
            Trace.LogEnter("DictationFoldersTree", "OnValidFileDragDropped", "{0}, {1}", deleteSourceFiles, bFromOutside);
            if (ValidFilesDragDropped != null)
            {
                ValidFilesDragDropped.BeginInvoke(this, folder, draggedFileName, deleteSourceFiles, bFromOutside, null, null);
            }
        }

        /// <summary>
        /// Both filter arrays start empty, so until they are set no file passes IsDraggedFileValid
        /// and no folder type is refused by IsDestFolderValid.
        /// </summary>
        internal override void Initialize()
        {
            base.Initialize();

            //Create array to guarantee no NULL object is called in IsDraggedFileValid
            m_allowedDraggableExtensions = new string[0];
            m_disabledFolderTypes = new System.Type[0];

            // WinForms raises the drag events below only when AllowDrop is true.
            AllowDrop = true;

            // The handlers are added on every call, so a second call would make each drag event
            // run its handler twice.
            DragDrop += new System.Windows.Forms.DragEventHandler(this.DictationFoldersTree_DragDrop);
            DragOver += new System.Windows.Forms.DragEventHandler(this.DictationFoldersTree_DragOver);
            DragEnter += new System.Windows.Forms.DragEventHandler(this.DictationFoldersTree_DragEnter);
            DragLeave += new System.EventHandler(this.DictationFoldersTree_DragLeave);
        }

        private string[] m_allowedDraggableExtensions;
        /// <summary>
        /// A null value is stored as an empty array, so the loop in IsDraggedFileValid never meets
        /// null. Entries are compared with a lowercased extension that includes the dot, so only
        /// entries such as ".wav" can match.
        /// </summary>
        internal string[] AllowedDraggableExtensions
        {
            get
            {
                return m_allowedDraggableExtensions;
            }
            set
            {
                if (value == null)
                {
                    m_allowedDraggableExtensions = new string[0];
                }
                else
                {
                    m_allowedDraggableExtensions = value;
                }
            }
        }
        
        //Type comparison shall be done based on its real type or one of its interfaces
        private Type[] m_disabledFolderTypes;
        /// <summary>
        /// A null value becomes an empty array, which refuses no folder type.
        /// </summary>
        internal System.Type[] DisabledDropFolderTypes
        {
            get
            {
                return m_disabledFolderTypes;
            }
            set
            {
                if (value == null)
                {
                    m_disabledFolderTypes = new System.Type[0];
                }
                else
                {
                    m_disabledFolderTypes = value;
                }
            }
        }

        private bool IsDestFolderValid(FolderNodeBase destFolder)
        {
            Trace.LogEnter("DictationFoldersTree", "IsDestFolderValid");
            foreach (Type iterType in m_disabledFolderTypes)
            {
                // Interfaces are matched by simple name only, so a same-named interface from
                // another namespace also matches. A subclass of a listed class does not match,
                // because the class check is exact type equality.
                if(destFolder.GetType().Equals(iterType) || destFolder.GetType().GetInterface(iterType.Name) != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Three checks run in order. A WebDrive path is refused unless the client is online. The
        /// file must exist. Its lowercased extension must then equal one of the allowed entries.
        /// For example, "C:\x\Note.WAV" gives ".wav" and passes if the file exists and ".wav" is
        /// listed.
        /// </summary>
        internal bool IsDraggedFileValid(string draggedFileName)
        {
            Trace.LogEnter("DictationFoldersTree", "IsDraggedFileValid", "{0}", draggedFileName);
            if (ObjectFactory.GetInstance<SpExec.WebDrive.Client.WebDriveUtility>().IsWebDrivePath(draggedFileName) &&
                ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientState.ClientStateController>().ClientState != SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOnlineMode)
            {
                // accepting files from WebDrive if not activated may lead to sync/transcription rule matching 
                // failures due to missing TYPIST_ID key in se01 footer expanded data. 
                return false;
            }
            string extension = Path.GetExtension(draggedFileName).ToLower();
            if (DirectoryHelper.CommonFastFileExists(draggedFileName))
            {
                //check if draggedFile extension
                foreach (string validExtension in m_allowedDraggableExtensions)
                {
                    if (extension == validExtension)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        void DictationFoldersTree_DragLeave(object sender, EventArgs e)
        {
            Trace.LogEnter("DictationFoldersTree", "WorklistTree_DragLeave");
            ResetPreviousNode();
        }

        private string m_disabledFolderPath = null;
        /// <summary>
        /// Example: "C:\A\1.wav" and "c:\a\2.wav" share a directory under the case-insensitive
        /// compare, so m_disabledFolderPath becomes "C:\A". A third file in "C:\B" leaves it null.
        /// </summary>
        void DictationFoldersTree_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Trace.LogEnter("DictationFoldersTree", "WorklistTree_DragEnter");
            string[] droppedFileNames = DragDropController.getDroppedFileNames(e.Data as DataObject);
            // Cleared here so that a directory left over from an earlier drag never blocks the
            // current one.
            m_disabledFolderPath = null;

            string lastFolder = null;
            bool allDraggedFilesInSameFolder = true;
            // If no file names can be read, lastFolder stays null and no directory is blocked.
            if (droppedFileNames != null)
            {
                foreach (string draggedFile in droppedFileNames)
                {
                    string folder = Path.GetDirectoryName(draggedFile);
                    if (lastFolder == null)
                    {
                        lastFolder = folder;
                    }
                    else if (!String.Equals(lastFolder, folder, StringComparison.OrdinalIgnoreCase))
                    {
                        allDraggedFilesInSameFolder = false;
                        break;
                    }
                }
            }

            if (allDraggedFilesInSameFolder)
            {
                m_disabledFolderPath = lastFolder;
            }
        }

        /// <summary>
        /// Runs repeatedly while the pointer moves. Only an existing physical folder that is not
        /// disabled by type and is not the source directory gets a non-None effect and the
        /// underline.
        /// </summary>
        void DictationFoldersTree_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Trace.LogEnter("DictationFoldersTree", "WorklistTree_DragOver");
            Point point = this.PointToClient(new Point(e.X, e.Y));

            FolderNodeBase destFolder = this.GetNodeFromPoint(point) as FolderNodeBase;

            if (destFolder == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (!IsDestFolderValid(destFolder))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            PhysFolderNode physicalFolder = destFolder as PhysFolderNode;
            // Folder nodes that are not PhysFolderNode, or whose directory cannot be confirmed
            // within the timeout, always get None.
            if (physicalFolder != null && DirectoryHelper.directoryExistsWithTimeout(physicalFolder.FolderPath))
            {
                if (this.m_disabledFolderPath != null)
                {
                    DirectoryInfo inf1 = new DirectoryInfo(this.m_disabledFolderPath);
                    DirectoryInfo inf2 = new DirectoryInfo(physicalFolder.FolderPath);

                    // Both paths are made full, given a trailing backslash and lowercased, so
                    // "C:\A" and "c:\a\" count as the same directory.
                    if (GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(inf1.FullName).ToLower() == GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(inf2.FullName).ToLower())
                    {
                        e.Effect = DragDropEffects.None;
                        ResetPreviousNode();
                        return;

                    }
                }

                // The earlier highlight is cleared first, so at most one node is underlined by
                // this handler.
                ResetPreviousNode();

                m_previousNode = destFolder;

                m_previousNode.Override.NodeAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;

                // Only Alt on its own gives Copy. Alt together with another modifier, for example
                // Alt+Shift, gives Move.
                e.Effect = (ModifierKeys == Keys.Alt) ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
                ResetPreviousNode();
            }
        }

        /// <summary>
        /// Recomputes the target under the pointer and removes the highlight. Files that fail
        /// IsDraggedFileValid are dropped silently, and if none pass, no event is raised.
        /// </summary>
        void DictationFoldersTree_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Trace.LogEnter("DictationFoldersTree", "WorklistTree_DragDrop");
            Point point = this.PointToClient(new Point(e.X, e.Y));

            FolderNodeBase destFolder = this.GetNodeFromPoint(point) as FolderNodeBase;
            ResetPreviousNode();
           

            if (destFolder != null)
            {
                DataObject draggedFiles = e.Data as DataObject;
                string[] droppedFileNames = DragDropController.getDroppedFileNames(draggedFiles);
                if (droppedFileNames != null)
                {
                    List<string> validDraggedFiles = new List<string>();
                    foreach (string draggedFileName in droppedFileNames)
                    {
                        if (IsDraggedFileValid(draggedFileName))
                        {
                            validDraggedFiles.Add(draggedFileName);
                        }
                    }

                    if (validDraggedFiles.Count > 0)
                    {
                        string[] finalDraggedFiles = validDraggedFiles.ToArray();
                        bool bMoveFile = false;
                        // A Move effect is passed on as deleteSourceFiles, so the event receivers
                        // see the move as "copy, then delete source".
                        if (e.Effect == DragDropEffects.Move)
                        {
                            bMoveFile = true;
                        }
                        // Files count as coming from outside unless CopyPasteController recognises
                        // the data object as produced by this application.
                        bool bFromOutside = !CopyPasteController.ClipboardDataComesFromSE(draggedFiles);
                        OnValidFileDragDropped(destFolder, finalDraggedFiles, bMoveFile, bFromOutside);
                    }


                }
            }
        }

        private void ResetPreviousNode()
        {
            Trace.LogEnter("DictationFoldersTree", "ResetPreviousNode");
            if (m_previousNode != null)
            {
                m_previousNode.Override.NodeAppearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.False;
            }
        }

        /// <summary>
        /// Try to add a node to the folderstree.
        /// </summary>
        /// <param name="newNode">A folderNode (either PhysFolderNode or SpecFolderNode)</param>
        /// <returns>False when node is already instantiated; True - otherwise</returns>
        internal bool addRootNodeForLocalFolder(FolderNodeBase newNode, Nullable<bool> doesFolderExist)
        {
            // Returns false on any exception from Add or refreshInfo. If refreshInfo throws, the
            // node stays in the collection even though false is returned.
            Trace.LogEnter("DictationFoldersTree", "addRootNode");

            if (IsDPMTree)
                // Support PSGS-1170 from v11.0 SEDict386; it may be missed
                // in the v12.0 as a result of an incorrect merge operation
                MessageBox.Show("Incorrect method call in DictationFoldersTree!!!");

            // With SELive support, local folders go under the "KEY_LocalFoldersTopNode" node.
            // Otherwise they go at the top level.
            TreeNodesCollection parentNodesCollection = getRootLevelNodesCollectionForLocalFolders();
            try
            {
                parentNodesCollection.Add(newNode);
                newNode.refreshInfo(doesFolderExist);
                return true;
            }
            catch { }

            return false;
        }

        private TreeNodesCollection getRootLevelNodesCollectionForLocalFolders()
        {
            if (FolderTreeController.IsSELiveSupported)
            {
                return RootLevelNodes["KEY_LocalFoldersTopNode"].Nodes;
            }
            else
            {
                return RootLevelNodes;
            }
        }

        #region members

        /// <summary>
        /// Returns the WorklistFolderTree nodes instead of using RootLevelNodes.
        /// </summary>
        public override TreeNodesCollection Nodes
        {
            // Returns null when SELive is supported, this is not a DPM tree and the local-folders
            // top node has not been created yet.
            get
            {
                if (IsDPMTree || !FolderTreeController.IsSELiveSupported)
                {
                    return RootLevelNodes;
                }
                else
                {
                    if (RootLevelNodes.Exists("KEY_LocalFoldersTopNode"))
                    {
                        return base.Nodes["KEY_LocalFoldersTopNode"].Nodes;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The true top-level nodes of the tree, bypassing the Nodes override.
        /// </summary>
        public virtual TreeNodesCollection RootLevelNodes
        {
            get
            {
                return base.Nodes;
            }
        }

        /// <summary>
        /// Collects keys from Nodes, which is the local-folders level when that top node applies.
        /// Nodes is evaluated again on each loop pass.
        /// </summary>
        public StringCollection DictationFolderNodeKeys
        {
            get
            {
                StringCollection list = new StringCollection();
                for (int i = 0; i < Nodes.Count; i++)
                {
                    list.Add(Nodes[i].Key);
                }
                return list;
            }
        }

        /// <summary>The keys of the nodes at the root level of the tree.</summary>
        public StringCollection RootNodeKeys
        {
            get
            {
                StringCollection list = new StringCollection();
                for (int i = 0; i < RootLevelNodes.Count; i++)
                {
                    list.Add(RootLevelNodes[i].Key);
                }
                return list;
            }
        }

        /// <summary>
        /// When the local-folders top node exists, the passed nodeCollection is ignored. Local
        /// results come first, then SELive results. For example, two local matches and one SELive
        /// match give three nodes in that order.
        /// </summary>
        internal override FolderNodeBase[] GetRootNodesByFolderType(TreeNodesCollection nodeCollection, FolderType folderType, bool bVisibleOnly)
        {
            FolderNodeBase[] dictationFoldersTop = null;
            TreeNodesCollection nodeCollectionToScan = nodeCollection;
            if (RootLevelNodes.Exists("KEY_LocalFoldersTopNode"))
            {
                nodeCollectionToScan = RootLevelNodes["KEY_LocalFoldersTopNode"].Nodes;
            }
            FolderNodeBase[] localFoldersTop = base.GetRootNodesByFolderType(nodeCollectionToScan, folderType, bVisibleOnly);
            if (RootLevelNodes.Exists("KEY_SELiveFoldersTopNode"))
            {
                dictationFoldersTop = base.GetRootNodesByFolderType(RootLevelNodes["KEY_SELiveFoldersTopNode"].Nodes, folderType, bVisibleOnly);
            }
            List<FolderNodeBase> combinedFoldersTop = new List<FolderNodeBase>(localFoldersTop);
            if (dictationFoldersTop != null)
            {
                combinedFoldersTop.AddRange(dictationFoldersTop);
            }
            return combinedFoldersTop.ToArray();
        }

        /// <summary>
        /// Scans only the direct children of the SELive top node, not deeper levels, and returns an
        /// empty array when that node is absent.
        /// </summary>
        internal FolderNodeBase[] GetSpeechDriveNodesByFolderType(FolderType folderType)
        {
            List<FolderNodeBase> result = new List<FolderNodeBase>();
            if (RootLevelNodes.Exists("KEY_SELiveFoldersTopNode"))
            {
                TreeNodesCollection dictationFoldersTop = RootLevelNodes["KEY_SELiveFoldersTopNode"].Nodes;
                for (int i = 0; i < dictationFoldersTop.Count; i++)
                {
                    FolderNodeBase node = dictationFoldersTop[i] as FolderNodeBase;
                    if (node != null && node.FolderType == folderType)
                    {
                        result.Add(node);
                    }
                }
            }
            return result.ToArray();
        }
        #endregion
    }
}
