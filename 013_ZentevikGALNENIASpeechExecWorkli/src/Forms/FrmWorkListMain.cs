using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// The Worklist's main window: the toolbar manager and the host of the main toolbar on top, the
    /// dock container with the folder tree, the device tree, the dictation list and the upload queue,
    /// and the status bar. The controllers reach it through FormManager.I.WLMain; calls from other
    /// threads are passed on to the window's thread. The status bar shows the progress of background web-drive work.
    /// </summary>
    internal class FrmWorkListMain : global::SpeechExec.Core.UI.WinForms.Forms.FrmCoreBase, IProgressCallback
    {
        private const int WM_QUERYENDSESSION = 0x0011;

        private readonly UltraToolbarsManager m_toolbarMan;
        private readonly Panel m_mainToolbarHost;
        private readonly WorklistDockContainer m_dock;
        private readonly StatusStrip m_statusBar;
        private readonly ToolStripStatusLabel m_statusLabel;
        private readonly ToolStripStatusLabel m_loadingLabel;
        private readonly ToolStripStatusLabel m_progressLabel = new ToolStripStatusLabel();
        private readonly ToolStripProgressBar m_progress = new ToolStripProgressBar { Visible = false };
        private readonly List<FolderItem> m_loadingFolders = new List<FolderItem>();
        private bool m_showGridLines = true;

        internal FrmWorkListMain()
        {
            Text = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
            Icon = AppSpecificResources.AppIcon;
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;

            m_dock = new WorklistDockContainer { Dock = DockStyle.Fill };
            m_mainToolbarHost = new Panel { Dock = DockStyle.Top, Height = 48 };
            m_statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            m_loadingLabel = new ToolStripStatusLabel();
            m_statusBar = new StatusStrip();
            m_statusBar.Items.AddRange(new ToolStripItem[] { m_statusLabel, m_loadingLabel, m_progressLabel, m_progress });

            Controls.Add(m_dock);
            Controls.Add(m_mainToolbarHost);
            Controls.Add(m_statusBar);

            m_toolbarMan = new UltraToolbarsManager();
            m_toolbarMan.DockWithinContainer = this;
        }

        internal UltraToolbarsManager ToolbarMan
        {
            get { return m_toolbarMan; }
        }

        internal Control MainToolbarHost
        {
            get { return m_mainToolbarHost; }
        }

        internal DictationFoldersTree FolderTree
        {
            get { return m_dock.FolderTree.Tree; }
        }

        internal DictationFoldersTree DeviceFolderTree
        {
            get { return m_dock.DevicesTree.Tree; }
        }

        internal UploadQueuePanel UploadQueuePanel
        {
            get { return m_dock.UploadQueuePanel; }
        }

        /// <summary>Set when Windows asks the session to end; the recorder then neither saves nor restores.</summary>
        internal bool IsSystemShuttingDown { get; private set; }

        internal bool LoggedOffApplication { get; set; }

        internal bool IsBackgroundSynchronizationInterrupted { get; private set; }

        internal bool IsInvokeRequired
        {
            get { return InvokeRequired; }
        }

        internal bool Minimized
        {
            get { return WindowState == FormWindowState.Minimized || !Visible; }
        }

        internal void Initialize()
        {
            Trace.LogEnter("FrmWorkListMain", "Initialize");

            m_dock.InitializeFolderToolbars();
            m_dock.InitializeDockLayout();
            m_dock.InitializeGridCaptionTooltip();
            MainGridController.addGridController(FileListController.Instance);
            FileListController.Instance.attachGrid(m_dock.FileGrid);
            resetStatusBarPanels();
        }

        internal void Deinitialize()
        {
            Trace.LogEnter("FrmWorkListMain", "Deinitialize");

            m_dock.SaveDockLayout();
        }

        /// <summary>The session may end once the window has stored its layout.</summary>
        internal bool canProceedShutdown()
        {
            Trace.LogEnter("FrmWorkListMain", "canProceedShutdown");

            IsSystemShuttingDown = true;
            storeSizeToUserLocalPreferences();
            Deinitialize();
            return true;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION)
                IsSystemShuttingDown = true;
            base.WndProc(ref m);
        }

        internal void InterruptBackgroundSynchronization()
        {
            Trace.LogEnter("FrmWorkListMain", "InterruptBackgroundSynchronization");

            IsBackgroundSynchronizationInterrupted = true;
        }

        internal void ResetDockLayout()
        {
            m_dock.ResetDockLayout();
            m_dock.InitializeDockablePanes();
        }

        internal bool ToggleShowPanel(WorklistPanelType panelType)
        {
            return m_dock.ToggleShowPanel(panelType);
        }

        internal void showHideDpmTree(bool show)
        {
            showHideDpmTree(show, false);
        }

        /// <summary>Shows or hides the device tree; <paramref name="force"/> also applies when the pane already has that state.</summary>
        internal void showHideDpmTree(bool show, bool force)
        {
            Trace.LogEnter("FrmWorkListMain", "showHideDpmTree", "{0}, {1}", show, force);

            if (force || DeviceFolderTree.Visible != show)
                m_dock.ShowPanel(WorklistPanelType.DevicesTree, show);
        }

        internal void toggleShowDpmTree()
        {
            m_dock.ToggleShowPanel(WorklistPanelType.DevicesTree);
        }

        internal void setShowFolderTree(bool show)
        {
            m_dock.ShowPanel(WorklistPanelType.FolderTree, show);
        }

        internal void setShowStatusbar(bool show)
        {
            m_statusBar.Visible = show;
        }

        /// <summary>Shows or hides the status bar; returns whether it is shown now.</summary>
        internal bool toggleShowStatusbar()
        {
            setShowStatusbar(!m_statusBar.Visible);
            return m_statusBar.Visible;
        }

        internal void setShowGridLines(bool show)
        {
            m_showGridLines = show;
            m_dock.FileGrid.CellBorderStyle = show ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
        }

        /// <summary>Shows or hides the grid lines; returns whether they are shown now.</summary>
        internal bool toggleShowGridLines()
        {
            setShowGridLines(!m_showGridLines);
            return m_showGridLines;
        }

        internal void AddLoadingFolder(FolderItem folderItem)
        {
            lock (m_loadingFolders)
                m_loadingFolders.Add(folderItem);
            refreshLoadingLabel();
        }

        internal void RemoveLoadingFolder(FolderItem folderItem)
        {
            lock (m_loadingFolders)
                m_loadingFolders.Remove(folderItem);
            refreshLoadingLabel();
        }

        private void refreshLoadingLabel()
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)refreshLoadingLabel);
                return;
            }

            lock (m_loadingFolders)
            {
                m_loadingLabel.Text = m_loadingFolders.Count == 0
                    ? ""
                    : WLStrings.TEXT_LOADING + " " + string.Join(", ", m_loadingFolders.ConvertAll(f => f.DisplayName));
            }
        }

        internal void resetStatusBarPanels()
        {
            resetStatusBarPanels(true);
        }

        /// <summary>Shows the number of dictations of the list and of its selection; <paramref name="bCountRows"/> false only clears the text.</summary>
        internal void resetStatusBarPanels(bool bCountRows)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action<bool>)resetStatusBarPanels, bCountRows);
                return;
            }

            FileListGrid grid = m_dock.FileGrid;
            m_statusLabel.Text = bCountRows && grid != null
                ? string.Format("{0} / {1}", grid.SelectedRows.Count, grid.Rows.Count)
                : "";
        }

        /// <summary>Entering a folder tree makes it the active one (see UpdateBasedOnSelectedTreeNode).</summary>
        internal void enableFolderTreeEvents()
        {
            disableFolderTreeEvents();
            FolderTree.Enter += onFolderTreeEnter;
            DeviceFolderTree.Enter += onFolderTreeEnter;
        }

        internal void disableFolderTreeEvents()
        {
            FolderTree.Enter -= onFolderTreeEnter;
            DeviceFolderTree.Enter -= onFolderTreeEnter;
        }

        private void onFolderTreeEnter(object sender, EventArgs e)
        {
            UpdateBasedOnSelectedTreeNode(sender as Control);
        }

        /// <summary>Asks the user whether the offered update is downloaded.</summary>
        internal void swUpdatersQueryDownloadUpdateInWLThread(Zentevik.GALNENIA.SpeechExec.Updater.QueryDownloadUpdateEventArgs e)
        {
            e.DownloadUpdate = showMsgBoxInWLThread(e.Description, WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        internal void refreshFolderNameGridLabel(FolderNodeBase node)
        {
            m_dock.GridCaption.Text = node == null ? "" : node.Text;
        }

        internal void refreshSELiveFolderGridLabelImage(FolderNodeBase node)
        {
            m_dock.SetGridCaptionImage(node == null ? null : node.LeftImages.Count > 0 ? node.LeftImages[0] as Image : null);
        }

        internal void refreshTreeNodeRelatedElements(bool? doesFolderExist)
        {
            refreshTreeNodeRelatedDictationElements(true, -1, doesFolderExist);
        }

        /// <summary>After a folder was (re)loaded: its name above the list, the status bar, and the row to select.</summary>
        internal void refreshTreeNodeRelatedDictationElements(bool bSelectFirstRow, int index, bool? doesFolderExist)
        {
            FolderNodeBase node = FolderTree.SelectedFolderNode;
            refreshFolderNameGridLabel(node);
            m_dock.FileGrid.Enabled = doesFolderExist != false; // null: not known, taken as existing

            int rowCount = m_dock.FileGrid.Rows.Count;
            int rowToSelect = bSelectFirstRow ? 0 : Math.Min(index, rowCount - 1);
            if (rowCount > 0 && rowToSelect >= 0)
            {
                m_dock.FileGrid.ClearSelection();
                m_dock.FileGrid.Rows[rowToSelect].Selected = true;
            }
            resetStatusBarPanels();
        }

        /// <summary>The tree whose node was selected becomes the active one; the list and caption follow it.</summary>
        internal void UpdateBasedOnSelectedTreeNode(Control control)
        {
            DictationFoldersTree tree = control as DictationFoldersTree;
            if (tree != null)
                refreshFolderNameGridLabel(tree.SelectedFolderNode);
            resetStatusBarPanels();
        }

        internal void unselectRow(UltraGridRow row)
        {
            row.Selected = false;
            resetStatusBarPanels();
        }

        internal void SetCursor(Cursor cursor)
        {
            if (InvokeRequired)
                Invoke((Action<Cursor>)SetCursor, cursor);
            else
                Cursor = cursor;
        }

        internal DialogResult showMsgBoxInWLThread(string sMessage, string sTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
                return (DialogResult)Invoke((Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>)showMsgBoxInWLThread, sMessage, sTitle, buttons, icon);

            return MessageBox.Show(this, sMessage, sTitle, buttons, icon);
        }

        internal DialogResult showModalFormInWLThread(Form form)
        {
            if (InvokeRequired)
                return (DialogResult)Invoke((Func<Form, DialogResult>)showModalFormInWLThread, form);

            return form.ShowDialog(this);
        }

        /// <summary>The overwrite question is a window of the main thread, wherever the copy runs.</summary>
        internal FrmFileOpDlgBase createFileOpDlgFormInWLThread()
        {
            if (InvokeRequired)
                return (FrmFileOpDlgBase)Invoke((Func<FrmFileOpDlgBase>)createFileOpDlgFormInWLThread);

            return new FrmFileOpDlgBase();
        }

        internal void activateWindow()
        {
            if (InvokeRequired)
            {
                Invoke((Action)activateWindow);
                return;
            }

            if (!Visible)
                Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            Activate();
            BringToFront();
        }

        internal void minimizeApplication()
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>Hides the window; the tray icon brings it back (activateWindow).</summary>
        internal void minimizeApplicationToTray()
        {
            if (InvokeRequired)
            {
                Invoke((Action)minimizeApplicationToTray);
                return;
            }

            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;
            Hide();
        }

        internal void storeSizeToUserLocalPreferences()
        {
            m_dock.SaveDockLayout();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            storeSizeToUserLocalPreferences();
            base.OnFormClosing(e);
        }

        public bool IsAborting
        {
            get { return IsBackgroundSynchronizationInterrupted; }
        }

        public void Begin()
        {
            Begin(0, 100);
        }

        public void Begin(int minimum, int maximum)
        {
            onWindowThread(() => { m_progress.Minimum = minimum; m_progress.Maximum = maximum; m_progress.Value = minimum; m_progress.Visible = true; });
        }

        public void End()
        {
            onWindowThread(() => { m_progress.Visible = false; m_progressLabel.Text = ""; });
        }

        public void SetProgressLabel(string text)
        {
            onWindowThread(() => m_progressLabel.Text = text);
        }

        public void Increment(int val)
        {
            onWindowThread(() => m_progress.Value = Math.Max(m_progress.Minimum, Math.Min(m_progress.Maximum, m_progress.Value + val)));
        }

        public void StepTo(int val)
        {
            onWindowThread(() => m_progress.Value = Math.Max(m_progress.Minimum, Math.Min(m_progress.Maximum, val)));
        }

        public void StepToMax()
        {
            onWindowThread(() => m_progress.Value = m_progress.Maximum);
        }

        private void onWindowThread(Action action)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
