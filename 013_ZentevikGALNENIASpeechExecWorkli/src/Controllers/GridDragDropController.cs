/*
 * Lets users drag dictation files out of a FileListGrid and drop files into it. The singleton
 * instance hooks the grid's events in attachControl and unhooks them in detachGrid. Dropped files
 * are filtered and then copied or moved into the physical folder selected in the folder tree. A
 * left press on a row, followed by movement past the system drag rectangle, starts a drag of the
 * selected dictations' files. The denied source and target folder type arrays stop drags out of,
 * or drops into, folders whose tree node type matches, and m_lastClickPoint carries the press
 * point from MouseDown to MouseMove.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientState;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    class GridDragDropController : DragDropController
    {
        /// <summary>
        /// Created once by the static constructor and exposed through I.
        /// </summary>
        private static GridDragDropController m_instance;
        private FileListGrid m_grid;
        /// <summary>
        /// Set only by a left press over a grid row. Cleared on every press and again when a drag
        /// starts, so one press starts at most one drag.
        /// </summary>
        private GridHitInfo m_lastClickPoint;

        static GridDragDropController()
        {
            m_instance = new GridDragDropController();
        }

        internal GridDragDropController()
        {
            Trace.LogEnter("GridDragDropController", "GridDragDropController");
            // Empty arrays let the Contains checks run and match nothing until
            // AttachDisabledDragDropFolderTypes fills them.
            DeniedSourceFolderTypes = new Type[0];
            DeniedTargetFolderTypes = new Type[0];
        }

        /// <summary>
        /// Must run before any of the handlers below can fire, because they all use m_grid;
        /// detachGrid undoes the subscriptions.
        /// </summary>
        internal void attachControl(FileListGrid grid)
        {
            Trace.LogEnter("GridDragDropController", "attachControl");

            m_grid = grid;

            // Drops are limited to media file extensions.
            m_grid.AllowedDraggableExtensions = ExtensionConstants.MediaExtensions;
            m_grid.ValidFilesDragDropped += m_grid_ValidFilesDragDropped;
            m_grid.DragOver += m_grid_DragOver;

            grid.MouseDown += grid_MouseDown;
            grid.MouseMove += grid_MouseMove;
        }
        
        internal void detachGrid()
        {
            Trace.LogEnter("GridDragDropController", "detachGrid");
            // Each unsubscribe has its own try, so one failure does not skip the rest, and m_grid
            // is cleared in every case.
            try
            {
                m_grid.ValidFilesDragDropped -= m_grid_ValidFilesDragDropped;
            }
            catch { }
            try
            {
                m_grid.DragOver -= m_grid_DragOver;
            }
            catch { }
            try
            {
                m_grid.MouseDown -= grid_MouseDown;
            }
            catch { }
            try
            {
                m_grid.MouseMove -= grid_MouseMove;
            }
            catch { }
            m_grid = null;
        }

        internal void AttachDisabledDragDropFolderTypes()
        {
            DeniedSourceFolderTypes = GetDisabledDragFolderTypes();
            DeniedTargetFolderTypes = GetDisabledDropFolderTypes();
        }

        private void m_grid_ValidFilesDragDropped(string[] fileNames, bool bDeleteSourceFiles, bool bFromOutside)
        {
            Trace.LogEnter("GridDragDropController", "m_grid_ValidFilesDragDropped", "{0}, {1}", bDeleteSourceFiles, bFromOutside);

            // Off the UI thread, the handler calls itself again through the grid's Invoke with the
            // same arguments and returns, so the copy logic below only runs on the UI thread.
            if (WorklistMainClass.I.MainForm.InvokeRequired)
            {
                m_grid.Invoke(new ValidFileSetDragDroppedHandler(m_grid_ValidFilesDragDropped), fileNames,
                              bDeleteSourceFiles, bFromOutside);
                return;
            }

            // Only a physical folder node whose directory exists can receive files; otherwise the
            // drop is ignored with no message.
            PhysFolderNode currNode = FolderTreeController.SelectedFolderNode as PhysFolderNode;

            if (currNode != null && Directory.Exists(currNode.FolderPath))
            {
                //exclude the files dragged and dropped to the same folder only
                ArrayList arrTemp = new ArrayList();
                foreach (string stFileName in fileNames)
                {
                    // Directories are compared after adding a trailing backslash and lowercasing,
                    // so "C:\Dict" and "c:\dict\" match, and a file dropped onto its own folder is
                    // skipped.
                    DirectoryInfo diSource = new DirectoryInfo(DirectoryHelper.getDirectory(stFileName));
                    DirectoryInfo diTarget = new DirectoryInfo(currNode.FolderPath);

                    if (DirectoryHelper.addMissingBackslash(diSource.FullName).ToLower() !=
                        DirectoryHelper.addMissingBackslash(diTarget.FullName).ToLower())
                    {
                        arrTemp.Add(stFileName);
                    }
                }

                // Special instruction files and unneeded XML files are filtered out. When moving,
                // only dictations the current user may delete are kept, since a move deletes the
                // sources.
                fileNames = excludeSpecialInstructionFiles((string[])arrTemp.ToArray(typeof(string)));
                fileNames = CopyPasteController.ExcludeUnnecessaryXMLFiles(fileNames);
                if (bDeleteSourceFiles)
                {
                    fileNames = DictContWrapper.getDeletableDictForCurrentUser(fileNames);
                }

                // If filtering leaves no files, the drop does nothing.
                if (fileNames.Length > 0)
                {
                    // Files from outside the application go through CopyDictationsFromOutside;
                    // internal drags use copyDictations with a moving or copying progress title.
                    if (bFromOutside)
                    {
                        DictCopyHelper.CopyDictationsFromOutside(currNode.FolderPath, fileNames, bDeleteSourceFiles);
                    }
                    else
                    {
                        //copies the dictation(s) to the target folder (shared or not)
                        var progressTitle = bDeleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING;
                        DictCopyHelper.copyDictations(currNode.FolderPath, fileNames, bDeleteSourceFiles, true, progressTitle);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the folder selected in the tree, not the node under the cursor. It only forces
        /// None for a denied node type and otherwise leaves Effect unchanged.
        /// </summary>
        private void m_grid_DragOver(object sender, DragEventArgs e)
        {
            Trace.LogEnter("GridDragDropController", "m_grid_DragOver");

            FolderNodeBase tn = FolderTreeController.SelectedFolderNode;

            var DeniedTargetFolderTypes = this.DeniedTargetFolderTypes;
            if (DeniedTargetFolderTypes != null && tn != null &&
                DeniedTargetFolderTypes.Contains(tn.GetType(), new DeniedFolderTypeComparer()))
            {
                e.Effect = DragDropEffects.None;
            }
        }


        private void grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (
                e.Button == MouseButtons.Left &&
                m_lastClickPoint != null
                )
            {
                // If the mouse has moved far enough...
                Size dragSize = SystemInformation.DragSize;

                // Builds a DragSize rectangle centred on the press point. With a 4x4 drag size and
                // a press at (100,50), the rectangle starts at (98,48); a move to (102,50) is
                // outside because Contains excludes the right edge, so the drag starts.
                Rectangle rectDrag = new Rectangle(
                                        new Point(
                                            m_lastClickPoint.HitPoint.X - dragSize.Width / 2,
                                            m_lastClickPoint.HitPoint.Y - dragSize.Height / 2
                                            ),
                                        dragSize);

                if (!rectDrag.Contains(new Point(e.X, e.Y)))
                {
                    Trace.LogDebug("GridDragDropController.grid_MouseMove (start drag)");

                    // Cleared before the drag so that moves during or after it cannot start
                    // another one.
                    m_lastClickPoint = null;
                    StartDraggingDictations();
                }
            }
        }


        private void StartDraggingDictations()
        {
            // A drag needs a FileListController as the active grid controller; otherwise a message
            // box is shown and nothing is dragged.
            FileListController gc = MainGridController.ActiveController as FileListController;

            if (gc == null)
            {
                MessageBox.Show("GridDragDropController - grid_MouseMove problem");
                return;
            }

            // Dragging out of a denied source folder type is silently refused.
            if (DeniedSourceFolderTypes != null &&
                FolderTreeController.SelectedFolderNode != null &&
                DeniedSourceFolderTypes.Contains(FolderTreeController.SelectedFolderNode.GetType(), new DeniedFolderTypeComparer()))
            {
                return;
            }

            // Only dictations deletable by the current user are dragged, because the drag offers
            // Move as well as Copy.
            string[] stDictsToDrag = DictContWrapper.getDeletableDictForCurrentUser(gc.SelectedDictationFileSpecs);
            ArrayList arrFiles = new ArrayList();

            foreach (string stDictation in stDictsToDrag)
            {
                string[] stFileFilter = null;
                // Fills stFileFilter with the file names that belong to the dictation. Each name
                // is then joined with the dictation's own directory.
                DictContWrapper.DictFileMan.GetDictationFiles(ref stFileFilter, stDictation);
                foreach (string stFileName in stFileFilter)
                {
                    // XML files are included only when the drag-with-metadata setting is on; the
                    // extension check ignores case.
                    if (UserSettController.QuickAccess.WL_DragDropDictOutsideWithMetadata || Path.GetExtension(stFileName).ToLower() != ".xml")
                        arrFiles.Add(Path.Combine(Path.GetDirectoryName(stDictation), stFileName));
                }
            }

            // Start the drag-and-drop operation with a cursor change.
            if (arrFiles.Count > 0)
            {
                //restricted drag drop if it is webdrive and client is not allowing DragDrop
                string[] files = (string[])arrFiles.ToArray(typeof(string));
                // Only the first file's path is checked: a WebDrive path while the client is not
                // in online mode cancels the drag.
                if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(files[0]) &&
                    ObjectFactory.GetInstance<ClientStateController>().ClientState != AggregatedClientState.InOnlineMode)
                    return;

                System.Windows.Forms.DataObject dataObj = new System.Windows.Forms.DataObject();
                // The FileDrop list serves external drop targets. The second format, whose name
                // and value are the same string, lets a drop target test where the data came from.
                dataObj.SetData(System.Windows.Forms.DataFormats.FileDrop, files);
                dataObj.SetData("SpeechExec ClipboardFormat", "SpeechExec ClipboardFormat");

                // DoDragDrop does not return until the drop finishes or is cancelled.
                m_grid.DoDragDrop(dataObj, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }


        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("GridDragDropController", "grid_MouseDown");
            FileListController gc = MainGridController.ActiveController as FileListController;

            // Get the row from the point where the mouse button was clicked:
            m_lastClickPoint = null;

            // If the mouse moves outside the drag rectangle, initiate a drag-and-drop operation:
            if (e.Button == MouseButtons.Left && gc != null && gc.Grid.GetRowFromPoint(e) != null)
            {
                m_lastClickPoint = new GridHitInfo(new System.Drawing.Point(e.X, e.Y));
            }
        }

        public static GridDragDropController I
        {
            get { return m_instance; }
        }

        public Type[] DeniedSourceFolderTypes { get; set ;}
        public Type[] DeniedTargetFolderTypes { get; set ;}
    }

    /// <summary>
    /// Holds the press point that grid_MouseMove measures drag distance from; the point is
    /// read-only after construction.
    /// </summary>
    class GridHitInfo
    {
        /// <summary>
        /// The clicked point.
        /// </summary>
        private System.Drawing.Point m_hitPoint;

        internal GridHitInfo(System.Drawing.Point point)
        {
            Trace.LogEnter("GridHitInfo", "GridHitInfo");
            m_hitPoint = point;
        }

        internal System.Drawing.Point HitPoint
        {
            get { return m_hitPoint; }
        }
    }
}
