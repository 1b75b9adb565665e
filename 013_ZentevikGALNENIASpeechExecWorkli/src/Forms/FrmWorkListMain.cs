/*
 * Builds and runs the main window. The constructor lays out the dock container, the toolbar host,
 * the status strip and the toolbar manager, binds the grid to FileListController and sets up the
 * tray icon. Initialize, called afterwards, wires the toolbars, the layout, the WPF toolbar and
 * the controller events, then restores the view preferences. Deinitialize and Dispose unhook those
 * events, and the folder tree handlers are attached separately through enableFolderTreeEvents.
 * Members that other threads call forward themselves to the window's thread, either blocking with
 * Invoke when a result is needed or posting with BeginInvoke. As IProgressCallback, the window
 * reports web-drive progress in the status bar, and the interruption flag serves as its abort
 * signal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// The Worklist's main window: the toolbar manager and the host of the main toolbar on top, the
    /// dock container with the folder tree, the device tree, the dictation list and the upload queue,
    /// and the status bar. The controllers reach it through FormManager.I.WLMain; calls from other
    /// threads are passed on to the window's thread. The status bar shows the progress of background web-drive work.
    /// Selecting a folder shows its dictations; right-clicks open the popup menus of MainToolbarInitHelper; the keys of
    /// the hotkey commands run them; the tray icon brings the hidden window back.
    /// </summary>
    internal class FrmWorkListMain : global::SpeechExec.Core.UI.WinForms.Forms.FrmCoreBase, IProgressCallback
    {
        /// <summary>
        /// The standard Windows query sent before a session ends; WndProc only records it and lets
        /// the base class answer it.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// WndProc answers this message itself with 1 after bringing the window forward.
        /// </summary>
        private const int WM_SHOWSPEXECMAINFORM = 1147; // sent by a second instance (WorklistMainClass.SingleInstance)

        /// <summary>The keys of the hotkey commands that no menu tool carries (FunctionalityController registers them).</summary>
        private static readonly Dictionary<Keys, FunctionalityID> s_hotkeys = new Dictionary<Keys, FunctionalityID>
        {
            { Keys.F1, FunctionalityID.FUNC_SHOW_F1_HELP },
            { Keys.F5, FunctionalityID.FUNC_REFRESH_BY_HOTKEY },
            { Keys.Control | Keys.C, FunctionalityID.FUNC_COPY_BY_HOTKEY },
            { Keys.Control | Keys.X, FunctionalityID.FUNC_CUT_BY_HOTKEY },
            { Keys.Control | Keys.V, FunctionalityID.FUNC_PASTE_BY_HOTKEY },
            { Keys.Control | Keys.D7, FunctionalityID.HOTKEY_SHOW_DICT_PROPERTIES },
        };

        /// <summary>
        /// Owns the components given to the tray icon and is disposed together with the window.
        /// </summary>
        private readonly IContainer m_components = new Container();
        private readonly TrayIconWrapper m_trayIcon = new TrayIconWrapper();

        private readonly UltraToolbarsManager m_toolbarMan;
        private readonly Panel m_mainToolbarHost;
        private readonly WorklistDockContainer m_dock;
        private readonly StatusStrip m_statusBar;
        private readonly ToolStripStatusLabel m_statusLabel;
        private readonly ToolStripStatusLabel m_loadingLabel;
        private readonly ToolStripStatusLabel m_progressLabel = new ToolStripStatusLabel();
        /// <summary>
        /// Hidden until Begin starts a progress run, and hidden again by End.
        /// </summary>
        private readonly ToolStripProgressBar m_progress = new ToolStripProgressBar { Visible = false };
        /// <summary>
        /// Folders being loaded, listed in the status bar. Adds and removes may come from other
        /// threads, so every access takes a lock on the list.
        /// </summary>
        private readonly List<FolderItem> m_loadingFolders = new List<FolderItem>();
        /// <summary>
        /// Starts as true. This value is also the default used when no stored preference exists,
        /// and restoreViewPreferences then applies the stored one.
        /// </summary>
        private bool m_showGridLines = true;

        internal FrmWorkListMain()
        {
            Text = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
            Icon = AppSpecificResources.AppIcon;
            Size = new Size(1000, 700);
            ShowInTaskbar = true; // the dialogs' base leaves its windows out of the taskbar
            StartPosition = FormStartPosition.CenterScreen;

            m_dock = new WorklistDockContainer { Dock = DockStyle.Fill };
            m_mainToolbarHost = new Panel { Dock = DockStyle.Top, Height = 48 };
            m_statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            m_loadingLabel = new ToolStripStatusLabel();
            m_statusBar = new StatusStrip();
            m_statusBar.Items.AddRange(new ToolStripItem[] { m_statusLabel, m_loadingLabel, m_progressLabel, m_progress });

            // The fill pane is added first on purpose: WinForms docks controls from the end of the
            // collection backwards, so the status bar and the toolbar host take their edges before
            // the dock container fills the rest.
            Controls.Add(m_dock);
            Controls.Add(m_mainToolbarHost);
            Controls.Add(m_statusBar);
            // the panes have their keys before the start shows or hides one (FolderTreeController.attach: the stored tree visibility)
            m_dock.InitializeDockablePanes();

            m_toolbarMan = new UltraToolbarsManager();
            // The toolbar manager docks its toolbars on this form.
            m_toolbarMan.DockWithinContainer = this;
            // The menu bar is registered under the key that MainToolbarInitHelper uses to find it.
            m_toolbarMan.Toolbars.Add(new UltraToolbar(MainToolbarInitHelper.MENUBAR_KEY) { IsMainMenuBar = true });

            // The folder selected during the start (FolderTreeController.loadPreSelectedFolder) already fills the list.
            m_dock.FileGrid.Initialize();
            // The controller is registered before the grid is attached to it, so the grid has a
            // controller as soon as it is bound.
            MainGridController.addGridController(FileListController.Instance);
            FileListController.Instance.attachGrid(m_dock.FileGrid);

            m_trayIcon.attachTrayIcon(m_components, Icon);
            // Double-clicking the tray icon restores the hidden window, and the tray menu is built
            // on request.
            m_trayIcon.IconMouseDoubleClick += (sender, e) => activateWindow();
            m_trayIcon.RequestMenuItems += onTrayIconRequestMenuItems;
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

        /// <summary>Set by the log-off command; the start restarts the program after the window closes.</summary>
        internal bool LoggedOffApplication
        {
            // Write-only: the value is stored on WorklistMainClass, which reads it after the
            // window has closed.
            set { WorklistMainClass.I.LoggedOffApplication = value; }
        }

        /// <summary>
        /// Only set, by InterruptBackgroundSynchronization, and never reset here. Progress work
        /// reads it through IsAborting.
        /// </summary>
        internal bool IsBackgroundSynchronizationInterrupted { get; private set; }

        internal bool IsInvokeRequired
        {
            get { return InvokeRequired; }
        }

        internal bool Minimized
        {
            // A window hidden in the tray also counts as minimized.
            get { return WindowState == FormWindowState.Minimized || !Visible; }
        }

        /// <summary>
        /// Must follow the constructor, because it needs the dock panes and the toolbar manager
        /// built there. Deinitialize undoes its event subscriptions.
        /// </summary>
        internal void Initialize()
        {
            Trace.LogEnter("FrmWorkListMain", "Initialize");

            m_dock.InitializeFolderToolbars();
            m_dock.InitializeDockLayout();
            m_dock.InitializeGridCaptionTooltip();
            WpfHostHelper.TryCreate(hostMainToolbar);
            // All three handlers stay subscribed until Deinitialize or Dispose removes them; the
            // two grid events both refresh the row counts in the status bar.
            MainToolbarController.RequestStateButtonCheckedState += onRequestStateButtonCheckedState;
            MainGridController.ActiveGridChanged += onActiveGridChanged;
            MainGridController.ActiveGridSelectionChanged += onActiveGridChanged;
            // The view preferences are applied before the status text is first set.
            restoreViewPreferences();
            resetStatusBarPanels();
        }

        /// <summary>The WPF main toolbar (025) on its view model, in the toolbar host.</summary>
        private void hostMainToolbar()
        {
            var toolbar = new global::SpExec.Controls.Wpf.Toolbar.Toolbar { DataContext = WorklistMainClass.I.MainToolbarVM };
            m_mainToolbarHost.Controls.Add(new System.Windows.Forms.Integration.ElementHost { Dock = DockStyle.Fill, Child = toolbar });
        }

        /// <summary>Shows the toolbar, the status bar and the grid lines as the user left them.</summary>
        private void restoreViewPreferences()
        {
            // With no stored entry, the toolbar and the status bar are shown. The checked state of
            // the status bar and grid lines tools is set explicitly after each change.
            FunctionalityHandlers.setShowToolbar(loadViewPreference(FunctionalityID.MNU_VIEW_TOOLBAR, true));
            setShowStatusbar(loadViewPreference(FunctionalityID.MNU_VIEW_STATUSBAR, true));
            MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_STATUSBAR.ID, m_statusBar.Visible);
            setShowGridLines(loadViewPreference(FunctionalityID.MNU_VIEW_GRIDLINES, m_showGridLines));
            MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_GRIDLINES.ID, m_showGridLines);
        }

        private static bool loadViewPreference(FunctionalityID funcID, bool defaultVisible)
        {
            // Preferences are stored per user role and per localization ID of the command; a
            // missing entry falls back to the default.
            UIItemInfo info = LocalPreferencesManager.I.loadUIItemInfo(RoleInfo.UserRoleAsInt, funcID.LocalizationID);
            return info == null ? defaultVisible : info.Visible;
        }

        /// <summary>The view menu asks whether its state buttons are checked.</summary>
        private void onRequestStateButtonCheckedState(RequestStateButtonCheckedStateEventArgs e)
        {
            // Tool keys not listed here leave e.NewChecked as it was.
            if (e.ToolKey == FunctionalityID.MNU_VIEW_TOOLBAR.ID)
                e.NewChecked = m_mainToolbarHost.Visible;
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_STATUSBAR.ID)
                e.NewChecked = m_statusBar.Visible;
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_GRIDLINES.ID)
                e.NewChecked = m_showGridLines;
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_TREE.ID)
                e.NewChecked = isPanelShown(WorklistPanelType.FolderTree);
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_DEVICES_TREE.ID)
                e.NewChecked = isPanelShown(WorklistPanelType.DevicesTree);
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_UPLOAD_QUEUE.ID)
                e.NewChecked = isPanelShown(WorklistPanelType.UploadQueue);
            else if (e.ToolKey == FunctionalityID.MNU_VIEW_FILTERED_VIEW.ID)
                e.NewChecked = FolderManagement.FolderDSManager.I.UseFilters;
        }

        private bool isPanelShown(WorklistPanelType panelType)
        {
            // Panes are keyed by the name of their panel type; a pane that does not exist counts
            // as not shown.
            string key = panelType.ToString();
            return m_dock.DockManager.ControlPanes.Exists(key) && !m_dock.DockManager.ControlPanes[key].Closed;
        }

        private void onActiveGridChanged(object sender, EventArgs e)
        {
            resetStatusBarPanels();
        }

        internal void Deinitialize()
        {
            Trace.LogEnter("FrmWorkListMain", "Deinitialize");

            // The layout is saved while the panes still exist, before the events are unhooked.
            m_dock.SaveDockLayout();
            MainToolbarController.RequestStateButtonCheckedState -= onRequestStateButtonCheckedState;
            MainGridController.ActiveGridChanged -= onActiveGridChanged;
            MainGridController.ActiveGridSelectionChanged -= onActiveGridChanged;
        }

        /// <summary>The session may end once the window has stored its layout.</summary>
        internal bool canProceedShutdown()
        {
            Trace.LogEnter("FrmWorkListMain", "canProceedShutdown");

            // Sets the shutdown flag before the layout is stored and the events are unhooked. The
            // session end is never vetoed.
            IsSystemShuttingDown = true;
            storeSizeToUserLocalPreferences();
            Deinitialize();
            return true;
        }

        protected override void WndProc(ref Message m)
        {
            // The message is only recorded here and still goes on to the base class below.
            if (m.Msg == WM_QUERYENDSESSION)
                IsSystemShuttingDown = true;
            if (m.Msg == WM_SHOWSPEXECMAINFORM)
            {
                activateWindow();
                // Returns 1 to the sender and skips base processing for this private message.
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        internal void InterruptBackgroundSynchronization()
        {
            Trace.LogEnter("FrmWorkListMain", "InterruptBackgroundSynchronization");

            // One-way: nothing in the window clears the flag again.
            IsBackgroundSynchronizationInterrupted = true;
        }

        internal void ResetDockLayout()
        {
            m_dock.ResetDockLayout();
            // Resetting the layout rebuilds the panes, so they get their keys again.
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

            // Without force, a call that matches the current state does nothing. For example, show
            // = true while the tree is already visible only acts when force is true.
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
            // true gives single cell borders and false gives none.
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
            // Called outside the lock, because refreshLoadingLabel takes the same lock itself once
            // it is on the window thread.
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
                // Posts the refresh without waiting, so loader threads never block on the window.
                // The label then shows the list as it is when the refresh runs.
                BeginInvoke((Action)refreshLoadingLabel);
                return;
            }

            lock (m_loadingFolders)
            {
                // An empty list clears the label. Two folders shown as Inbox and Done read as
                // TEXT_LOADING followed by " Inbox, Done".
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
                // Posted without waiting, like the loading label.
                BeginInvoke((Action<bool>)resetStatusBarPanels, bCountRows);
                return;
            }

            FileListGrid grid = m_dock.FileGrid;
            // Shows "selected / total": 2 rows selected out of 15 reads "2 / 15". With bCountRows
            // false, or no grid, the text is cleared.
            m_statusLabel.Text = bCountRows && grid != null
                ? string.Format("{0} / {1}", grid.SelectedRows.Count, grid.Rows.Count)
                : "";
        }

        /// <summary>Entering a folder tree makes it the active one (see UpdateBasedOnSelectedTreeNode).</summary>
        internal void enableFolderTreeEvents()
        {
            // Unsubscribing first means a second call cannot attach the handlers twice; removing a
            // handler that is not attached does nothing.
            disableFolderTreeEvents();
            foreach (DictationFoldersTree tree in new[] { FolderTree, DeviceFolderTree })
            {
                tree.Enter += onFolderTreeEnter;
                tree.AfterSelect += onFolderTreeAfterSelect;
                tree.MouseUp += onFolderTreeMouseUp;
            }
        }

        internal void disableFolderTreeEvents()
        {
            foreach (DictationFoldersTree tree in new[] { FolderTree, DeviceFolderTree })
            {
                tree.Enter -= onFolderTreeEnter;
                tree.AfterSelect -= onFolderTreeAfterSelect;
                tree.MouseUp -= onFolderTreeMouseUp;
            }
        }

        private void onFolderTreeEnter(object sender, EventArgs e)
        {
            UpdateBasedOnSelectedTreeNode(sender as Control);
        }

        /// <summary>The selected folder's dictations go into the list, and the folder's commands follow it.</summary>
        private void onFolderTreeAfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // The handlers are attached only to DictationFoldersTree instances, so the cast holds.
            DictationFoldersTree tree = (DictationFoldersTree)sender;
            FolderNodeBase node = tree.SelectedFolderNode;
            // A selection without a folder node changes nothing.
            if (node == null)
                return;

            // The list switches to the folder's data first, then the folder commands and the
            // copy/paste state follow the selection, and the caption and row selection are
            // refreshed last.
            MainGridController.changeView(node.DictationList);
            FolderTreeController.updateFolderRelatedFunctionality(tree, null);
            CopyPasteController.I.UpdateTreeRelatedOperations();
            refreshTreeNodeRelatedElements(null);
        }

        /// <summary>A right-click opens the folder menu on a folder (the device menu in the device tree), else the tree menu.</summary>
        private void onFolderTreeMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            DictationFoldersTree tree = (DictationFoldersTree)sender;
            // Empty space opens the tree menu; a node opens the device menu in the device tree and
            // the folder menu elsewhere.
            string popupToolKey = tree.GetNodeFromPoint(e.Location) == null ? MainToolbarInitHelper.MNU_TREE_TOP
                : tree.IsDPMTree ? MainToolbarInitHelper.MNU_DPM_TOP : MainToolbarInitHelper.MNU_FOLDER_TOP;
            MainToolbarController.showPopupMenu(tree, e.Location, popupToolKey);
        }

        /// <summary>Asks the user whether the offered update is downloaded.</summary>
        internal void swUpdatersQueryDownloadUpdateInWLThread(Zentevik.GALNENIA.SpeechExec.Updater.QueryDownloadUpdateEventArgs e)
        {
            // Blocks the calling thread until the user answers, because the message box is shown
            // through Invoke.
            e.DownloadUpdate = showMsgBoxInWLThread(e.Description, WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        internal void refreshFolderNameGridLabel(FolderNodeBase node)
        {
            m_dock.GridCaption.Text = node == null ? "" : node.Text;
        }

        internal void refreshSELiveFolderGridLabelImage(FolderNodeBase node)
        {
            // Uses the node's first left image, if it has one; otherwise the caption image is
            // cleared.
            m_dock.SetGridCaptionImage(node == null ? null : node.LeftImages.Count > 0 ? node.LeftImages[0] as Image : null);
        }

        internal void refreshTreeNodeRelatedElements(bool? doesFolderExist)
        {
            // Selects the first row; the index is ignored in that case.
            refreshTreeNodeRelatedDictationElements(true, -1, doesFolderExist);
        }

        /// <summary>After a folder was (re)loaded: the list shows its new data set, its name above the list, the status bar, and the row to select.</summary>
        internal void refreshTreeNodeRelatedDictationElements(bool bSelectFirstRow, int index, bool? doesFolderExist)
        {
            FolderNodeBase node = FolderTreeController.SelectedFolderNode;
            // The view is changed only when the grid shows other data, which avoids rebinding the
            // same list.
            if (node != null && m_dock.FileGrid.DataSource != node.DictationList)
                MainGridController.changeView(node.DictationList);
            refreshFolderNameGridLabel(node);
            // Only a known-missing folder (false) disables the grid.
            m_dock.FileGrid.Enabled = doesFolderExist != false; // null: not known, taken as existing

            int rowCount = m_dock.FileGrid.Rows.Count;
            // For example, with bSelectFirstRow false, index 7 and 5 rows, row 4 is selected. An
            // index of -1 selects nothing, and an empty grid is skipped by the row count test.
            int rowToSelect = bSelectFirstRow ? 0 : Math.Min(index, rowCount - 1);
            if (rowCount > 0 && rowToSelect >= 0)
            {
                // The old selection is cleared so that only the chosen row is selected.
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
            // a state change's thread sets the cursor back as it ends, which may come after the window's end
            if (IsDisposed || Disposing || !IsHandleCreated)
                return;
            // Invoke waits until the cursor has been set on the window's thread.
            if (InvokeRequired)
                Invoke((Action<Cursor>)SetCursor, cursor);
            else
                Cursor = cursor;
        }

        internal DialogResult showMsgBoxInWLThread(string sMessage, string sTitle, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (InvokeRequired)
                return (DialogResult)Invoke((Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>)showMsgBoxInWLThread, sMessage, sTitle, buttons, icon);

            // Owned by the main window, so the box is modal to it.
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

            // A window hidden in the tray is shown and a minimized one restored, the tray icon is
            // hidden, and the window is then brought to the front.
            if (!Visible)
                Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            m_trayIcon.TrayIconVisible = false;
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

            // Hides the window and shows the tray icon in its place.
            Hide();
            m_trayIcon.TrayIconVisible = true;
        }

        /// <summary>The tray icon's menu: open the window, or exit.</summary>
        private void onTrayIconRequestMenuItems(ref MenuItem[] items)
        {
            // The item array is replaced on every request, with two entries.
            items = new[]
            {
                new MenuItem(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, (sender, e) => activateWindow()),
                new MenuItem(WLStrings.ResourceManager.GetString(FunctionalityID.MNU_FILE_EXIT_APP.LocalizationID),
                    (sender, e) => FunctionalityController.executeFunctionality(FunctionalityID.MNU_FILE_EXIT_APP)),
            };
        }

        /// <summary>The keys of the hotkey commands run them, when no menu tool took the key first.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            FunctionalityID funcID;
            // Ctrl+C, for example, runs FUNC_COPY_BY_HOTKEY when the controller allows it now.
            // Keys not in the table, or commands not executable at the moment, go on to the base
            // handling.
            if (s_hotkeys.TryGetValue(keyData, out funcID) && FunctionalityController.isFunctionalityExecutableNow(funcID))
            {
                FunctionalityController.executeFunctionality(funcID);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the components that m_components holds, including what attachTrayIcon
                // received.
                m_components.Dispose();
                // what Initialize joined to the controllers, which outlive the window
                MainToolbarController.RequestStateButtonCheckedState -= onRequestStateButtonCheckedState;
                MainGridController.ActiveGridChanged -= onActiveGridChanged;
                MainGridController.ActiveGridSelectionChanged -= onActiveGridChanged;
            }
            base.Dispose(disposing);
        }

        internal void storeSizeToUserLocalPreferences()
        {
            m_dock.SaveDockLayout();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The layout is saved before the base class raises FormClosing.
            storeSizeToUserLocalPreferences();
            base.OnFormClosing(e);
        }

        public bool IsAborting
        {
            // Progress reporting treats an interrupted background synchronization as the abort
            // signal.
            get { return IsBackgroundSynchronizationInterrupted; }
        }

        public void Begin()
        {
            // The default range is 0 to 100.
            Begin(0, 100);
        }

        public void Begin(int minimum, int maximum)
        {
            // Sets the range, resets the value to its minimum and shows the bar.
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
            // The new value is clamped to the range: 95 + 10 on a 0 to 100 bar gives 100.
            onWindowThread(() => m_progress.Value = Math.Max(m_progress.Minimum, Math.Min(m_progress.Maximum, m_progress.Value + val)));
        }

        public void StepTo(int val)
        {
            // Out-of-range targets are clamped, so StepTo(-5) on a 0 to 100 bar gives 0.
            onWindowThread(() => m_progress.Value = Math.Max(m_progress.Minimum, Math.Min(m_progress.Maximum, val)));
        }

        public void StepToMax()
        {
            onWindowThread(() => m_progress.Value = m_progress.Maximum);
        }

        private void onWindowThread(Action action)
        {
            // Once the window is disposed, updates are dropped instead of being marshalled to a
            // control that no longer exists.
            if (IsDisposed)
                return;
            // BeginInvoke posts the update and returns, so the reporting thread never waits for
            // the window.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
