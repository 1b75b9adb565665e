/*
 * Shows the rows of a DSMANUALSYNC dataset in a grid, lets the user give each row a destination
 * folder and preview the selected dictation or its instruction, then copies the synchronizable
 * files in one batch. The constructor binds the dataset, builds the grid layout and wires the
 * playback panel. Grid events then drive the flow: a pressed edit button opens the folder browser,
 * selection changes update the playback buttons and the info label, and the Synchronize button
 * copies the files. After the copy, the dataset is refreshed from the copy result and the rows
 * that remain are reported as failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using SelectType = Infragistics.Win.UltraWinGrid.SelectType;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets;
using WL = Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// GUI part of Manual synchronization.
    /// </summary>
    public class FrmManualSynchronization : FrmBase
    {
        /// <summary>
        /// Constants for dictation filter combo
        /// </summary>
        private const int DICTATION_FILTER_COMBO_OWN_DICTS_INDEX = 0;
        /// <summary>
        /// Index 0 makes the grid show the _ownDicts view and makes btnSynchronize_Click pass the
        /// active author profile name; any other index shows every row and passes an empty author.
        /// </summary>
        private const int DICTATION_FILTER_COMBO_ALL_DICTS_INDEX = 1;

        /// <summary>
        /// private members
        /// </summary>
        private DataView _ownDicts = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// private members
        /// </summary>
        private Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets.DSMANUALSYNC dsManualSync;
        /// <summary>
        /// Its data source is set only through bindNewGridDataSource, so every rebind also
        /// reapplies InitializeGridLayout, including value lists, widths and captions.
        /// </summary>
        private Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistGrid griFiles;
        private UltraLabel lblDescription;
        private UltraButton btnSynchronize;
        private UltraButton btnCancel;
        private UltraButton btnHelp;
        private UltraGroupBox ultraGroupBox1;
        /// <summary>
        /// Stays disabled until griFiles_AfterSelectChange finds exactly one playable row.
        /// </summary>
        private PlaybackPanel playbackPanel;
        private UltraGroupBox grpDictationInfo;
        private UltraLabel lblDictationInfo;
        /// <summary>
        /// InitializeDictationFilterCombo hides it, so its SelectedIndexChanged handler runs only
        /// if code changes the index.
        /// </summary>
        private ComboBox cmbDictationFilter;
        private UltraLabel lblDictationCountInfoCurrentUserText;
        private UltraLabel lblDictationCountInfoAllDictsText;


        /// <summary> Constructor </summary>
        /// <param name="dsFiles">Dataset contains the dictations, which will be inserted into the grid.</param>
        public FrmManualSynchronization(DSMANUALSYNC dsFiles)
        {
            Trace.LogEnter("FrmManualSynchronization", "FrmManualSynchronization");

            InitializeComponent();

            // Playback starts disabled because no row is selected yet.
            playbackPanel.PlaybackGroupEnabled = false;
            playbackPanel.Enabled = false;

            // The passed dataset replaces the designer-created instance, so every later lookup of
            // SYNCFILES reads the caller's data.
            dsManualSync = dsFiles;

            // Must run after dsManualSync is assigned, because the layout reads its column names
            // and existing destination folders.
            InitializeGridLayout();

            // The button follows the dataset's IsDestinationFolderProvided, and
            // SelectDestinationFolder checks it again after each folder choice.
            btnSynchronize.Enabled = dsManualSync.IsDestinationFolderProvided;

            // The handlers are attached before Initialize(false) is called on the panel.
            playbackPanel.CommonPlayButtonClick += new TemplatedVoidDelegate<bool>(OnCommonPlayBtnClick);
            playbackPanel.StopPlayback += new VoidDelegate(PlayStopToggleHelper.stop);
            playbackPanel.Initialize(false);

            lblDictationInfo.Appearance.Image = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.helpicon_14x14;
            // The info label is shown only when UpdateSelectedDictationInfo has a message for the
            // current selection.
            lblDictationInfo.Visible = false;

            InitializeDictationFiltering();

            this.HelpID = 117;
        }


        #region Dictation Filtering

        /// <summary>
        /// Initializes Dictation filtering.
        /// </summary>
        private void InitializeDictationFiltering()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeDictationFiltering");

            // The combo must be set up first, because it rebinds the grid; the labels are then
            // hidden and the info label is moved into their space.
            InitializeDictationFilterCombo();
            InitializeDictCountLabels();
        }

        /// <summary>
        /// Initializes Dictation filter combo.
        /// </summary>
        private void InitializeDictationFilterCombo()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeDictationFilterCombo");

            cmbDictationFilter.Visible = false;

            // Rebinding to the unfiltered DefaultView also runs InitializeGridLayout a second time
            // during construction.
            bindNewGridDataSource(dsManualSync.SYNCFILES.DefaultView);
        }

        /// <summary>
        /// Initializes the label of counting dictations.
        /// </summary>
        private void InitializeDictCountLabels()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeDictCountLabels");
            lblDictationCountInfoAllDictsText.Visible = false;
            lblDictationCountInfoCurrentUserText.Visible = false;
            // The info label moves up into the spot of the hidden count label.
            lblDictationInfo.Top = lblDictationCountInfoCurrentUserText.Top;
        }
        #endregion

        #region initialization of grid


        /// <summary>
        /// initializes grid layout
        /// </summary>
        private void InitializeGridLayout()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeGridLayout");

            // The shared template is copied first, so the overrides below take precedence over it.
            TemplateFormWrapper.I.CopyGridTemplate(griFiles);

            UltraGridLayout l = griFiles.DisplayLayout;

            l.Override.HeaderPlacement = HeaderPlacement.FixedOnTop;
            l.Override.RowAppearance.BackColor = Color.FromKnownColor(KnownColor.Window);
            l.Override.RowAlternateAppearance.BackColor = Color.AliceBlue;
            l.Override.TipStyleHeader = TipStyle.Hide;
            // Cells cannot be edited in place; the destination column changes only through the
            // edit button and SelectDestinationFolder.
            l.Override.AllowUpdate = DefaultableBoolean.False;
            l.Override.SelectTypeCell = SelectType.ExtendedAutoDrag;
            l.Override.SelectTypeRow = SelectType.ExtendedAutoDrag;
            // Row and cell errors on the data rows are shown in the grid; SelectDestinationFolder
            // clears them once a folder is set.
            l.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            l.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            //First column is encrypted symbol
            UltraGridColumn ugc = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_ENCRYPTEDColumn.ColumnName];
            // The header image replaces the visible caption, because the caption text is drawn in
            // a transparent color.
            ugc.Header.VisiblePosition = 0;
            ugc.Header.Caption = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.SR_EXCL_REASON_ENCRYPTED_FILE;
            ugc.Header.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnDictationEncrypted;
            ugc.Header.Appearance.ImageHAlign = HAlign.Center;
            ugc.Header.Appearance.ForeColor = Color.Transparent;
            ugc.LockedWidth = true;
            try
            {
                // The width comes from the header icon, e.g. a 16-pixel icon gives (int)(16 × 2.3)
                // + 10 = 36 + 10 = 46. If the image is missing, the cast yields null, the
                // exception is swallowed and the width stays unchanged.
                ugc.Width = (int)((ugc.Header.Appearance.Image as System.Drawing.Image).Width * 2.3f) + 10;
            }
            catch { }

            //valueList for encrypted column
            ValueList vl0 = new ValueList();
            // Maps the boolean cell value to a picture: false shows no image and true shows the
            // encrypted icon.
            ValueListItem l0_0 = vl0.ValueListItems.Add(false);
            l0_0.Appearance.Image = null;

            l0_0 = vl0.ValueListItems.Add(true);
            try
            {
                l0_0.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnDictationEncrypted;
                l0_0.Appearance.ImageHAlign = HAlign.Center;
            }
            catch { }
            vl0.DisplayStyle = ValueListDisplayStyle.DataValueAndPicture;
            ugc.ValueList = vl0;

            //Destination column
            UltraGridColumn ugcc = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName];
            ugcc.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;
            ugcc.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // The destination cell shows an edit button; griFiles_MouseDown detects when it is
            // pressed and opens the folder browser.
            ugcc.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;

            Infragistics.Win.Appearance vlapp = new Infragistics.Win.Appearance();
            vlapp.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.BrowseButton;
            vlapp.ImageHAlign = HAlign.Center;
            ugcc.CellButtonAppearance = vlapp;

            // Each layout pass attaches a new, empty value list to the destination column, so the
            // items below are rebuilt for the current rows.
            vl0 = AddDestinationFolderValueList();
            // Adds an item for every existing destination so that the cell shows the root folder's
            // name and icon instead of the raw path. Rows without a destination get no item.
            foreach (DSMANUALSYNC.SYNCFILESRow dsr in dsManualSync.SYNCFILES.Rows)
            {
                if (!string.IsNullOrEmpty(dsr.SYNC_DESTINATIONFOLDER))
                {
                    // The first preferred physical folder whose path starts with the destination,
                    // compared case-insensitively, is used. If no root matches, the row gets no
                    // item and shows its raw value.
                    foreach (FolderNodeBase folderNodeBase in FolderTreeController.PreferredTreeNodes)
                    {
                        if (folderNodeBase is PhysFolderNode)
                        {
                            PhysFolderNode pNode = folderNodeBase as PhysFolderNode;
                            if (dsr.SYNC_DESTINATIONFOLDER.ToLower().StartsWith(pNode.FolderPath.ToLower()))
                            {
                                System.Drawing.Image x = pNode.Image;
                                // Icons wider than 16 pixels are passed to ImageHelper.CutImage
                                // with their width minus 16, e.g. 32 becomes 16.
                                if (x != null && x.Width > 16)
                                {
                                    x = ImageHelper.CutImage(x, x.Width - 16, 0);
                                }
                                AddDestinationFolderValueListItem(vl0, pNode.FolderPath.ToLower(), dsr.SYNC_DESTINATIONFOLDER, pNode.BaseText, x);
                                break;
                            }
                        }
                    }
                }
            }

            //some colummns width optimization
            UltraGridColumn ugc2 = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_AUTHORColumn.ColumnName];
            // Setting the minimum, maximum and width to the same value fixes the author column at
            // 75.
            ugc2.MinWidth = ugc2.MaxWidth = ugc2.Width = 75;
            ugc2 = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_STATEColumn.ColumnName];
            ugc2.MinWidth = ugc2.MaxWidth = ugc2.Width = 150;

            //Status must show icons
            vl0 = new ValueList();
            // Each Status enum value becomes a value list item that maps the stored value to its
            // identifier text.
            foreach (IEnumDescription i in DictContWrapper.getDictationPropertyInfoObject(
                "Status").EnumValues)
            {
                ValueListItem vli = new ValueListItem(i.Value, i.Identifier);
                vl0.ValueListItems.Add(vli);
            }
            // At this point ugc2 refers to the state column, so the list is attached there.
            ugc2.ValueList = vl0;

            //other
            UltraGridColumn ugc3 = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_FILELENGTHColumn.ColumnName];
            ugc3.MinWidth = ugc3.MaxWidth = ugc3.Width = 65;

            // The instruction path column is hidden, but griFiles_AfterSelectChange still uses it
            // to decide whether instruction playback is enabled.
            l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_SPECINSTR_FILEPATHColumn.ColumnName].Hidden = true;
            l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Width = 90;
            // Column captions are looked up in the worklist string resources, keyed by the dataset
            // column names.
            GridHelper.setGridDBColumnCaptions(griFiles, WL.WLStrings.ResourceManager);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set description for the current synchronization process (online/offline).
        /// </summary>
        internal string Description { set { lblDescription.Text = value; } }

        #endregion

        #region Functions

        /// <summary>
        /// Updates the information label during selecting dictations.
        /// </summary>
        private void UpdateSelectedDictationInfo()
        {
            Trace.LogEnter("FrmManualSynchronization", "UpdateSelectedDictationInfo");

            // The message depends on how many rows are selected: none hides the label, one shows
            // that row's destination, and several show a message only when all share one
            // destination.
            int selectedRowCount = griFiles.SelectedRows.Count;

            if (selectedRowCount == 0)
            {
                // Nothing is selected, hide the info label
                HideSelectedDictationInfo();
                return;
            }

            if (selectedRowCount == 1)
            {
                // Select one info
                ShowSelectedDictationInfo((griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value.ToString() == "")
                    ? WL.WLStrings.TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED
                    : String.Format(WL.WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED,

                                    griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Text,
                                    griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].ToolTipText));
                return;
            }

            // selectedRowCount > 1
            bool sameDestForBothDicts = true;
            string selectedRowDestFolder = null;
            string currRowDestFolder;
            string currRowDestFolderText = "";

            // Multi select info
            foreach (UltraGridRow currentRow in griFiles.SelectedRows)
            {
                // Raw stored values are compared. Example: selected rows with destinations A, A, B
                // set the flag to false at the third row, so the label is hidden.
                currRowDestFolder = currentRow.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value.ToString();

                if (selectedRowDestFolder == null)
                {
                    selectedRowDestFolder = currRowDestFolder;
                    // Only the first row's display text is kept, because the message is shown only
                    // when all selected rows match it.
                    currRowDestFolderText = currentRow.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Text;
                }
                else if (selectedRowDestFolder != currRowDestFolder)
                {
                    // We found the different destination folder, quit the loop
                    sameDestForBothDicts = false;
                    break;
                }
            }

            if (sameDestForBothDicts)
            {
                // Only one destination folder, not error 
                if (String.IsNullOrEmpty(selectedRowDestFolder))
                {
                    // Dest folder is empty
                    ShowSelectedDictationInfo(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED);
                    return;
                }

                ShowSelectedDictationInfo(String.Format(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED,
                    currRowDestFolderText,
                    selectedRowDestFolder));

                return;
            }

            // More dest folders found, hide the info
            HideSelectedDictationInfo();
        }

        /// <summary>
        /// Visualize the information in the info label.
        /// </summary>
        /// <param name="info">Information text</param>
        private void ShowSelectedDictationInfo(string info)
        {
            Trace.LogEnter("FrmManualSynchronization", "ShowSelectedDictationInfo", "{0}", info);
            // Show is called only when the label is hidden, so repeated updates just replace the
            // text.
            if (!lblDictationInfo.Visible)
                lblDictationInfo.Show();

            lblDictationInfo.Text = info;
        }

        /// <summary>
        /// Hides the information in the info label.
        /// </summary>
        private void HideSelectedDictationInfo()
        {
            Trace.LogEnter("FrmManualSynchronization", "HideSelectedDictationInfo");

            if (lblDictationInfo.Visible)
                lblDictationInfo.Hide();
        }

        /// <summary>
        /// adds the Destination folder valuelist to griFiles
        /// actually only adds a new instance of ValueList to griFiles, no items
        /// </summary>
        /// <returns>ValueList object with appropriate properties</returns>
        private ValueList AddDestinationFolderValueList()
        {
            Trace.LogEnter("FrmManualSynchronization", "AddDestinationFolderValueList");

            // Items show their display text together with their picture, which is the root folder
            // name and icon.
            ValueList vl = new ValueList();
            vl.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            griFiles.DisplayLayout.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].ValueList = vl;
            return vl;
        }

        /// <summary>
        /// Adds a destination folder item to the value list, if it is not yet contained.
        /// </summary>
        /// <param name="valueList">value list to extend</param>
        /// <param name="rootPath">path of the root folder</param>
        /// <param name="path">path of the destination folder</param>
        /// <param name="name">display name of the root folder</param>
        /// <param name="image">image of the item</param>
        private void AddDestinationFolderValueListItem(ValueList valueList, string rootPath, string path, string name, System.Drawing.Image image)
        {
            Trace.LogEnter("FrmManualSynchronization", "AddDestinationFolderValueListItem", "{0}, {1}, {2}", rootPath, path, name);
            bool alreadyExists = false;
            foreach (ValueListItem i in valueList.ValueListItems)
            {
                // Only the stored value is lowercased before the comparison, so a path matches
                // only if it is passed in lowercase, as SelectDestinationFolder does.
                if (i.DataValue.ToString().ToLower() == path)
                {
                    alreadyExists = true;
                    break;
                }
            }
            if (!alreadyExists)
            {
                // The part of the path below the root is added to the root's display name.
                // Example: root "c:\work\" (8 characters) and path "c:\work\inbox" give
                // Substring(7) = "\inbox", so the name becomes "Work\inbox". A trailing backslash
                // is then trimmed.
                if (path.Length > rootPath.Length)
                {
                    name += path.Substring(rootPath.Length - 1);
                }
                ValueListItem vli = new ValueListItem(path, name.TrimEnd(new char[] { '\\' }));
                // The hand cursor is set on the item's appearance.
                vli.Appearance.Image = image;
                vli.Appearance.Cursor = Cursors.Hand;
                valueList.ValueListItems.Add(vli);
            }
        }

        /// <summary>
        /// Browse for a destination folder
        /// </summary>
        /// <param name="cellClicked"></param>
        private void SelectDestinationFolder(UltraGridCell cellClicked)
        {
            Trace.LogEnter("FrmManualSynchronization", "SelectDestinationFolder");

            if (cellClicked != null)
            {
                // The browser starts at the cell's current value, offers the listed folder types
                // and excludes the user adaptation folder path.
                var browseParams = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses.BrowseForFolderEventArgs(
                    cellClicked.Value.ToString(),
                    new List<FolderType>(new FolderType[] { FolderType.LOCAL_WORK_FOLDER, FolderType.BACKUP_FOLDER, FolderType.INBOX_FOLDER, FolderType.AUTH_ARCHIVE_FOLDER }),
                    new List<string>(new string[] { UserSettController.QuickAccess.USER_ADAPTATION_FOLDER_PATH }));

                FolderInputHelper.I.showDialog(
                    FolderTreeController.RootTreeNodes,
                    this.Text,
                    browseParams,
                    1,
                    this,
                    FolderNodeDisplayType.HideAnySpeechDriveNodes);

                // On cancel, the value list and the rows are left unchanged.
                if (browseParams.Cancel)
                    return;

                // This is the list that AddDestinationFolderValueList attached to the column, so
                // the new item shows up in every cell that holds this path.
                ValueList myValueList = cellClicked.Column.ValueList as ValueList;

                AddDestinationFolderValueListItem(
                    myValueList,
                    browseParams.RootFolderPath.ToLower(),
                    browseParams.FolderPath.ToLower(),
                    browseParams.RootFolderDisplayName,
                    browseParams.RootFolderImage);

                // The chosen folder applies to every selected row. griFiles_MouseDown makes sure
                // the clicked row is part of the selection.
                if (griFiles.SelectedRows.Count > 0)
                {
                    foreach (UltraGridRow currentRow in griFiles.SelectedRows)
                    {
                        // The path is stored in lowercase so that it equals the DataValue of the
                        // item added above.
                        currentRow.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value = browseParams.FolderPath.ToLower();

                        DSMANUALSYNC.SYNCFILESRow myRow = griFiles.getDataRowOfGridRow(currentRow) as DSMANUALSYNC.SYNCFILESRow;
                        if (myRow != null)
                        {
                            // Clears any error shown on the row (the grid displays row and cell
                            // errors), since the row now has a destination.
                            myRow.ClearErrors();
                        }
                    }

                    // A new destination can be what satisfies IsDestinationFolderProvided, so the
                    // button state is checked again here.
                    btnSynchronize.Enabled = dsManualSync.IsDestinationFolderProvided;

                    UpdateSelectedDictationInfo();
                }
            }
        }

        #endregion

        #region FormControlsEventHandlers

        /// <summary>
        /// handles event, that play button in common play control was clicked
        /// </summary>
        /// <param name="specialInst">information about playing the dictation or instruction</param>
        private void OnCommonPlayBtnClick(bool specialInst)
        {
            Trace.LogEnter("FrmManualSynchronization", "OnCommonPlayBtnClick", "{0}", specialInst);

            // Uses the grid's selected data row; if there is no such row, nothing is played.
            DSMANUALSYNC.SYNCFILESRow dr = griFiles.SelectedDataRow as DSMANUALSYNC.SYNCFILESRow;

            if (dr != null)
            {
                // The panel's flag is passed through so that the same handler plays either the
                // dictation or its instruction.
                PlayStopToggleHelper.playSelectedDictation(dr.DictationFileFullPath, specialInst);
            }
        }
        #endregion

        #region FormControlsEventHandlers

        private void btnSynchronize_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "btnSynchronize_Click");

            // The active author profile name is used only when an own-dictations view exists and
            // the combo is on index 0; otherwise an empty author is passed.
            string author = _ownDicts != null && cmbDictationFilter.SelectedIndex == DICTATION_FILTER_COMBO_OWN_DICTS_INDEX
                ? UserSettController.QuickAccess.Rules_ActiveAuthorProfileName
                : "";

            List<string> fileNames = dsManualSync.GetSynchronizableFiles(author);
            // The file names and their destination folders are passed to the copy as two lists
            // side by side.
            List<string> destFolders = dsManualSync.GetDestinationFolderOfFiles(fileNames, true);

            FileOpThreadParam fotp = null;

            // The copy is forced without questions, does not create target folders, accepts any
            // dictation state and refreshes the dictations one by one. It returns the thread
            // parameter that UpdateFileList consumes.
            fotp = DictCopyHelper.copyDictations(fileNames.ToArray(), destFolders.ToArray(),
                bDeleteSourceFiles: true,
                createDestinationFolders: enCopyDictationsCreateTargetFolders.NO,
                bRunInNewThread: true,
                sProgressDialogText: WL.WLStrings.SYNCHRONIZE_TASK_DIALOG_CAPTION,
                bAutoDismiss: false,
                eNewDictState: enDictationState.None,
                enDictRefreshMode: enDictationRefreshMode.REFRESH_ONE_BY_ONE,
                bShowErrorMessage: false,
                abortIfErrorHappened: false
                );

            // Rows that UpdateFileList removes are counted as synchronized. Example: 5 files sent
            // and the row count falls from 8 to 5, so 3 succeeded and 5 − 3 = 2 are reported as
            // failed.
            int selectedFilesLengthBefore = dsManualSync.SYNCFILES.Rows.Count;
            dsManualSync.UpdateFileList(fotp);
            int selectedFilesLengthAfter = dsManualSync.SYNCFILES.Rows.Count;

            int remainingDictations = fileNames.Count - (selectedFilesLengthBefore - selectedFilesLengthAfter);

            if (remainingDictations > 0)
            {
                FormManager.MsgBoxError(String.Format(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_ERROR_SYNCHRONIZATION_FAILED, remainingDictations));

                // Refresh form information
                InitializeDictationFiltering();

                return;
            }
            // Setting the result closes the dialog with OK only when every submitted file was
            // accounted for.
            this.DialogResult = DialogResult.OK;
        }

        private void griFiles_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "griFiles_AfterSelectChange");
            bool enabl = false;
            bool editEnabled = false;

            // Only row selection is considered; cell selections or several selected rows leave
            // both playback buttons disabled.
            if (e.Type == typeof(UltraGridRow))
            {
                if (griFiles.SelectedRows.Count == 1)
                {
                    DSMANUALSYNC.SYNCFILESRow dr = griFiles.SelectedDataRow as DSMANUALSYNC.SYNCFILESRow;
                    if (dr != null)
                    {
                        // Playback requires that the file exists and is not encrypted.
                        if (DirectoryHelper.CommonFastFileExists(dr.DictationFileFullPath) && (!dr.SYNC_ENCRYPTED))
                        {
                            // For Dragon dictations, playback depends on PlayStopToggleHelper, and
                            // instruction playback stays disabled.
                            if (DirectoryHelper.IsDragonDictation(dr.DictationFileFullPath))
                            {
                                enabl = PlayStopToggleHelper.IsDraPlayEnabled();
                            }
                            else
                            {
                                enabl = true;
                                // Instruction playback is offered only if the file in the hidden
                                // instruction path column exists.
                                editEnabled = DirectoryHelper.CommonFastFileExists(dr.SYNC_SPECINSTR_FILEPATH);
                            }
                        }
                    }
                }
            }

            playbackPanel.PlayDictationEnabled = enabl;
            playbackPanel.PlayInstructionEnabled = editEnabled;
            // The panel and its group follow the dictation-play flag, not the instruction flag.
            playbackPanel.Enabled = playbackPanel.PlaybackGroupEnabled = enabl;

            UpdateSelectedDictationInfo();
        }

        private void griFiles_MouseDown(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "griFiles_MouseDown");
            // Only clicks on a cell that belongs to a row are handled; headers and empty space
            // return early.
            CellUIElement oCell = griFiles.getCellUIElementFromPoint(e);

            // Outside of the table
            if (oCell == null || oCell.Row == null)
                return;

            //drop down destination Folder tree
            if (e.Button == MouseButtons.Left && oCell.Column.Key == dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName && oCell.ChildElements != null)
            {               
                foreach (Infragistics.Win.UIElement x in oCell.ChildElements)
                {                 
                    EditButtonUIElement bel = x as EditButtonUIElement;
                    if (bel != null)
                    {
                        // Handles only the pressed edit button inside a destination cell; other
                        // clicks in that column fall through.
                        if (bel.IsPressed)
                        {                            
                            if (!oCell.Row.Selected)
                            {
                                // If the clicked row is not selected, the selection is replaced by
                                // that row alone, so the chosen folder does not go to other rows.
                                // If it is already selected, the whole selection receives the
                                // folder.
                                griFiles.SelectedRows.All = new object[] { oCell.Row };
                            }
                            SelectDestinationFolder(oCell.Row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName]);
                            return;
                        }
                    }
                }
            }
        }

        private void griFiles_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "griFiles_InitializeRow");
            //setting tooltip
            UltraGridCell ugc = e.Row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName];
            // The full path is put in the tooltip because the cell shows the value-list name;
            // UpdateSelectedDictationInfo also reads it.
            if (ugc.Value != null && ugc.Value.ToString() != "")
            {
                ugc.ToolTipText = ugc.Value.ToString();
            }
        }

        #endregion

        #region Menu Handlers (Dictation filtering)

        private void cmbDictationFilter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "cmbDictationFilter_SelectedIndexChanged");

            int index = cmbDictationFilter.SelectedIndex;

            // Index 0 shows _ownDicts; any other index shows the full table view.
            bindNewGridDataSource(index == DICTATION_FILTER_COMBO_OWN_DICTS_INDEX ? _ownDicts : dsManualSync.SYNCFILES.DefaultView);
        }

        private void bindNewGridDataSource(DataView dv)
        {
            Trace.LogEnter("FrmManualSynchronization", "bindNewGridDataSource");
            // Setting the data source resets the layout, so the layout is applied again right
            // after it.
            griFiles.setDS(dv);

            InitializeGridLayout();
        }

        private void griFiles_Enter(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "griFiles_Enter");
            // When the grid gets focus with no active row, the first visible row is activated; if
            // that fails, the first row is tried, and any error is ignored.
            if (griFiles.ActiveRow == null && griFiles.Rows.Count > 0)
            {
                try
                {
                    griFiles.ActiveRow = griFiles.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row;
                }
                catch
                {
                    try
                    {
                        griFiles.ActiveRow = griFiles.Rows[0];
                    }
                    catch
                    {
                        //do nothing
                    }
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Releases the unmanaged resources used by the form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The components container, if present, is disposed only on explicit disposal; the
            // base class handles the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The grid is bound to the designer's dataset instance here, and the
        /// constructor replaces it afterwards; the grid event handlers and the Synchronize click
        /// handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmManualSynchronization));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("SYNCFILES", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_FILENAME");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_AUTHOR");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_STATE");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_FILELENGTH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_DESTINATIONFOLDER");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_ENCRYPTED");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SYNC_SPECINSTR_FILEPATH");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();

            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.btnSynchronize = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpDictationInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblDictationCountInfoAllDictsText = new Infragistics.Win.Misc.UltraLabel();
            this.lblDictationCountInfoCurrentUserText = new Infragistics.Win.Misc.UltraLabel();
            this.lblDictationInfo = new Infragistics.Win.Misc.UltraLabel();
            this.griFiles = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistGrid();
            this.dsManualSync = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets.DSMANUALSYNC();
            this.playbackPanel = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback.PlaybackPanel();
            this.cmbDictationFilter = new System.Windows.Forms.ComboBox();

            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDictationInfo)).BeginInit();
            this.grpDictationInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsManualSync)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // btnSynchronize
            // 
            resources.ApplyResources(this.btnSynchronize, "btnSynchronize");
            this.btnSynchronize.Name = "btnSynchronize";
            this.btnSynchronize.Click += new System.EventHandler(this.btnSynchronize_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.Add(this.grpDictationInfo);
            this.ultraGroupBox1.Controls.Add(this.griFiles);
            this.ultraGroupBox1.Controls.Add(this.playbackPanel);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            // 
            // grpDictationInfo
            // 
            resources.ApplyResources(this.grpDictationInfo, "grpDictationInfo");
            this.grpDictationInfo.Controls.Add(this.lblDictationCountInfoAllDictsText);
            this.grpDictationInfo.Controls.Add(this.lblDictationCountInfoCurrentUserText);
            this.grpDictationInfo.Controls.Add(this.lblDictationInfo);
            this.grpDictationInfo.Name = "grpDictationInfo";
            // 
            // lblDictationCountInfoAllDictsText
            // 
            resources.ApplyResources(this.lblDictationCountInfoAllDictsText, "lblDictationCountInfoAllDictsText");
            this.lblDictationCountInfoAllDictsText.Name = "lblDictationCountInfoAllDictsText";
            // 
            // lblDictationCountInfoCurrentUserText
            // 
            resources.ApplyResources(this.lblDictationCountInfoCurrentUserText, "lblDictationCountInfoCurrentUserText");
            this.lblDictationCountInfoCurrentUserText.Name = "lblDictationCountInfoCurrentUserText";
            // 
            // lblDictationInfo
            // 
            resources.ApplyResources(this.lblDictationInfo, "lblDictationInfo");
            resources.ApplyResources(appearance2, "appearance2");
            this.lblDictationInfo.Appearance = appearance2;
            this.lblDictationInfo.ImageSize = new System.Drawing.Size(14, 14);
            this.lblDictationInfo.Name = "lblDictationInfo";
            // 
            // griFiles
            // 
            resources.ApplyResources(this.griFiles, "griFiles");
            this.griFiles.AutoApplySorting = true;
            this.griFiles.DataSource = this.dsManualSync;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 60;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 60;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 53;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 73;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 103;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Width = 73;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Width = 105;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7});
            this.griFiles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            appearance5.BorderColor = System.Drawing.SystemColors.Control;
            this.griFiles.DisplayLayout.Override.RowAppearance = appearance5;
            this.griFiles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.griFiles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.griFiles.GridLinesVisible = true;
            this.griFiles.Name = "griFiles";
            this.griFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(griFiles_MouseDown);
            this.griFiles.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(griFiles_AfterSelectChange);
            this.griFiles.Enter += new System.EventHandler(this.griFiles_Enter);
            this.griFiles.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.griFiles_InitializeRow);
            // 
            // dsManualSync
            // 
            this.dsManualSync.DataSetName = "DSManualSync";
            this.dsManualSync.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // playbackPanel
            // 
            resources.ApplyResources(this.playbackPanel, "playbackPanel");
            this.playbackPanel.Name = "playbackPanel";
            //
            //cmbDictationFilter
            resources.ApplyResources(this.cmbDictationFilter, "cmbDictationFilter");
            this.cmbDictationFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDictationFilter.Name = "cmbDictationFilter";
            this.cmbDictationFilter.SelectedIndexChanged += new System.EventHandler(this.cmbDictationFilter_SelectedIndexChanged);
            // 
            // FrmManualSynchronization
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cmbDictationFilter);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnSynchronize);
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "FrmManualSynchronization";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpDictationInfo)).EndInit();
            this.grpDictationInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.griFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsManualSync)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
