/*
 * Hosts the worklist's panes in an Infragistics dock manager and keeps the saved layout, the pane
 * keys and settings, and the view menu check boxes consistent. InitializeDockLayout must run
 * before SaveDockLayout, because loading is what sets the per-user layout path that saving writes
 * to. If the saved layout fails to load or lacks any pane, the embedded default layout is loaded
 * and the panes are initialized again. Panes are found by keys taken from WorklistPanelType,
 * assigned by matching each pane's hosted control. ShowPanel, ToggleShowPanel and the dock
 * manager's displayed and hidden events all pass through UpdatePaneStateToolCheckedState to keep
 * the main toolbar in step.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.FolderTree;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Functionality.Main;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue;
    using System.ComponentModel;
    using global::SpeechExec.Core.UI.WinForms.Styling;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

    /// <summary>
    /// <summary xml:lang="nl-NL">
    /// Contains and manages the panels that make up the worklist UI.
    /// </summary>
    /// </summary>
    public partial class WorklistDockContainer : UserControl
    {

        /// <summary xml:lang="nl-NL">
        /// Constructs the dock container 
        /// </summary>
        public WorklistDockContainer()
        {
            Trace.LogEnter("WorklistDockContainer", "WorklistDockContainer");

            // Creates every child control and the dock layout first, because the init helpers
            // below dereference those fields.
            InitializeComponent();
            initGridCaptionHorizSeparator();
            initFileListGrid();
            initFolderNotAvailableLabel();
        }

        private void initFolderNotAvailableLabel()
        {
            // Applies the named style set from the shared style library so the "not available"
            // label follows the current theme rather than the designer appearance.
            lblFolderNotAvailable.StyleLibraryName = StyleConstants.NEWSTYLESET;
            lblFolderNotAvailable.StyleSetName = "ULTRALABEL_FOLDER_NOT_AVAILABLE_2019";
        }


        /// <summary>
        /// Sets the theme specific view for the file list grid at first launch or when reset.
        /// </summary>
        private void initFileListGrid()
        {
            Trace.LogEnter("WorklistDockContainer", "initFileListGrid");

            // The grid panel's back colour shows as a border around the inner file list panel,
            // which gets the ordinary panel background.
            panGrid.BackColor = StyleConstants2019.BorderColor;
            panFileList.BackColor = StyleConstants2019.PanelBackground;

        }

        /// <summary>
        /// Sets the theme specific view for horizontal separator at first launch.
        /// </summary>
        private void initGridCaptionHorizSeparator()
        {
            Trace.LogEnter("WorklistDockContainer", "initGridCaptionHorizSeparator");

            setGridCaptionHorizSeparatorStyle();
        }

        /// <summary>
        /// Sets the theme specific view for horizontal separator.
        /// </summary>
        private void setGridCaptionHorizSeparatorStyle()
        {
            Trace.LogEnter("WorklistDockContainer", "setGridCaptionHorizSeparatorStyle");

            lblGridCaptionHorizSeparator.Appearance.BorderColor = StyleConstants2019.BorderColor;
            // Moves the separator to y = 29 inside the grid header and hides it, so the designer
            // position and visibility are overridden on every call.
            lblGridCaptionHorizSeparator.Location = new System.Drawing.Point(0, 29);
            lblGridCaptionHorizSeparator.Visible = false;
        }
        

        /// <summary>
        /// Initializes the tooltip of the grid caption.
        /// </summary>
        internal void InitializeGridCaptionTooltip()
        {
            Trace.LogEnter("WorklistDockContainer", "InitializeGridCaptionTooltip");

            // Creates the tooltip that SetGridCaptionTooltip and SetGridCaptionImageTooltip both
            // use. It must run before either of them, because until then ttGridLabelTip is null.
            ttGridLabelTip = new ToolTip();
            
        }

        /// <summary>
        /// Sets the grid caption tooltip.
        /// </summary>
        internal void SetGridCaptionTooltip(string toolTipText)
        {
            Trace.LogEnter("WorklistDockContainer", "SetGridCaptionTooltip", "{0}", toolTipText);

            ttGridLabelTip.SetToolTip(lblGridCaption, toolTipText);
        }

        /// <summary>
        /// Sets the grid caption image.
        /// </summary>
        internal void SetGridCaptionImage(Image captionImage)
        {
            Trace.LogEnter("WorklistDockContainer", "SetGridCaptionImage");

            // A null image hides the picture box and a non-null one shows it. Both properties are
            // written only when they change, so calling this repeatedly with the same image leaves
            // the control untouched.
            bool show = (captionImage != null);
            if (picGridCaptionImage.Visible != show)
            {
                picGridCaptionImage.Visible = show;
            }
            if (picGridCaptionImage.Image != captionImage)
            {
                picGridCaptionImage.Image = captionImage;
            }
        }

        /// <summary>
        /// Configures the folder tree panel and the devices tree panel with a toolbar
        /// </summary>
        internal void InitializeFolderToolbars()
        {
            Trace.LogEnter("WorklistDockContainer", "InitializeFolderToolbars");

            // The folder tree and devices tree toolbars get separate view models built from the
            // same functionality bindings and resource strings. Each view model holds only the
            // tools added to it: six folder and file actions here, and two device actions below.
            FolderToolbarVM folderToolbarVM = new FolderToolbarVM(FolderToolbarFunctionalityBindings.FunctionalityBindings, WLStrings.ResourceManager);
            folderToolbarVM.AddTool(MainFunctionality.NewSubfolder);
            folderToolbarVM.AddTool(MainFunctionality.DeleteFolder);
            folderToolbarVM.AddTool(MainFunctionality.PASTE_FOLDERS_FILES);
            folderToolbarVM.AddTool(MainFunctionality.RenameFolder);
            folderToolbarVM.AddTool(MainFunctionality.HideTreeFolder);
            folderToolbarVM.AddTool(MainFunctionality.COPY_FOLDERS_FILES);
            // Subscribes the view model to global enabled-state changes before it is handed to the
            // panel, so the buttons track functionality availability from the start.
            AddFunctionalityEnabledChangedHandler(folderToolbarVM);
            panFolderTree.FolderToolbarVM = folderToolbarVM;

            FolderToolbarVM deviceToolbarVM = new FolderToolbarVM(FolderToolbarFunctionalityBindings.FunctionalityBindings, WLStrings.ResourceManager);
            deviceToolbarVM.AddTool(MainFunctionality.HideFolder);
            deviceToolbarVM.AddTool(MainFunctionality.DisplayDpmSettings);
            AddFunctionalityEnabledChangedHandler(deviceToolbarVM);
            panDevicesTree.FolderToolbarVM = deviceToolbarVM;
        }
        
        /// <summary>
        /// Adds a change handler for when funcitons enabled status changes.
        /// </summary>
        private void AddFunctionalityEnabledChangedHandler(FolderToolbarVM toolbarVM)
        {
            Trace.LogEnter("WorklistDockContainer", "AddFunctionalityEnabledChangedHandler");
            // Every call adds a new anonymous handler to the static FunctionalityEnabledChanged
            // event, and that handler captures the given view model. IDs without a folder toolbar
            // binding are ignored. Bound IDs are translated to their toolbar functionality before
            // being forwarded.
            FunctionalityController.FunctionalityEnabledChanged += delegate(FunctionalityID funcID, bool newEnabledState)
            {
                if (FolderToolbarFunctionalityBindings.HasFunctionalityBinding(funcID.ID))
                {
                    toolbarVM.FunctionalityEnabledChanged(FolderToolbarFunctionalityBindings.GetFunctionality(funcID.ID), newEnabledState);
                }
            };
        }

        /// <summary>
        /// Initializes the dock layout.
        /// </summary>
        internal void InitializeDockLayout()
        {
            Trace.LogEnter("WorklistDockContainer", "InitializeDockLayout");

            // Ensure appearances are applied to dock library controls, otherwise the frame is not correct
            dockManager.UseAppStyling = true;
            dockManager.StyleLibraryName = StyleConstants.NEWSTYLESET;
            dockManager.StyleSetName = "ULTRADOCKMAN";

            // After we have load the ui dock layout, initalize the dockable control panes and make sure the panel are available.
            if (!LoadDockLayout() || !InitializeDockablePanes())
            {
                // Something went wrong. Reset the dock layout to the default build in configuration
                ResetDockLayout();
                // Called again because ResetDockLayout returns early without initializing the
                // panes when the default resource is missing. This makes sure keys, captions and
                // the no-floating rule are applied to whatever layout is now in place.
                InitializeDockablePanes();
            }

            // These defaults are set after a layout has been loaded or reset, so they also cover
            // the panes that layout created.
            dockManager.DefaultPaneSettings.AllowFloating = DefaultableBoolean.False;
            dockManager.DefaultPaneSettings.DoubleClickAction = PaneDoubleClickAction.None;
            dockManager.SplitterBarWidth = 6;

            // Replaces the dock library's built-in UI strings with localized texts. Pin and unpin
            // share the same auto-hide tooltip, so the button reads the same in both states.
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("PaneButtonToolTipPin", Resources.WLStrings.DOCK_PANEL_BUTTON_TOOLTIP_AUTO_HIDE);
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("PaneButtonToolTipUnpin", Resources.WLStrings.DOCK_PANEL_BUTTON_TOOLTIP_AUTO_HIDE);
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("PaneButtonToolTipClose", Resources.WLStrings.DOCK_PANEL_BUTTON_TOOLTIP_CLOSE);
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("ContextMenuAutoHide", Resources.WLStrings.DOCK_PANEL_CONTEXT_MENU_AUTO_HIDE);
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("ContextMenuFloating", Resources.WLStrings.DOCK_PANEL_CONTEXT_MENU_FLOATING);
            Infragistics.Win.UltraWinDock.Resources.Customizer.SetCustomizedString("ContextMenuHide", Resources.WLStrings.DOCK_PANEL_CONTEXT_MENU_HIDE);
        }

        /// <summary>
        /// Loads the dock layout.
        /// </summary>
        /// <returns>True if succeeded, false if an exception occured.</returns>
        private bool LoadDockLayout()
        {
            Trace.LogEnter("WorklistDockContainer", "LoadDockLayout");

            // Builds a per-user path under the user root folder: for the program located at
            // ...\App.exe the file is <user root>\LocalPrefs\App.exe.docklayout.xml.
            // SaveDockLayout reads only this field, so it has nothing to write to until this
            // method has run.
            m_dockableLayoutXmlFilePath = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "LocalPrefs")
                + Path.DirectorySeparatorChar + Path.GetFileName(Application.ExecutablePath) +
                 ".docklayout.xml";
            FileStream fileLayoutSettings = null;

            try
            {
                // Case [105639] - FileStream closed after use
                fileLayoutSettings = new FileStream(m_dockableLayoutXmlFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fileLayoutSettings == null)
                {
                    return false;
                }

                dockManager.LoadFromXML(fileLayoutSettings);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (fileLayoutSettings != null)
                {
                    // Runs on every path, including the early returns, so the file handle is
                    // released even when the XML fails to load.
                    fileLayoutSettings.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the dock layout.
        /// </summary>
        internal void SaveDockLayout()
        {
            Trace.LogEnter("WorklistDockContainer", "SaveDockLayout");

            // Case [105639] - FileStream closed after use
            FileStream fileLayoutSettingsSave = null;
            try
            {
                // Opened with FileShare.None so no other process can read or write while the
                // layout is being serialized. If the path is still null because LoadDockLayout
                // never ran, the constructor throws and the catch swallows it, so nothing is
                // saved.
                fileLayoutSettingsSave = new FileStream(m_dockableLayoutXmlFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                dockManager.SaveAsXML(fileLayoutSettingsSave);
            }
            catch
            {
                // No problem, but usage of the dock layout may be wrong now.
            }
            finally
            {
                if (fileLayoutSettingsSave != null)
                {
                    fileLayoutSettingsSave.Close();
                }
            }
        }

        /// <summary>
        /// Initializes all of the dockable panes.
        /// </summary>
        /// <returns>True if all panels are present and initialized correctly.</returns>
        internal bool InitializeDockablePanes()
        {
            Trace.LogEnter("WorklistDockContainer", "InitializeDockablePanes");

            // The control panes contains nested groups. Go down all the way to the deepest level
            foreach (DockableControlPane controlPane in dockManager.ControlPanes)
            {
                // First pass: makes the borders of every pane's dock area opaque before the panes
                // are keyed and configured in the second pass.
                controlPane.DockAreaPane.DefaultPaneSettings.Appearance.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            }

            // The control panes contains nested groups. Go down all the way to the deepest level
            foreach (DockableControlPane controlPane in dockManager.ControlPanes)
            {
                // Keys are assigned by comparing each pane's hosted control with the known fields.
                // This works whatever keys the loaded XML carried, provided the layout still
                // contains the same controls.
                if (FolderTree.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.FolderTree.ToString();
                    // The caption reuses the view menu item's localized text with the mnemonic
                    // ampersand stripped, so for example "&Folders" shows as "Folders".
                    controlPane.Text = WLStrings.ResourceManager.GetString(FunctionalityID.MNU_VIEW_TREE.LocalizationID).Replace("&", "");
                    controlPane.Settings.AllowDockAsTab = DefaultableBoolean.False;
                }
                else if (DevicesTree.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.DevicesTree.ToString();
                    controlPane.Settings.AllowDockAsTab = DefaultableBoolean.False;
                    controlPane.Text = WLStrings.ResourceManager.GetString(FunctionalityID.MNU_VIEW_DEVICES_TREE.LocalizationID).Replace("&", "");
                }
                else if (panPlaceholderSpeechRecognition.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.SpeechRecognition.ToString();
                    // The speech recognition, waiting list and filter panes are placeholders, and
                    // each is closed here every time the panes are initialized, whatever the
                    // loaded layout said. ShowPanel opens them later.
                    controlPane.Close();
                }
                else if (panPlaceholderWaitingList.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.WaitingList.ToString();
                    controlPane.Close();
                }
                else if (panGrid.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.MainGrid.ToString();
                    controlPane.Settings.AllowDockAsTab = DefaultableBoolean.False;
                }
                else if (panPlaceholderFilter.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.Filter.ToString();
                    controlPane.Close();
                }
                else if (panPlaceholderUploadQueue.Equals(controlPane.Control))
                {
                    controlPane.Key = WorklistPanelType.UploadQueue.ToString();
                    // Builds the upload queue panel into its placeholder. That happens only on the
                    // first call, so the caption is set again on the next line for every later
                    // initialization.
                    InitializeUploadQueueUI(controlPane);
                    controlPane.Text = WLStrings.ResourceManager.GetString(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE.LocalizationID).Replace("&", "");
                }

                // Prevent panes from being turned into Floating panes.
                controlPane.Settings.AllowFloating = DefaultableBoolean.False;
            }

            // Assert that everything is present in the loaded dock layout.
            foreach (WorklistPanelType panelType in Enum.GetValues(typeof(WorklistPanelType)))
            {
                // Each WorklistPanelType value must exist as a pane key. One missing key makes the
                // whole layout count as invalid, which sends InitializeDockLayout to the default
                // layout.
                if (!dockManager.ControlPanes.Exists(panelType.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resets the dock layout to the default version that is included in the resources.
        /// NOTE: Always call initalize dockable panes straight after calling this method. As 
        /// without this a panel or two gets lost.
        /// </summary>
        internal void ResetDockLayout()
        {
            Trace.LogEnter("WorklistDockContainer", "ResetDockLayout");

            Stream defaultLayout = null;
            try
            {
                // The default layout is an embedded resource named after the namespace of
                // FrmWorkListMain plus ".FrmWorkListMainDockDefault.xml". It is looked up in the
                // assembly this code runs from.
                string resourceNamespace = typeof( FrmWorkListMain).Namespace;
                defaultLayout = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNamespace + ".FrmWorkListMainDockDefault.xml");
                if (defaultLayout == null)
                {
                    // Without the resource the current layout is left as it is, and
                    // InitializeDockablePanes is not run here.
                    return;
                }

                dockManager.LoadFromXML(defaultLayout);
            }
            catch
            {
                // no problem
            }
            finally
            {
                if (defaultLayout != null)
                {
                    defaultLayout.Close();
                }
            }

            // Keys must be assigned before the loop below, because UpdatePaneStateToolCheckedState
            // parses them back into panel types.
            if (InitializeDockablePanes())
            {
                // Make make sure that all automatically hidden panes are shown again, even if we reset the dock layout
                foreach (DockableControlPane visiblePane in dockManager.ControlPanes)
                {
                    // A pane can be open but still have a hidden control, for example one hidden
                    // through ShowPanel before the reset. Only open panes get their control made
                    // visible again, so closed placeholders stay closed.
                    if (visiblePane.Control != null && !visiblePane.Control.Visible && !visiblePane.Closed)
                    {
                        visiblePane.Control.Visible = true;
                    }
                    // Runs for every pane, visible or not, so the view menu check boxes match the
                    // freshly reset layout.
                    UpdatePaneStateToolCheckedState(visiblePane);
                }
            }
        }

        /// <summary>
        /// Sets whether the panel is visible
        /// </summary>
        /// <param name="type">The panel type</param>
        /// <param name="show">Whether to show the panel, hide if false</param>
        internal void ShowPanel(WorklistPanelType type, bool show)
        {
            Trace.LogEnter("WorklistDockContainer", "ShowPanel", "{0}", show);
            // Looks the pane up by the enum name that InitializeDockablePanes assigned as its key.
            DockableControlPane controlPane = dockManager.ControlPanes[type.ToString()];
            ShowPanel(controlPane, show);
        }

        /// <summary>
        /// Sets whether the panel is visible
        /// </summary>
        /// <param name="pane">The pane to show</param>
        /// <param name="show">Whether to show the panel, hide if false</param>
        internal void ShowPanel(DockableControlPane pane, bool show)
        {
            Trace.LogEnter("WorklistDockContainer", "ShowPanel", "{0}", show);
            ShowPanelWithInvoke(pane, show);
        }

        /// <summary>
        /// Sets whether the panel is visible
        /// </summary>
        /// <param name="pane">The pane to show</param>
        /// <param name="show">Whether to show the panel, hide if false</param>
        private void ShowPanelWithInvoke(DockableControlPane pane, bool show)
        {
            Trace.LogEnter("WorklistDockContainer", "ShowPanelWithInvoke", "{0}", show);
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the same method with the same
                // arguments, so the pane state is set when this returns.
                this.Invoke(new TemplatedVoidTwoParamsDelegate<DockableControlPane, bool>(ShowPanelWithInvoke), new object[] { pane, show });
            }
            else
            {
                // A null pane is silently ignored.
                if (pane != null)
                {
                    // Closed and the control's Visible flag are set together so the pane frame and
                    // its content agree. Only showing activates the pane, which brings it to the
                    // front of its tab group.
                    pane.Closed = !show;
                    pane.Control.Visible = show;
                    if (show)
                    {
                        pane.Activate();
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the visibility of a pane.
        /// </summary>
        /// <param name="panelType">The type of panel for which to toggle the visibility.</param>
        /// <returns>New visibility of the pane.</returns>
        internal bool ToggleShowPanel(WorklistPanelType panelType)
        {
            Trace.LogEnter("WorklistDockContainer", "ToggleShowPanel", "{0}", panelType);
            // An unknown panel type reports false, the same result as a hidden pane, and nothing
            // is saved.
            if (!dockManager.ControlPanes.Exists(panelType.ToString()))
            {
                return false;
            }

            DockableControlPane pane = dockManager.ControlPanes[panelType.ToString()];
            // Passing the current Closed flag as the show argument inverts the state: a closed
            // pane gives show = true, which opens it, and the method then returns true.
            ShowPanel(pane, pane.Closed);
            // Every toggle is written to the layout file at once, so a crash after the change
            // still keeps it.
            SaveDockLayout();

            // Assert the ui item state is closed as well.
            // NOTE: Do not use pane state to determine this as the pane does not have to
            // be closed to be hidden. E.g. AutoHidden control panes are technically still open.
            UpdatePaneStateToolCheckedState(panelType, !pane.Closed);
            return !pane.Closed;
        }

        /// <summary>
        /// Gets the corresponding ui item to a control pane and configures it digitally accordingly.
        /// This is used when an action has modified the visibility of the pane itself.
        /// </summary>
        /// <param name="pane">The pane to use to update a ui item checkbox with.</param>
        internal void UpdatePaneStateToolCheckedState(DockableControlPane pane)
        {
            Trace.LogEnter("WorklistDockContainer", "UpdatePaneStateToolCheckedState");

            // Nothing is done until the main toolbar controller is attached, because there are no
            // menu tools to update before then.
            if (pane == null || !MainToolbarController.IsAttached)
            {
                return;
            }

            try
            {
                // The key is parsed case-insensitively back into the enum. A key that does not
                // name a WorklistPanelType throws, and the catch ignores the pane.
                WorklistPanelType panelType = (WorklistPanelType)System.Enum.Parse(typeof(WorklistPanelType), pane.Key, true);
                UpdatePaneStateToolCheckedState(panelType, !pane.Closed);
            }
            catch
            {
                // Dead end
            }
        }

        /// <summary>
        /// Gets the corresponding ui item to a control pane and configures it digitally accordingly.
        /// This is used when an action has modified the visibility of the pane itself.
        /// </summary>
        /// <param name="panelType">The type of the pane to target.</param>
        /// <param name="isVisible">The new visibility state of the pane.</param>
        private void UpdatePaneStateToolCheckedState(WorklistPanelType panelType, bool isVisible)
        {
            Trace.LogEnter("WorklistDockContainer", "UpdatePaneStateToolCheckedState", "panelType = {0}, isVisible = {1}", panelType, isVisible);

            if (!MainToolbarController.IsAttached)
            {
                return;
            }

            try
            {
                // Only panel types that have a view menu item get a functionality ID. All others
                // return null and are skipped.
                FunctionalityID funcID = GetFuncIDFromPanelType(panelType);
                // Writes only when the menu tool is visible and its checked state differs from the
                // pane. Repeated PaneDisplayed or PaneHidden events therefore cause no extra
                // toolbar updates and no extra preference writes.
                if (funcID != null
                    && MainToolbarController.getStateToolVisibleState(funcID.ID)
                    && MainToolbarController.getStateToolCheckedState(funcID.ID) != isVisible)
                {
                    MainToolbarController.setStateToolCheckedState(funcID.ID, isVisible, false, true);
                    // Update the user roles configuration with the new visibility
                    LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, funcID.LocalizationID, isVisible);
                }

            }
            catch
            {
                // Dead end
            }
        }

        /// <summary>
        /// Retrieves the functionalityId corresponding to the panelType.
        /// </summary>
        /// <param name="panelType">Pane controll to retrieve a matching functionalityId for</param>
        /// <returns>The functionality ID corresponding to the pane controll.</returns>
        private FunctionalityID GetFuncIDFromPanelType(WorklistPanelType panelType)
        {
            Trace.LogEnter("WorklistDockContainer", "GetFuncIDFromPanelType", "{0}", panelType);

            // Only the devices tree, folder tree and upload queue have view menu entries. The main
            // grid, filter, waiting list and speech recognition panes fall to the default case.
            switch (panelType)
            {
                case WorklistPanelType.DevicesTree:
                    return FunctionalityID.MNU_VIEW_DEVICES_TREE;
                case WorklistPanelType.FolderTree:
                    return FunctionalityID.MNU_VIEW_TREE;
                case WorklistPanelType.UploadQueue:
                    return FunctionalityID.MNU_VIEW_UPLOAD_QUEUE;
                default:
                    //No item configured for these panels
                    return null;
            }
        }

        /// <summary>
        /// Deselects the rows in the file queue
        /// </summary>
        private void OnQueuePanelRowsSelected()
        {
            Trace.LogEnter("WorklistDockContainer", "OnQueuePanelRowsSelected");

            // Clears every selected row in the file grid held by FileListController.
            FileListController.Instance.FileListGrid.SelectedRows.Clear();
        }

        /// <summary>
        /// Initializes the upload queue ui
        /// </summary>
        /// <param name="pane">The pane in which the upload queue ui is placed in</param>
        internal void InitializeUploadQueueUI(DockableControlPane pane)
        {
            Trace.LogEnter("WorklistDockContainer", "InitializeUploadQueueUI");

            // Guarded so that repeated initialization, such as a reset followed by another
            // InitializeDockablePanes, never adds a second upload queue panel to the placeholder.
            if (panUploadQueue == null)
            {
                panUploadQueue = new UploadQueuePanel();
                // The panel is bound to the web drive uploader's upload queue data set before it
                // is added to the control tree.
                panUploadQueue.Initialize(WebDriveQueueUploader.I.UploadQueueDataSet);
                panUploadQueue.Name = "panUploadQueue";
                panPlaceholderUploadQueue.Controls.Add(panUploadQueue);
                // Fills the placeholder, which is the control the dock pane hosts, so the real
                // panel sizes with the pane.
                panUploadQueue.Dock = DockStyle.Fill;

                pane.Text = WLStrings.ResourceManager.GetString(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE.LocalizationID).Replace("&", "");
            }
        }

        // Event handling

        /// <summary>
        /// Handles the FilterOptionsSelected event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void panFilter_FilterOptionsSelected(object sender, System.EventArgs e)
        {
            Trace.LogEnter("WorklistDockContainer", "panFilter_FilterOptionsSelected");
            // Opens the general settings dialog on its Filters node.
            UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.Filters);
        }

        /// <summary>
        /// Handles the BeforeDockChange event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void dockManager_BeforeDockChange(object sender, BeforeDockChangeEventArgs e)
        {
            // Catch all errors to not accidentially loose control pane on drag - Just block all the action
            try
            {
                // Moving a pane into a group is cancelled whenever that group already contains the
                // main grid, folder tree or devices tree. Those three therefore never end up in a
                // shared tab group.
                if (e.ChangeType == DockChangeType.MoveToGroup)
                {
                    e.Cancel = e.Parent.Contains(dockManager.ControlPanes[WorklistPanelType.MainGrid.ToString()], false)
                        || e.Parent.Contains(dockManager.ControlPanes[WorklistPanelType.FolderTree.ToString()], false)
                        || e.Parent.Contains(dockManager.ControlPanes[WorklistPanelType.DevicesTree.ToString()], false);
                }
                else if (e.NewDockedLocation == DockedLocation.Floating)
                {
                    // Not allowed to undock as floating
                    e.Cancel = true;
                }
            }
            catch
            {
                // Dead end
            }
        }

        /// <summary>
        /// Handles the AfterDockChange event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void dockManager_AfterDockChange(object sender, PaneEventArgs e)
        {
            Trace.LogEnter("WorklistDockContainer", "dockManager_AfterDockChange");
        }

        /// <summary>
        /// Handles the PaneDisplayed event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void dockManager_PaneDisplayed(object sender, PaneDisplayedEventArgs e)
        {
            Trace.LogEnter("WorklistDockContainer", "dockManager_PaneDisplayed");
            UpdatePaneStateToolCheckedState(e.Pane);
        }

        /// <summary>
        /// Handles the PaneHidden event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void dockManager_PaneHidden(object sender, PaneHiddenEventArgs e)
        {
            Trace.LogEnter("WorklistDockContainer", "dockManager_PaneHidden");
            UpdatePaneStateToolCheckedState(e.Pane);
        }

        /// <summary>
        /// Handles the move over event which is used to retrieive tooltip text for headers
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameter.</param>
        private void griFileList_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Calls this container's own OnMouseMove with the grid's event arguments before the
            // header check.
            base.OnMouseMove(e);

            try
            {
                // Uses the last UI element the mouse entered in the grid. When that is a child of
                // a header, such as its caption text, the header ancestor is found instead.
                UIElement elem = griFileList.DisplayLayout.UIElement.LastElementEntered;

                HeaderUIElement header = elem as HeaderUIElement;

                if (header == null && elem != null)
                {
                    header = elem.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;
                }

                UltraGridColumn col = null;

                if (header != null)
                {
                    col = (UltraGridColumn)header.GetContext(typeof(UltraGridColumn));
                }

                // Only the column keyed "QueuedForRecognitionBy" gets a tooltip, and the tooltip
                // is its full header caption. Other columns are left unchanged.
                if (col != null && col.Key == "QueuedForRecognitionBy")
                {
                    col.Header.ToolTipText = col.Header.Caption;
                }
            }
            catch
            {
                // Dead end
            }
        }

        /// <summary>
        /// Reinitialize the file list grid.
        /// Useful when the theme has changed because the grid is only initialized at the first launch.
        /// </summary>
        internal void ReinitializeFileListGrid()
        {
            Trace.LogEnter("WorklistDockContainer", "ReinitializeFileListGrid");

            // The old grid is detached from its panel before it is disposed, so the panel never
            // holds a disposed child.
            panFileList.Controls.Remove(griFileList);

            using (griFileList)
            {
                // Data set handlers are unregistered before disposal so the old grid stops
                // receiving data updates after the replacement takes over.
                griFileList.UnregisterDataSetEventHandlers();
                try
                {
                    griFileList.MouseMove -= griFileList_MouseMove;
                }
                catch
                {
                    // Dead end
                }
            }

            // From here on FileGrid returns the new instance. Callers that kept a reference to the
            // old grid hold a disposed control and must read FileGrid again.
            griFileList = null;
            griFileList = new FileListGrid();

            panFileList.Controls.Add(griFileList);

            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            // These property and appearance settings repeat the designer setup of the grid,
            // because the new instance starts with default settings.
            this.griFileList.AllowDrop = true;
            this.griFileList.AutoApplySorting = true;
            this.griFileList.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
            this.griFileList.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
            appearance.BorderAlpha = Alpha.Opaque;
            appearance.ForceApplyResources = "FontData|";
            this.griFileList.DisplayLayout.Override.CellAppearance = appearance;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            appearance2.ForceApplyResources = "FontData|";
            this.griFileList.DisplayLayout.Override.RowAppearance = appearance2;
            this.griFileList.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            this.griFileList.GridLinesVisible = false;
            this.griFileList.Name = "griFileList";
            // Re-attaches the header tooltip handler that was detached from the old grid.
            this.griFileList.MouseMove += new MouseEventHandler(this.griFileList_MouseMove);

            ((Infragistics.Win.ISupportStyling)(this.griFileList)).StyleLibraryName = "NEWSTYLESET";
            ((Infragistics.Win.ISupportStyling)(this.griFileList)).UseAppStyling = true;
            ((Infragistics.Win.ISupportStyling)(this.griFileList)).StyleSetName = "FILELISTGRID";
            this.griFileList.TabStop = true;

            // Initialize runs last, after the grid is in the control tree and fully configured.
            griFileList.Initialize();
        }

        // properties.

        /// <summary>
        /// Gets the folder tree panel in the main worklist form.
        /// </summary>
        internal FolderTreePanel FolderTree
        {
            get { return this.panFolderTree; }
        }

        /// <summary>
        /// Gets the devices tree panel in the main worklist form.
        /// </summary>
        internal FolderTreePanel DevicesTree
        {
            get { return this.panDevicesTree; }
        }

        /// <summary>
        /// Gets the list of files from the device and the server.
        /// </summary>
        internal FileListGrid FileGrid
        {
            // Returns the current grid instance, which ReinitializeFileListGrid replaces.
            get { return this.griFileList; }
        }

        /// <summary>
        /// Gets the users dock manager.
        /// </summary>
        internal UltraDockManager DockManager
        {
            get { return this.dockManager; }
        }

        /// <summary>
        /// Gets the label on the top of the result grid.
        /// </summary>
        internal Infragistics.Win.Misc.UltraLabel GridCaption
        {
            get { return this.lblGridCaption; }
        }

        /// <summary>
        /// Gets the pane in which the upload queue panes is displayed.
        /// </summary>
        internal UploadQueuePanel UploadQueuePanel
        {
            // Null until InitializeUploadQueueUI has built the panel during pane initialization.
            get { return this.panUploadQueue; }
        }

        /// <summary>
        /// Sets the grid caption image tooltip.
        /// </summary>
        internal void SetGridCaptionImageTooltip(string toolTipText)
        {
            // Shares the caption tooltip instance, so InitializeGridCaptionTooltip must have run
            // first.
            ttGridLabelTip.SetToolTip(this.picGridCaptionImage, toolTipText);
        }

        /// <summary>
        /// Clean-up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The components container owns the dock manager, which was created with it.
                components.Dispose();
            }

            // Disposes the child control tree, including the upload queue panel that was added to
            // its placeholder at run time.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Init Component workListMainForm
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorklistDockContainer));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneLeft = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("9316f937-edba-4e7c-8c79-00f80f42c69d"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("29ddeacf-50cc-4712-ae4b-88acff9d9874"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("9316f937-edba-4e7c-8c79-00f80f42c69d"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("03dcec08-fe32-4971-b413-5965de3b83c4"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("9316f937-edba-4e7c-8c79-00f80f42c69d"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneRight = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("56cf5dba-d4eb-4b17-969f-0fca0483c300"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("17cb9036-3db0-4185-8d7f-5cad5fb59b34"), new System.Guid("9bc84874-c188-4015-86eb-6450413beb3e"), -1, new System.Guid("56cf5dba-d4eb-4b17-969f-0fca0483c300"), 0);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane4 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("8f2374c1-566a-408f-845d-447ffe1867ce"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("56cf5dba-d4eb-4b17-969f-0fca0483c300"), -1);
            Infragistics.Win.UltraWinDock.DockableGroupPane dockableGroupPane1 = new Infragistics.Win.UltraWinDock.DockableGroupPane(new System.Guid("3a840720-c315-482f-9b0e-086f714d121f"), new System.Guid("116a9605-2149-4567-81c8-f340450cecbb"), -1, new System.Guid("56cf5dba-d4eb-4b17-969f-0fca0483c300"), -1);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane5 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("e2e34ff2-d872-40d7-aaa1-f564893aa74e"), new System.Guid("116a9605-2149-4567-81c8-f340450cecbb"), -1, new System.Guid("3a840720-c315-482f-9b0e-086f714d121f"), 3);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane6 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b247280b-ddcd-42d7-80be-e44a00e3f65f"), new System.Guid("5a7c3dde-1313-49b2-a9ab-1a5fffbc8644"), -1, new System.Guid("3a840720-c315-482f-9b0e-086f714d121f"), 4);
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane7 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("d236b18d-300a-4ec3-8c39-8a1b0db27f5d"), new System.Guid("09137323-f3c2-46ee-9c4b-0d1896f73c94"), -1, new System.Guid("3a840720-c315-482f-9b0e-086f714d121f"), 1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneBottom = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("09137323-f3c2-46ee-9c4b-0d1896f73c94"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneBottom2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("5a7c3dde-1313-49b2-a9ab-1a5fffbc8644"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneBottom3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("9bc84874-c188-4015-86eb-6450413beb3e"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPaneBottom4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("116a9605-2149-4567-81c8-f340450cecbb"));
            this.panFolderTree = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.FolderTree.FolderTreePanel();
            this.panDevicesTree = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.FolderTree.FolderTreePanel();
            this.panPlaceholderFilter = new System.Windows.Forms.Panel();
            this.panGrid = new System.Windows.Forms.Panel();
            this.panGridHeader = new System.Windows.Forms.Panel();
            this.lblGridCaption = new Infragistics.Win.Misc.UltraLabel();
            this.picGridCaptionImage = new System.Windows.Forms.PictureBox();
            this.lblGridCaptionHorizSeparator = new Infragistics.Win.Misc.UltraLabel();
            this.panFileList = new System.Windows.Forms.Panel();
            this.lblFolderNotAvailable = new Infragistics.Win.Misc.UltraLabel();
            this.griFileList = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.FileListGrid();
            this.panPlaceholderWaitingList = new System.Windows.Forms.Panel();
            this.panPlaceholderUploadQueue = new System.Windows.Forms.Panel();
            this.panPlaceholderSpeechRecognition = new System.Windows.Forms.Panel();
            this.SB = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.dockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._SpecialMinimizableFormUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SpecialMinimizableFormUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SpecialMinimizableFormUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SpecialMinimizableFormUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SpecialMinimizableFormAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow7 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow6 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this._WorklistDockContainerUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._WorklistDockContainerUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._WorklistDockContainerUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._WorklistDockContainerUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea7 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.panGrid.SuspendLayout();
            this.panGridHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picGridCaptionImage)).BeginInit();
            this.panFileList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griFileList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.windowDockingArea5.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow4.SuspendLayout();
            this.dockableWindow7.SuspendLayout();
            this.dockableWindow6.SuspendLayout();
            this.dockableWindow3.SuspendLayout();
            this.dockableWindow5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panFolderTree
            // 
            this.panFolderTree.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panFolderTree, "panFolderTree");
            this.panFolderTree.Name = "panFolderTree";
            // 
            // panDevicesTree
            // 
            this.panDevicesTree.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panDevicesTree, "panDevicesTree");
            this.panDevicesTree.Name = "panDevicesTree";
            // 
            // panPlaceholderFilter
            // 
            this.panPlaceholderFilter.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.panPlaceholderFilter, "panPlaceholderFilter");
            this.panPlaceholderFilter.Name = "panPlaceholderFilter";
            // 
            //panGrid
            //
            this.panGrid.Controls.Add(this.panGridHeader);
            this.panGrid.Controls.Add(this.panFileList);
            resources.ApplyResources(this.panGrid, "panGrid");
            this.panGrid.Name = "panGrid";
            // 
            // panGridHeader
            //
            this.panGridHeader.Controls.Add(this.lblGridCaption);
            this.panGridHeader.Controls.Add(this.picGridCaptionImage);
            this.panGridHeader.Controls.Add(this.lblGridCaptionHorizSeparator);
            this.panGridHeader.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            resources.ApplyResources(this.panGridHeader, "panGridHeader");
            this.panGridHeader.Name = "panGridHeader";
            // 
            // lblGridCaption
            //
            appearance4.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            appearance4.BorderColor = System.Drawing.Color.FromArgb(185, 185, 185);
            appearance4.ForeColor = System.Drawing.Color.FromArgb(93, 93, 93);
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "FontData|";
            this.lblGridCaption.Appearance = appearance4;
            resources.ApplyResources(this.lblGridCaption, "lblGridCaption");
            this.lblGridCaption.Name = "lblGridCaption";
            // 
            // picGridCaptionImage
            //
            resources.ApplyResources(this.picGridCaptionImage, "picGridCaptionImage");
            this.picGridCaptionImage.Name = "picGridCaptionImage";
            this.picGridCaptionImage.TabStop = false;

            // 
            // lblGridCaptionHorizSeparator
            //
            appearance1.BorderColor = Color.FromArgb(75, 150, 204);
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.lblGridCaptionHorizSeparator.Appearance = appearance1;
            this.lblGridCaptionHorizSeparator.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.lblGridCaptionHorizSeparator, "lblGridCaptionHorizSeparator");
            this.lblGridCaptionHorizSeparator.Name = "lblGridCaptionHorizSeparator";
            this.lblGridCaptionHorizSeparator.Padding = new System.Drawing.Size(10, 0);
            // 
            // panFileList
            //
            resources.ApplyResources(this.panFileList, "panFileList");
            this.panFileList.Controls.Add(this.lblFolderNotAvailable);
            this.panFileList.Controls.Add(this.griFileList);
            this.panFileList.Name = "panFileList";
            // 
            // lblFolderNotAvailable
            // 
            resources.ApplyResources(this.lblFolderNotAvailable, "lblFolderNotAvailable");
            this.lblFolderNotAvailable.Name = "lblFolderNotAvailable";
            // 
            // griFileList
            // 
            this.griFileList.AllowDrop = true;
            resources.ApplyResources(this.griFileList, "griFileList");
            this.griFileList.AutoApplySorting = true;
            this.griFileList.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.griFileList.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            appearance6.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            resources.ApplyResources(appearance6, "appearance6");
            appearance6.ForceApplyResources = "FontData|";
            this.griFileList.DisplayLayout.Override.CellAppearance = appearance6;
            appearance7.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            resources.ApplyResources(appearance7, "appearance7");
            appearance7.ForceApplyResources = "FontData|";
            this.griFileList.DisplayLayout.Override.RowAppearance = appearance7;
            this.griFileList.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.griFileList.GridLinesVisible = false;
            this.griFileList.Name = "griFileList";
            this.griFileList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.griFileList_MouseMove);
            // 
            // panWaitingList
            //
            resources.ApplyResources(this.panPlaceholderWaitingList, "panPlaceholderWaitingList");
            this.panPlaceholderWaitingList.Name = "panPlaceholderWaitingList";
            // 
            // panUploadQueue
            //
            this.panPlaceholderUploadQueue.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panPlaceholderUploadQueue, "panPlaceholderUploadQueue");
            this.panPlaceholderUploadQueue.Name = "panPlaceholderUploadQueue";
            // 
            // panSpeechRecognition
            //
            resources.ApplyResources(this.panPlaceholderSpeechRecognition, "panPlaceholderSpeechRecognition");
            this.panPlaceholderSpeechRecognition.Name = "panPlaceholderSpeechRecognition";
            // 
            // SB
            // 
            resources.ApplyResources(this.SB, "SB");
            this.SB.Name = "SB";
            // 
            // dockManager
            // 
            this.dockManager.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Rounded4;
            this.dockManager.CompressUnpinnedTabs = false;
            this.dockManager.DefaultGroupSettings.TabSizing = Infragistics.Win.UltraWinTabs.TabSizing.Fixed;
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.dockManager.DefaultPaneSettings.CaptionAppearance = appearance5;
            dockAreaPaneLeft.DockedBefore = new System.Guid("56cf5dba-d4eb-4b17-969f-0fca0483c300");
            dockAreaPaneLeft.Key = "Left";
            dockableControlPane1.Control = this.panFolderTree;
            dockableControlPane1.MinimumSize = new System.Drawing.Size(150, 0);
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(3, 17, 200, 322);
            dockableControlPane1.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 170);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockableControlPane2.Control = this.panDevicesTree;
            dockableControlPane2.MinimumSize = new System.Drawing.Size(100, 100);
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 358, 200, 100);
            dockableControlPane2.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 30);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            dockAreaPaneLeft.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
            dockAreaPaneLeft.Size = new System.Drawing.Size(196, 610);
            dockAreaPaneRight.DockedBefore = new System.Guid("09137323-f3c2-46ee-9c4b-0d1896f73c94");
            dockableControlPane3.Closed = true;
            dockableControlPane3.Control = this.panPlaceholderFilter;
            dockableControlPane3.MinimumSize = new System.Drawing.Size(350, 110);
            dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(1, 0, 577, 100);
            dockableControlPane3.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane3.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane3.Settings.PaddingTop = 0;
            dockableControlPane3.Size = new System.Drawing.Size(100, 61);
            resources.ApplyResources(dockableControlPane3, "dockableControlPane3");
            dockableControlPane4.Control = this.panGrid;
            dockableControlPane4.MinimumSize = new System.Drawing.Size(450, 150);
            dockableControlPane4.OriginalControlBounds = new System.Drawing.Rectangle(1, 143, 573, 100);
            dockableControlPane4.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowDragging = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Settings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
            dockableControlPane4.Settings.ShowCaption = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane4.Size = new System.Drawing.Size(100, 117);
            resources.ApplyResources(dockableControlPane4, "dockableControlPane4");
            dockableGroupPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockableControlPane5.Closed = true;
            dockableControlPane5.Control = this.panPlaceholderWaitingList;
            dockableControlPane5.MinimumSize = new System.Drawing.Size(300, 100);
            dockableControlPane5.OriginalControlBounds = new System.Drawing.Rectangle(5, 178, 718, 220);
            dockableControlPane5.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane5.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane5.Settings.PaddingTop = 0;
            dockableControlPane5.Size = new System.Drawing.Size(100, 61);
            resources.ApplyResources(dockableControlPane5, "dockableControlPane5");
            dockableControlPane6.Closed = true;
            dockableControlPane6.Control = this.panPlaceholderUploadQueue;
            dockableControlPane6.MinimumSize = new System.Drawing.Size(350, 220);
            dockableControlPane6.OriginalControlBounds = new System.Drawing.Rectangle(8, 8, 350, 175);
            dockableControlPane6.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane6.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane6.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane6, "dockableControlPane6");
            dockableControlPane7.Closed = true;
            dockableControlPane7.Control = this.panPlaceholderSpeechRecognition;
            dockableControlPane7.MinimumSize = new System.Drawing.Size(450, 280);
            dockableControlPane7.OriginalControlBounds = new System.Drawing.Rectangle(6, 315, 579, 280);
            dockableControlPane7.Settings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane7.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane7.Settings.PaddingTop = 0;
            dockableControlPane7.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane7, "dockableControlPane7");
            dockableGroupPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane5,
            dockableControlPane6,
            dockableControlPane7});
            dockableGroupPane1.Size = new System.Drawing.Size(100, 101);
            dockAreaPaneRight.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3,
            dockableControlPane4,
            dockableGroupPane1});
            dockAreaPaneRight.SelectedTabIndex = 1;
            dockAreaPaneRight.Size = new System.Drawing.Size(669, 610);
            dockAreaPaneRight.UnfilledSize = new System.Drawing.Size(669, 414);
            dockAreaPaneBottom.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPaneBottom.DockedBefore = new System.Guid("5a7c3dde-1313-49b2-a9ab-1a5fffbc8644");
            dockAreaPaneBottom.FloatingLocation = new System.Drawing.Point(193, 339);
            dockAreaPaneBottom.Size = new System.Drawing.Size(669, 196);
            dockAreaPaneBottom2.DockedBefore = new System.Guid("9bc84874-c188-4015-86eb-6450413beb3e");
            dockAreaPaneBottom2.FloatingLocation = new System.Drawing.Point(223, 621);
            dockAreaPaneBottom2.Size = new System.Drawing.Size(669, 196);
            dockAreaPaneBottom2.UnfilledSize = new System.Drawing.Size(669, 414);
            dockAreaPaneBottom3.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPaneBottom3.DockedBefore = new System.Guid("116a9605-2149-4567-81c8-f340450cecbb");
            dockAreaPaneBottom3.FloatingLocation = new System.Drawing.Point(518, 116);
            dockAreaPaneBottom3.Size = new System.Drawing.Size(669, 140);
            dockAreaPaneBottom4.FloatingLocation = new System.Drawing.Point(273, 567);
            dockAreaPaneBottom4.Size = new System.Drawing.Size(669, 131);
            dockAreaPaneBottom4.UnfilledSize = new System.Drawing.Size(669, 414);
            this.dockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPaneLeft,
            dockAreaPaneRight,
            dockAreaPaneBottom,
            dockAreaPaneBottom2,
            dockAreaPaneBottom3,
            dockAreaPaneBottom4});
            this.dockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.OutlineSolid;
            this.dockManager.HostControl = this;
            this.dockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.MaintainTabGroups;
            this.dockManager.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.dockManager.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.dockManager.AfterDockChange += new Infragistics.Win.UltraWinDock.PaneEventHandler(this.dockManager_AfterDockChange);
            this.dockManager.BeforeDockChange += new Infragistics.Win.UltraWinDock.BeforeDockChangeEventHandler(this.dockManager_BeforeDockChange);
            this.dockManager.PaneDisplayed += new Infragistics.Win.UltraWinDock.PaneDisplayedEventHandler(this.dockManager_PaneDisplayed);
            this.dockManager.PaneHidden += new Infragistics.Win.UltraWinDock.PaneHiddenEventHandler(this.dockManager_PaneHidden);
            // 
            // _SpecialMinimizableFormUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._SpecialMinimizableFormUnpinnedTabAreaLeft, "_SpecialMinimizableFormUnpinnedTabAreaLeft");
            this._SpecialMinimizableFormUnpinnedTabAreaLeft.Name = "_SpecialMinimizableFormUnpinnedTabAreaLeft";
            this._SpecialMinimizableFormUnpinnedTabAreaLeft.Owner = this.dockManager;
            // 
            // _SpecialMinimizableFormUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._SpecialMinimizableFormUnpinnedTabAreaRight, "_SpecialMinimizableFormUnpinnedTabAreaRight");
            this._SpecialMinimizableFormUnpinnedTabAreaRight.Name = "_SpecialMinimizableFormUnpinnedTabAreaRight";
            this._SpecialMinimizableFormUnpinnedTabAreaRight.Owner = this.dockManager;
            // 
            // _SpecialMinimizableFormUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._SpecialMinimizableFormUnpinnedTabAreaTop, "_SpecialMinimizableFormUnpinnedTabAreaTop");
            this._SpecialMinimizableFormUnpinnedTabAreaTop.Name = "_SpecialMinimizableFormUnpinnedTabAreaTop";
            this._SpecialMinimizableFormUnpinnedTabAreaTop.Owner = this.dockManager;
            // 
            // _SpecialMinimizableFormUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._SpecialMinimizableFormUnpinnedTabAreaBottom, "_SpecialMinimizableFormUnpinnedTabAreaBottom");
            this._SpecialMinimizableFormUnpinnedTabAreaBottom.Name = "_SpecialMinimizableFormUnpinnedTabAreaBottom";
            this._SpecialMinimizableFormUnpinnedTabAreaBottom.Owner = this.dockManager;
            // 
            // _SpecialMinimizableFormAutoHideControl
            // 
            resources.ApplyResources(this._SpecialMinimizableFormAutoHideControl, "_SpecialMinimizableFormAutoHideControl");
            this._SpecialMinimizableFormAutoHideControl.Name = "_SpecialMinimizableFormAutoHideControl";
            this._SpecialMinimizableFormAutoHideControl.Owner = this.dockManager;
            // 
            // windowDockingArea5
            // 
            this.windowDockingArea5.Controls.Add(this.dockableWindow1);
            this.windowDockingArea5.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea5, "windowDockingArea5");
            this.windowDockingArea5.Name = "windowDockingArea5";
            this.windowDockingArea5.Owner = this.dockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.panFolderTree);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.dockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.panDevicesTree);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.dockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow4);
            this.windowDockingArea1.Controls.Add(this.dockableWindow7);
            this.windowDockingArea1.Controls.Add(this.dockableWindow6);
            this.windowDockingArea1.Controls.Add(this.dockableWindow3);
            this.windowDockingArea1.Controls.Add(this.dockableWindow5);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.dockManager;
            // 
            // dockableWindow4
            // 
            this.dockableWindow4.Controls.Add(this.panPlaceholderFilter);
            resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
            this.dockableWindow4.Name = "dockableWindow4";
            this.dockableWindow4.Owner = this.dockManager;
            // 
            // dockableWindow7
            // 
            this.dockableWindow7.Controls.Add(this.panGrid);
            resources.ApplyResources(this.dockableWindow7, "dockableWindow7");
            this.dockableWindow7.Name = "dockableWindow7";
            this.dockableWindow7.Owner = this.dockManager;
            // 
            // dockableWindow6
            // 
            this.dockableWindow6.Controls.Add(this.panPlaceholderWaitingList);
            resources.ApplyResources(this.dockableWindow6, "dockableWindow6");
            this.dockableWindow6.Name = "dockableWindow6";
            this.dockableWindow6.Owner = this.dockManager;
            // 
            // dockableWindow3
            // 
            this.dockableWindow3.Controls.Add(this.panPlaceholderUploadQueue);
            resources.ApplyResources(this.dockableWindow3, "dockableWindow3");
            this.dockableWindow3.Name = "dockableWindow3";
            this.dockableWindow3.Owner = this.dockManager;
            // 
            // dockableWindow5
            // 
            this.dockableWindow5.Controls.Add(this.panPlaceholderSpeechRecognition);
            resources.ApplyResources(this.dockableWindow5, "dockableWindow5");
            this.dockableWindow5.Name = "dockableWindow5";
            this.dockableWindow5.Owner = this.dockManager;
            // 
            // _WorklistDockContainerUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._WorklistDockContainerUnpinnedTabAreaLeft, "_WorklistDockContainerUnpinnedTabAreaLeft");
            this._WorklistDockContainerUnpinnedTabAreaLeft.Name = "_WorklistDockContainerUnpinnedTabAreaLeft";
            this._WorklistDockContainerUnpinnedTabAreaLeft.Owner = this.dockManager;
            // 
            // _WorklistDockContainerUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._WorklistDockContainerUnpinnedTabAreaRight, "_WorklistDockContainerUnpinnedTabAreaRight");
            this._WorklistDockContainerUnpinnedTabAreaRight.Name = "_WorklistDockContainerUnpinnedTabAreaRight";
            this._WorklistDockContainerUnpinnedTabAreaRight.Owner = this.dockManager;
            // 
            // _WorklistDockContainerUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._WorklistDockContainerUnpinnedTabAreaTop, "_WorklistDockContainerUnpinnedTabAreaTop");
            this._WorklistDockContainerUnpinnedTabAreaTop.Name = "_WorklistDockContainerUnpinnedTabAreaTop";
            this._WorklistDockContainerUnpinnedTabAreaTop.Owner = this.dockManager;
            // 
            // _WorklistDockContainerUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._WorklistDockContainerUnpinnedTabAreaBottom, "_WorklistDockContainerUnpinnedTabAreaBottom");
            this._WorklistDockContainerUnpinnedTabAreaBottom.Name = "_WorklistDockContainerUnpinnedTabAreaBottom";
            this._WorklistDockContainerUnpinnedTabAreaBottom.Owner = this.dockManager;
            // 
            // windowDockingArea2
            // 
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.dockManager;
            // 
            // windowDockingArea4
            // 
            resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
            this.windowDockingArea4.Name = "windowDockingArea4";
            this.windowDockingArea4.Owner = this.dockManager;
            // 
            // windowDockingArea3
            // 
            resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.dockManager;
            // 
            // windowDockingArea7
            // 
            resources.ApplyResources(this.windowDockingArea7, "windowDockingArea7");
            this.windowDockingArea7.Name = "windowDockingArea7";
            this.windowDockingArea7.Owner = this.dockManager;
            // 
            // WorklistDockContainer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._SpecialMinimizableFormAutoHideControl);
            this.Controls.Add(this._SpecialMinimizableFormUnpinnedTabAreaTop);
            this.Controls.Add(this._SpecialMinimizableFormUnpinnedTabAreaBottom);
            this.Controls.Add(this._SpecialMinimizableFormUnpinnedTabAreaLeft);
            this.Controls.Add(this._SpecialMinimizableFormUnpinnedTabAreaRight);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea5);
            this.Controls.Add(this._WorklistDockContainerUnpinnedTabAreaTop);
            this.Controls.Add(this._WorklistDockContainerUnpinnedTabAreaBottom);
            this.Controls.Add(this._WorklistDockContainerUnpinnedTabAreaLeft);
            this.Controls.Add(this._WorklistDockContainerUnpinnedTabAreaRight);
            this.Controls.Add(this.SB);
            this.Name = "WorklistDockContainer";
            this.panGrid.ResumeLayout(false);
            this.panGridHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picGridCaptionImage)).EndInit();
            this.panFileList.ResumeLayout(false);
            this.panFileList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griFileList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.windowDockingArea5.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow4.ResumeLayout(false);
            this.dockableWindow7.ResumeLayout(false);
            this.dockableWindow6.ResumeLayout(false);
            this.dockableWindow3.ResumeLayout(false);
            this.dockableWindow5.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
