/*
 * Shows a dialog that lists dictation files from a device or a manual path. The user ticks which
 * files to download, picks a destination folder for each row, and can flag rows for email or SR
 * delivery; the ticked rows are then read back as DpmDownloadItem objects. The public constructor
 * stores the download settings first, then refreshList fills the DPMFILES table that the grid is
 * bound to, working out a default destination for each file, and only then InitializeGridLayout
 * styles the columns and builds the folder display list from the rows already loaded. After that,
 * grid events keep three things in step with the table: which cells can be edited, which buttons
 * are enabled, and the folder info label. Two dictionaries keyed by file path keep each file's
 * dictation properties and its source subfolder, so a destination can be recomputed when the user
 * browses to another folder.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTree;
    using Infragistics.Win.UltraWinGrid;
    using SelectType = Infragistics.Win.UltraWinGrid.SelectType;
    using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.Common.IDs;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
    using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
    using SpExec.WebDrive.Client;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

	/// <summary>
	/// A dialog derived from FrmBase: btnDownload closes it with DialogResult.OK and is the
	/// AcceptButton, and btnCancel closes it with DialogResult.Cancel and is the CancelButton.
	/// </summary>
	public class FrmDPMDownloadFileList : FrmBase {
        /// <summary>
        /// Operations on a row's download tick, applied by setDictationCheckedState: SELECT sets
        /// it, DESELECT clears it, and TOGGLE inverts its current value.
        /// </summary>
        enum enSetDictCheckedState
        {
            SELECT,
            DESELECT,
            TOGGLE
        }

        /// <summary>
        /// A context menu entry that carries its tick operation and whether it acts only on
        /// highlighted rows; onCtxInList reads both back from the click sender.
        /// </summary>
        private class DPMDLListSelCtxMenuItem : MenuItem 
        {
            internal enSetDictCheckedState StateOp;
            internal bool SelectedOnly;
            
            /// <summary>
            /// Defaults SelectedOnly to false, so the entry acts on every row in the grid.
            /// </summary>
            internal DPMDLListSelCtxMenuItem(string text, EventHandler clickHandler, enSetDictCheckedState stateOp) :
            this(text, clickHandler, stateOp, false)
            {    
            }
            
            internal DPMDLListSelCtxMenuItem(string text, EventHandler clickHandler, enSetDictCheckedState stateOp, bool bSelectedOnly) :
            base(text, clickHandler )
            {
                StateOp = stateOp;
                SelectedOnly = bSelectedOnly;
            }
        } /* internal class DPMDLListSelCtxMenuItem : MenuItem */
        
        /// <summary>
        /// Typed dataset whose DPMFILES table is the grid's DataSource; refreshList fills it with
        /// one row per dictation.
        /// </summary>
        private DSDPMDL m_ds;
        /// <summary>
        /// Read by refreshList, InitializeGridLayout, addDictInfoToDS and the folder picker, so it
        /// must be assigned before refreshList runs.
        /// </summary>
        private Helpers.DeviceDownloadConfiguration _downloadSettings;
        private UltraButton btnCancel;
        private UltraButton btnHelp;
        private UltraButton btnDownload;
        private System.ComponentModel.IContainer components;
        private UltraGroupBox grpFiles;
        private UltraGroupBox grpDictationInfo;
        private UltraLabel lblDictationInfo;
        /// <summary>
        /// Remembers the subfolder checkbox state between folder-browse dialogs: it is passed in as
        /// the initial state and then updated from the dialog's result.
        /// </summary>
        private bool _createSubfolderInDestinationFolder = true;
        /// <summary>
        /// Keyed by DictationFileName, which is also what DPMDL_FILESPEC holds, so grid rows can be
        /// matched back to their properties; refreshList assigns entries but never clears the
        /// dictionary.
        /// </summary>
        private Dictionary<string, IDictationProperty> _dictPropByFilePath = new Dictionary<string, IDictationProperty>();
        /// <summary>
        /// For each file path, the folder part below the device path, or an empty string when the
        /// file sits directly in it.
        /// </summary>
        private Dictionary<string, String> _subfolderStructureByFilePath = new Dictionary<string, String>();
        private UltraButton btnDeselectAllFromSR;
        private UltraButton btnSelectAllForSR;
        private PlaybackPanel playbackPanel;
        private UltraButton btnDeselectAll;
        private UltraButton btnSelectAll;
        private Controls.DPMDLGrid gri;
        private ExecCheckBoxCommonStyle chkDeleteDownloadedFiles;
        /// <summary>
        /// Kept so the previous right-click menu can be disposed when a new one is built and when
        /// the form is disposed.
        /// </summary>
        private ContextMenu _gridContextMenu;


        /// <summary>
        /// Shared setup that the public constructor chains to. In design mode it stops once the
        /// components exist, so that no runtime resources or event wiring are touched.
        /// </summary>
        protected FrmDPMDownloadFileList() {
            Trace.LogEnter("FrmDPMDownloadFileList", "FrmDPMDownloadFileList");
            
            components = null;
            InitializeComponent();
            RestoreSizeInFirstPaint = false;            
            
            if (DesignMode)
            {
                return;
            }

            BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultWindowBackgroundColor;            
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnSelectAll);
            btnSelectAll.Appearance.Image = UICommon.Properties.Resources.SelectAllForDownload;
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnDeselectAll);
            btnDeselectAll.Appearance.Image = UICommon.Properties.Resources.DeselectAllForDownload;
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnSelectAllForSR);
            btnSelectAllForSR.Appearance.Image = UICommon.Properties.Resources.SelectAllForDownload;
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnDeselectAllFromSR);
            btnDeselectAllFromSR.Appearance.Image = UICommon.Properties.Resources.DeselectAllForDownload;            

            HelpID = 69;

            // The play button routes to onCommonPlayBtnClick, which plays the highlighted row; the
            // stop button goes straight to the shared stop helper.
            playbackPanel.CommonPlayButtonClick += onCommonPlayBtnClick;
            playbackPanel.StopPlayback += Helpers.PlayStopToggleHelper.stop;
            playbackPanel.Initialize(false);
            lblDictationInfo.Appearance.Image = UICommon.Properties.Resources.helpicon_14x14;
        }

        /// <summary>
        /// Styles the grid and must run after the rows are loaded, because it auto-sizes columns
        /// over all rows and builds destination display items from the row values; it finishes by
        /// refreshing the info label for the current selection.
        /// </summary>
        private void InitializeGridLayout(bool isDpmSrEnabled)
        {
            GridHelper.setGridDBColumnCaptions(gri, UICommon.Resources.UICommonStrings.ResourceManager);

            UltraGridLayout layout = gri.DisplayLayout;

            UltraGridOverride ultraGridOverride = layout.Override;
            ultraGridOverride.AllowColSizing = AllowColSizing.Free;
            ultraGridOverride.AllowColMoving = AllowColMoving.NotAllowed;
            ultraGridOverride.AllowColSwapping = AllowColSwapping.NotAllowed;
            ultraGridOverride.AllowDelete = DefaultableBoolean.False;
            // Clicking a cell selects its row, and extended selection lets several rows be
            // highlighted at once; the folder picker and the highlighted-row menu items act on
            // that whole set.
            ultraGridOverride.CellClickAction = CellClickAction.RowSelect;
            ultraGridOverride.SelectTypeRow = SelectType.Extended;
            // Cell tips stay hidden while the layout is being built and are switched on again at
            // the end of this method.
            ultraGridOverride.TipStyleCell = TipStyle.Hide;

            DSDPMDL.DPMFILESDataTable table = m_ds.DPMFILES;
            layout.Bands[0].Columns[table.DPMDL_TODOWNLOADColumn.ColumnName].PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);

            UltraGridColumn encrypted = layout.Bands[0].Columns[table.DPMDL_ISENCRYPTEDColumn.ColumnName];
            encrypted.Hidden = false;
            encrypted.Header.Appearance.Image = WLResources.ColumnDictationEncrypted;
            encrypted.Header.Appearance.ImageHAlign = HAlign.Center;
            encrypted.Header.Appearance.ForeColor = Color.Transparent;
            try
            {
                // Fixes the column width from the header icon: a 16-pixel icon gives (int)(16 *
                // 2.3) + 10 = 36 + 10 = 46. If there is no image, the cast yields null and .Width
                // throws; the exception is swallowed and the designer width is kept.
                encrypted.Width = encrypted.MinWidth = encrypted.MaxWidth = (int)(((Image)encrypted.Header.Appearance.Image).Width * 2.3F) + 10;
            }
            catch
            {
            }
            // Maps false to no picture and true to the encrypted icon, so the encrypted column
            // shows a picture rather than a checkbox.
            ValueList destinationFolderValueList = new ValueList();
            ValueListItem valueListItem = destinationFolderValueList.ValueListItems.Add(false);
            valueListItem.Appearance.Image = null;

            valueListItem = destinationFolderValueList.ValueListItems.Add(true);
            try
            {
                valueListItem.Appearance.Image = WLResources.ColumnDictationEncrypted;
                valueListItem.Appearance.ImageHAlign = HAlign.Center;
            }
            catch
            {
            }
            destinationFolderValueList.DisplayStyle = ValueListDisplayStyle.DataValueAndPicture;
            encrypted.ValueList = destinationFolderValueList;

            UltraGridColumn toEmail = layout.Bands[0].Columns[table.DPMDL_SENDTOEMAILColumn.ColumnName];
            toEmail.Header.Appearance.Image = WLResources.mnu_file_send_email_s;
            toEmail.Header.Appearance.ImageHAlign = HAlign.Center;
            toEmail.Header.Appearance.ForeColor = Color.Transparent;
            try
            {
                toEmail.Width = toEmail.MinWidth = toEmail.MaxWidth = (int)(((Image)toEmail.Header.Appearance.Image).Width * 2.3F) + 10;
            }
            catch
            {
            }

            UltraGridColumn toSr = layout.Bands[0].Columns[table.DPMDL_SENDTOSRColumn.ColumnName];
            // The SR column is shown only when SR is enabled. addDictInfoToDS runs earlier, during
            // refreshList, so its own Hidden check sees the column as the designer set it.
            toSr.Hidden = !isDpmSrEnabled;
            toSr.Header.Appearance.Image = WLResources.ColumnQueuedForRecognition;
            toSr.Header.Appearance.ImageHAlign = HAlign.Center;
            toSr.Header.Appearance.ForeColor = Color.Transparent;
            try
            {
                toSr.Width = toSr.MinWidth = toSr.MaxWidth = (int)(((Image)toSr.Header.Appearance.Image).Width * 2.3F) + 10;
            }
            catch
            {
            }

            // The destination cell always shows a browse button; a press on it is caught in
            // gri_MouseDown, which opens SelectDestinationFolder.
            UltraGridColumn column = layout.Bands[table.TableName].Columns[table.DPMDL_DESTINATIONFOLDERColumn.ColumnName];
            column.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            column.Style = ColumnStyle.EditButton;
            var cellButtonAppearance = new Infragistics.Win.Appearance();
            cellButtonAppearance.Image = WLResources.BrowseButton;
            cellButtonAppearance.ImageHAlign = HAlign.Center;
            column.CellButtonAppearance = cellButtonAppearance;

            // Replaces the encrypted-column list variable with a fresh list attached to the
            // destination column, so a path stored as the DataValue is displayed as friendly text
            // with a folder picture.
            destinationFolderValueList = AddDestinationFolderValueList();

            // For each row that has a destination, the first PhysFolderNode whose path is a
            // case-insensitive prefix of that destination supplies the label and image. The node
            // set comes from the local nodes when the target setting is AsAssigned, and from the
            // preferred nodes otherwise. Rows with no match keep showing their raw path.
            foreach (DSDPMDL.DPMFILESRow row in table.Rows)
            {
                if (!String.IsNullOrEmpty(row.DPMDL_DESTINATIONFOLDER))
                {
                    foreach (Controls.Treenodes.FolderNodeBase destinationFolderNode in
                        (_downloadSettings.TargetLocationForDownload == UICommon.Enums.DpmDownloadTargetLocationSettingType.AsAssigned ? FolderTreeController.LocalTreeNodes : FolderTreeController.PreferredTreeNodes))
                    {
                        if (destinationFolderNode is Controls.Treenodes.PhysFolderNode)
                        {
                            var physFolderNode = destinationFolderNode as Controls.Treenodes.PhysFolderNode;
                            if (row.DPMDL_DESTINATIONFOLDER.ToLower().StartsWith(physFolderNode.FolderPath.ToLower()))
                            {
                                Image image = physFolderNode.Image;
                                // Images wider than 16 pixels go through CutImage with image.Width
                                // - 16, which is 16 for a 32-pixel image.
                                if (image != null && image.Width > 16)
                                {
                                    image = ImageHelper.CutImage(image, image.Width - 16, 0);
                                }
                                AddDestinationFolderValueListItem(destinationFolderValueList, physFolderNode.FolderPath.ToLower(),
                                    row.DPMDL_DESTINATIONFOLDER, physFolderNode.BaseText, image);
                                // Stops at the first matching node, so when several folder nodes
                                // are prefixes of the same path, node order decides which label is
                                // used.
                                break;
                            }
                        }
                    }
                }
            }

            layout.Bands[0].Columns[table.DPMDL_FILENAMEColumn.ColumnName].PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
            // These columns stay bound but hidden, because code still reads them: the file path,
            // the web drive flag and the queued delivery value.
            layout.Bands[0].Columns[table.DPMDL_FILESPECColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_DICTLENGTHColumn.ColumnName].PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
            layout.Bands[0].Columns[table.DPMDL_SPECINSTR_FILENAMEColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_AUTOINCREMENTColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_ISFILELONGERTHANMAXColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_FILEDIRECTORYColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_ISWEBDRIVEColumn.ColumnName].Hidden = true;
            layout.Bands[0].Columns[table.DPMDL_QUEUEFORSPEECHLIVETSORSRColumn.ColumnName].Hidden = true;
            layout.Override.TipStyleCell = TipStyle.Show;

            UpdateSelectedDictationInfo();
        }
       
        /// <summary>
        /// The dialog title text holds a format placeholder filled with the device name: the device
        /// type string, the manual-path text, or an empty string for the remaining download type.
        /// </summary>
        public FrmDPMDownloadFileList(IDictationProperty[] arrDictationInfos, string dpmPath, Helpers.DeviceDownloadConfiguration downloadSettings)
            : this()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "FrmDPMDownloadFileList");
            if (DesignMode)
            {
                return;
            }
            {
                var deviceType = "";
                switch (downloadSettings.DownloadType)
                {
                    case enDPMDownloadType.FromDPM:
                        deviceType = DPMController.I.UIDeviceTypeString; break;
                    case enDPMDownloadType.FromManualPath:
                        deviceType = WLStrings.DPM_MANUAL_PATH_TEXT; break;
                    case enDPMDownloadType.FromSpeechAir:
                        break;
                };
                Text = string.Format(Text, deviceType);
            }
            // Settings are stored before refreshList, which reads them for every file.
            _downloadSettings = downloadSettings;
            refreshList(arrDictationInfos, dpmPath);
            // With this fixed to false, the SR column and both SR buttons stay hidden.
            var isDpmSrEnabled = false;
            InitializeGridLayout(isDpmSrEnabled);
            btnSelectAllForSR.Visible = isDpmSrEnabled;
            btnDeselectAllFromSR.Visible = isDpmSrEnabled;
        }

        internal bool DeleteDownloadedFilesChecked
        {
            get
            {
                return chkDeleteDownloadedFiles.Checked;
            }
            set
            {
                chkDeleteDownloadedFiles.Checked = value;
            }
        }
        
        /// <summary>
        /// Builds one item for each ticked row. Delivery starts as Folder. SR is added when the SR
        /// cell is editable and checked, Email is added under the same rule, and a nonzero queued
        /// value is OR'd in as raw flags; for example, an editable checked email cell gives Folder
        /// | Email. The editability test matters because unticking a row makes its SR and email
        /// cells NoEdit without clearing their values.
        /// </summary>
        internal DpmDownloadItem[] DPMSelectedFileNames
        {
            get
            {
                var retList = new List<DpmDownloadItem>();
                foreach (UltraGridRow row in gri.Rows)
                {
                    if ((bool)row.Cells[m_ds.DPMFILES.DPMDL_TODOWNLOADColumn.ColumnName].Value)
                    {
                        var item = new DpmDownloadItem();
                        item.DPMDownloadDeliveryType = enDPMDownloadDeliveryType.Folder;
                        item.OriginalFilePath = row.Cells[m_ds.DPMFILES.DPMDL_FILESPECColumn.ColumnName].Value as string;
                        var cellIsSrDictation = row.Cells[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName];
                        // IsSrDictation is assigned for every item, so the later .Value reads in
                        // updateDLButtonEnabledState always find a value.
                        item.IsSrDictation = cellIsSrDictation.Activation != Activation.NoEdit && (bool)cellIsSrDictation.Value;
                        if (item.IsSrDictation == true)
                        {
                            item.DPMDownloadDeliveryType |= enDPMDownloadDeliveryType.SR;
                        }
                        item.IsEncrypted = (bool)row.Cells[m_ds.DPMFILES.DPMDL_ISENCRYPTEDColumn.ColumnName].Value;
                        item.DestinationFolder = row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Value as string;
                        var cellIsSendToEmail = row.Cells[m_ds.DPMFILES.DPMDL_SENDTOEMAILColumn.ColumnName];
                        if (cellIsSendToEmail.Activation != Activation.NoEdit && (bool)cellIsSendToEmail.Value)
                        {
                            item.DPMDownloadDeliveryType |= enDPMDownloadDeliveryType.Email;
                        }

                        // Holds 0 or the delivery flags stored by addDictInfoToDS, so only nonzero
                        // values change the item.
                        var isSyncLiveTsfEnabled = (int)row.Cells[m_ds.DPMFILES.DPMDL_QUEUEFORSPEECHLIVETSORSRColumn.ColumnName].Value;
                        if (isSyncLiveTsfEnabled != 0)
                        {
                            item.DPMDownloadDeliveryType = (enDPMDownloadDeliveryType)((int)item.DPMDownloadDeliveryType | isSyncLiveTsfEnabled);
                        }

                        retList.Add(item);
                    }
                }
                return retList.ToArray();
            }
        }

        /// <summary>
        /// Opens the folder browser at the cell's current path, with one list of folder types and
        /// one path passed along. The subfolder option is offered when the property-based subfolder
        /// rule or keep-structure is on. Cancelling changes nothing. Otherwise the chosen folder is
        /// applied to every highlighted row: each row gets its own path, its web drive flag and
        /// email editability are set, and its display item is registered.
        /// </summary>
        private void SelectDestinationFolder(UltraGridCell cellClicked)
        {
            Trace.LogEnter("FrmManualSynchronization", "SelectDestinationFolder");

            if (cellClicked != null)
            {
                BrowseForFolderEventArgs args = new BrowseForFolderEventArgs(cellClicked.Value.ToString(), new List<FolderType>() {
                    FolderType.LOCAL_WORK_FOLDER, FolderType.BACKUP_FOLDER, FolderType.AUTH_ARCHIVE_FOLDER, FolderType.TRAN_ARCHIVE_FOLDER,
                    FolderType.TEMP_FOLDER, FolderType.OUTBOX_FOLDER, FolderType.SENT_FOLDER },
                    new List<string>() { UserSettController.QuickAccess.USER_ADAPTATION_FOLDER_PATH });

                FolderInputHelper.I.showDialog(FolderTreeController.RootTreeNodes, WLStrings.TITLE_CHOOSE_DESTINATION_FOLDER,
                    args, 1, this,
                    UserSettController.QuickAccess.Rules_CreateFinishSubfolderByDictPropertyEnabled || _downloadSettings.KeepSourceSubfolderStructure, _createSubfolderInDestinationFolder,
                    Constants.FolderNodeDisplayType.ShowAllNodes);
                if (args.Cancel)
                    return;

                // Stored even when no row is highlighted, so the next browse dialog opens with the
                // same subfolder choice.
                _createSubfolderInDestinationFolder = args.IsSubfolderCreationEnabled;

                ValueList destinationFolderValueList = cellClicked.Column.ValueList as ValueList;

                if (gri.SelectedRows.Count > 0)
                {
                    // Checked once for the chosen folder; every updated row gets the same web
                    // drive flag, and email is made read-only for web drive targets.
                    bool isWebDriveSelected = ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(args.FolderPath);
                    foreach (UltraGridRow row in gri.SelectedRows)
                    {
                        DSDPMDL.DPMFILESRow dataRow = gri.getDataRowOfGridRow(row) as DSDPMDL.DPMFILESRow;

                        string destinationFolderPath = GetFolderPathWithSubfolders(args, dataRow);
                        row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Value = destinationFolderPath;
                        row.Cells[m_ds.DPMFILES.DPMDL_ISWEBDRIVEColumn.ColumnName].Value = isWebDriveSelected;
                        row.Cells[m_ds.DPMFILES.DPMDL_SENDTOEMAILColumn.ColumnName].Activation = isWebDriveSelected ? Activation.NoEdit : Activation.AllowEdit;
                        AddDestinationFolderValueListItem(destinationFolderValueList, args.RootFolderPath.ToLower(),
                            destinationFolderPath, args.RootFolderDisplayName, args.RootFolderImage);
                    }
                    // Refreshes the label because the highlighted rows' destinations have just
                    // changed.
                    UpdateSelectedDictationInfo();
                }

            }
        }

        /// <summary>
        /// Returns the chosen folder unchanged when subfolders are off or the row's file is
        /// unknown. With keep-structure on, the recorded source subfolder is appended, so C:\Work
        /// plus Sub\A gives C:\Work\Sub\A, and an empty record gives C:\Work. Otherwise a
        /// property-based subfolder is asked for, except when the chosen folder is the Inbox.
        /// </summary>
        private string GetFolderPathWithSubfolders(BrowseForFolderEventArgs args, DSDPMDL.DPMFILESRow dataRow)
        {
            if (args.IsSubfolderCreationEnabled && dataRow != null && _dictPropByFilePath.ContainsKey(dataRow.DPMDL_FILESPEC))
            {
                if (_downloadSettings.KeepSourceSubfolderStructure)
                {
                    if (!_subfolderStructureByFilePath.ContainsKey(dataRow.DPMDL_FILESPEC) || String.IsNullOrEmpty(_subfolderStructureByFilePath[dataRow.DPMDL_FILESPEC]))
                    {
                        return args.FolderPath;
                    }

                    return Path.Combine(args.FolderPath, _subfolderStructureByFilePath[dataRow.DPMDL_FILESPEC]);
                }

                // Avoid creating a subfolder inside Inbox to avoid recursion
                if (!DirectoryHelper.dirCompareByPath(args.FolderPath, UserSettController.QuickAccess.USER_INBOX_PATH))
                {
                    return WorkflowManager.getAndCreatePropertyBasedSubFolder(args.FolderPath, _dictPropByFilePath[dataRow.DPMDL_FILESPEC], false);
                }
            }
            return args.FolderPath;
        }

       /// <summary>
       /// For a local destination, the message shows both the folder's display name and its path;
       /// for a web drive destination, it shows only the name.
       /// </summary>
       private string GetDictationInfoText(string folderName, string folderPath)
        {
            if (!ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(folderPath))
            {
                return string.Format(WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM, folderName, folderPath);
            }
            else
            {
                return string.Format(WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM_TO_WEBDRIVE_FOLDER, folderName);
            }
        }

        /// <summary>
        /// With no highlighted rows the label is hidden. With one row it shows that row's
        /// destination if there is one. With several rows it is shown only when all of them share
        /// the same non-empty path, named by the first row's display text; paths A, A, B hide the
        /// label.
        /// </summary>
        private void UpdateSelectedDictationInfo()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "UpdateSelectedDictationInfo");

            int count = gri.SelectedRows.Count;
            switch (count)
            {
                case 0:
                    HideSelectedDictationInfo();
                    return;
                case 1:
                    if (gri.SelectedRows[0].Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Value.ToString() != "")
                    {
                        ShowSelectedDictationInfo(GetDictationInfoText(
                            gri.SelectedRows[0].Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Text,
                            gri.SelectedRows[0].Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Value.ToString()));
                    }
                    else
                    {
                        HideSelectedDictationInfo();
                    }
                    return;
                default:
                    break;
            }

            bool sameDestination = true;
            string folderPath = null;
            string folderName="";

            foreach (UltraGridRow row in gri.SelectedRows)
            {
                // Compares the stored path values exactly, case included, while the display text
                // serves only as the folder name.
                string currentFolderPath = row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Value.ToString();
                if (folderPath == null)
                {
                    folderPath = currentFolderPath;
                    folderName = row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Text;
                }
                else if (folderPath != currentFolderPath)
                {
                    sameDestination = false;
                    break;
                }
            }

            if (sameDestination && !string.IsNullOrEmpty(folderPath))
            {
                ShowSelectedDictationInfo(GetDictationInfoText(folderName, folderPath));
            }
            else
            {
                HideSelectedDictationInfo();
            }
        }

        /// <summary>
        /// Calls Show only when the label is hidden, then always replaces its text.
        /// </summary>
        private void ShowSelectedDictationInfo(string info)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "ShowSelectedDictationInfo", "{0}", info);
            if (!lblDictationInfo.Visible)
            {
                lblDictationInfo.Show();
            }
            lblDictationInfo.Text = info;
        }

        private void HideSelectedDictationInfo()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "HideSelectedDictationInfo");
            if (lblDictationInfo.Visible)
            {
                lblDictationInfo.Hide();
            }
        }

        /// <summary>
        /// Builds an empty list with text-and-picture display and attaches it to the destination
        /// column; AddDestinationFolderValueListItem then fills it.
        /// </summary>
        private ValueList AddDestinationFolderValueList()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "AddDestinationFolderValueList");

            ValueList destinationFolderValueList = new ValueList();
            destinationFolderValueList.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            gri.DisplayLayout.Bands[m_ds.DPMFILES.TableName].Columns[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName].ValueList = destinationFolderValueList;

            return destinationFolderValueList;
        }

        /// <summary>
        /// Adds a display item for a path unless one already exists with the same path, compared
        /// case-insensitively. The label is name plus the part of the path from one character
        /// before rootPath's length, then a suffix naming the top node. With rootPath c:\work\ (8
        /// chars) and path C:\Work\Sub\, Substring(7) appends \Sub\. rootPath is used only for its
        /// length.
        /// </summary>
        private void AddDestinationFolderValueListItem(ValueList valueList, string rootPath, string path, string name, Image image)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "AddDestinationFolderValueListItem", "{0}, {1}, {2}", rootPath, path, name);
            bool alreadyExists = false;
            foreach (ValueListItem item in valueList.ValueListItems)
            {
                if (item.DataValue.ToString().ToLower() == path.ToLower())
                {
                    alreadyExists = true;
                    break;
                }
            }

            if (!alreadyExists)
            {
                if (path.Length > rootPath.Length)
                {
                    name += path.Substring(rootPath.Length - 1);
                }

                if (ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(path))
                {
                    // The suffix tells the user which top-level tree the folder belongs to: the
                    // web drive node with its account name, or the local network node.
                    name = name + " (" + FolderTreeController.SpeechLiveTopNodeWithAccountName + ")";
                }
                else
                {
                    name = name + " (" + WLStrings.LOCAL_NETWORK_TOPNODE_TEXT + ")";
                }

                // The path stays the DataValue that cells store; only the label is shown.
                var valueListDestination = new ValueListItem(path, name.TrimEnd(new char[] { '\\' }));
                valueListDestination.Appearance.Image = image;
                valueListDestination.Appearance.Cursor = Cursors.Hand;
                valueList.ValueListItems.Add(valueListDestination);
            }
        }

        /// <summary>
        /// This overload only recomputes button states; it neither reloads nor clears the rows.
        /// </summary>
        private void refreshList()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "refreshList");
            updateDLButtonEnabledState();
        }

        /// <summary>
        /// Reloads the table from the given dictations. The selection and rows are cleared first.
        /// An empty or null array returns early, but the finally block still accepts changes, ends
        /// the grid update and refreshes the buttons. An exception is logged, and rows added before
        /// it remain.
        /// </summary>
        private void refreshList(IDictationProperty[] arr, string dpmPath)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "refreshList");
            GridHelper.clearSelectionRowsFast(gri);
            m_ds.DPMFILES.Clear();
            try
            {
                // BeginUpdate sits inside the try so that the EndUpdate in finally always pairs
                // with it, including on the early return.
                gri.BeginUpdate();

                if (arr == null || arr.Length == 0)
                    return;

                bool enforceTranPendingStateForDPMDownloadedFiles = _downloadSettings.EnforceTranPendingStateForDPMDownloadedFiles;
                bool keepSourceSubfolderStructure = _downloadSettings.KeepSourceSubfolderStructure;

                string userLocalWorkFolder = UserSettController.QuickAccess.USER_LOCALWORK_PATH;
                string userInboxFolder = DPMAutoDownloadHelper.determineFolder(UserSettController.QuickAccess.USER_INBOX_PATH, userLocalWorkFolder);

                string authFolderInStateSuspended = "";
                string authFolderInStateFinished = "";
                bool webdriveTargetLocationForDownload = false;
                // The web drive target applies only when the web drive is enabled and the target
                // setting is one of the two web drive cases; every other combination uses the
                // local destination helper.
                if (ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>(false).IsWebDriveEnabled)
                    switch (_downloadSettings.TargetLocationForDownload)
                    {
                        case UICommon.Enums.DpmDownloadTargetLocationSettingType.SpeechLive:
                        case UICommon.Enums.DpmDownloadTargetLocationSettingType.PreferSpeechLive:
                            webdriveTargetLocationForDownload = true;
                            break;
                    }

                // Only authors get the suspended and finished folders; for other roles these stay
                // empty strings when passed to the helper.
                if (RoleInfo.IsAuthor)
                {
                    authFolderInStateSuspended = DPMAutoDownloadHelper.determineFolder(UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_SUSPENDED_FOLDER),
                       userLocalWorkFolder);
                    authFolderInStateFinished = DPMAutoDownloadHelper.determineFolder(UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER),
                        userLocalWorkFolder);
                }

                for (int i = 0; i < arr.Length; ++i)
                {
                    _dictPropByFilePath[arr[i].DictationFileName] = (arr[i]);
                    if (enforceTranPendingStateForDPMDownloadedFiles)                    
                    {
                        // Overwrites State on the caller's dictation objects, before the
                        // destination helpers see them.
                        arr[i].State = enDictationState.TranscriptionPending;                        
                    }

                    bool skip = false;
                    string fileDirectory = Path.GetDirectoryName(arr[i].DictationFileName);
                    // Source subfolder relative to dpmPath: with dpmPath E:\DICT and a file in
                    // E:\DICT\FOLDER_A, Substring(7) gives \FOLDER_A and the trim leaves FOLDER_A.
                    // A file directly in dpmPath gives an empty string.
                    string subfolderNameInDPM = !DirectoryHelper.dirCompareByPath(fileDirectory, dpmPath) && fileDirectory.Length > dpmPath.Length
                        ? fileDirectory.Substring(dpmPath.Length).TrimStart('\\') : "";

                    string relativeDestinationFolder = string.Empty;
                    if (webdriveTargetLocationForDownload)
                    {
                        relativeDestinationFolder = DPMAutoDownloadHelper.GetWebDriveDpmDownloadDestinationFolder(arr[i], keepSourceSubfolderStructure, false);
                    }
                    else
                    {
                        relativeDestinationFolder = DPMAutoDownloadHelper.GetLocalDpmDownloadDestinationFolder(arr[i], authFolderInStateFinished, userLocalWorkFolder, authFolderInStateSuspended, userInboxFolder, keepSourceSubfolderStructure, subfolderNameInDPM, false, out skip);
                    }
                    _subfolderStructureByFilePath[arr[i].DictationFileName] = subfolderNameInDPM;
                    if (skip)
                    {
                        // When the local helper reports skip, an attempt is made to remove the
                        // folder it returned without recursion; this fails on a non-empty folder,
                        // and any failure is ignored. The row is still added.
                        try
                        {
                            Directory.Delete(relativeDestinationFolder, false);
                        }
                        catch { }
                    }
                    // Passes i as the row index; because the table was cleared first, i is the
                    // position where the new grid row is expected.
                    addDictInfoToDS(arr[i], i, relativeDestinationFolder, webdriveTargetLocationForDownload);
                }
                // Highlights the first row so the playback panel and info label start with a
                // selection.
                gri.Rows[0].Selected = true;
            }
            catch (System.Exception ex)
            {
                Trace.LogError(ex);
            }
            finally
            {
                // Marks all rows unchanged, so the loaded values count as the baseline rather than
                // as edits.
                m_ds.DPMFILES.AcceptChanges();
                gri.EndUpdate();
                updateDLButtonEnabledState();
            }
        }

        /// <summary>
        /// Builds one table row from a dictation, adds it, then styles that row's grid cells by
        /// index. Ticking depends on the size limit, and email and SR defaults come from the
        /// dictation's delivery type and the user settings. Flags are written after the row is
        /// added, directly on the data row.
        /// </summary>
        private void addDictInfoToDS(IDictationProperty dict, int index, string destinationFolder, bool isWebDriveDictation)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "addDictInfoToDS", "{0}", index);
            DSDPMDL.DPMFILESRow row = m_ds.DPMFILES.NewDPMFILESRow();
            row.DPMDL_FILESPEC = dict.DictationFileName;
            string specialInstructionFileName = dict.SpecialInstructionFileName;
            row.DPMDL_SPECINSTR_FILENAME = specialInstructionFileName == null ? "" : specialInstructionFileName;
            row.DPMDL_FILENAME = DirectoryHelper.getFileName(dict.DictationFileName);
            row.DPMDL_ISENCRYPTED = dict.Encrypted;
            try
            {
                // If the length conversion throws, the length column is left unset and loading
                // continues.
                row.DPMDL_DICTLENGTH = DateHelper.intMillisecToTimeSpanSecondRounded(dict.DictationLength);
            }
            catch
            {
            }
            var fileInfo = new FileInfo(dict.DictationFileName);
            row.DPMDL_ISFILELONGERTHANMAX = fileInfo.Length > UserSettController.QuickAccess.DPM_MaxFileSizeDuringDownload;
            // Ticked unless the size limit is in use and the file is over the maximum, so oversize
            // files start unticked.
            row.DPMDL_TODOWNLOAD = !_downloadSettings.UseFileSizeLimitDuringDownload || !row.DPMDL_ISFILELONGERTHANMAX;
            row.DPMDL_DESTINATIONFOLDER = DirectoryHelper.addMissingBackslash(destinationFolder);
            row.DPMDL_ISWEBDRIVE = isWebDriveDictation;
            m_ds.DPMFILES.AddDPMFILESRow(row);
            
            // Email is read-only for web drive destinations, and the encrypted flag is never
            // editable.
            gri.Rows[index].Cells[m_ds.DPMFILES.DPMDL_SENDTOEMAILColumn.ColumnName].Activation = isWebDriveDictation ? Activation.NoEdit : Activation.AllowEdit;
            gri.Rows[index].Cells[m_ds.DPMFILES.DPMDL_ISENCRYPTEDColumn.ColumnName].Activation = Activation.Disabled;
            if (_downloadSettings.UseFileSizeLimitDuringDownload && row.DPMDL_ISFILELONGERTHANMAX)
            {
                try
                {
                    // Oversize files show their length in red both normally and when selected, but
                    // only while the size limit is in use.
                    gri.Rows[index].Cells[m_ds.DPMFILES.DPMDL_DICTLENGTHColumn.ColumnName].Appearance.ForeColor = Color.Red;
                    gri.Rows[index].Cells[m_ds.DPMFILES.DPMDL_DICTLENGTHColumn.ColumnName].SelectedAppearance.ForeColor = Color.Red;
                }
                catch
                {
                }
            }

            var downloadDelivery = DPMAutoDownloadHelper.GetDeliveryType(dict);
            // Stores the delivery value only when it is some kind of TS or web drive SR; otherwise
            // 0, which DPMSelectedFileNames then ignores.
            row.DPMDL_QUEUEFORSPEECHLIVETSORSR = downloadDelivery.IsAnyKindOfTS() || downloadDelivery.IsAnyKindOfSpeechLiveSR() ? (int)downloadDelivery : 0;

            // Email is preset when the delivery type includes it, or when the delivery type is 0
            // and the send-by-mail-after-download setting is on.
            if (downloadDelivery.HasFlag(enDPMDownloadDeliveryType.Email) || ((int)downloadDelivery == 0 && UserSettController.QuickAccess.DPM_SendByMailAfterDownload))
            {
                row.DPMDL_SENDTOEMAIL = true;
            }            

            // Encrypted rows get a read-only SR cell. Otherwise SR is preset by the SR flag, or,
            // when there is no delivery type and SR after download is enabled, either
            // unconditionally or only when the configured custom property matches the configured
            // value. A failed property lookup leaves SR unset.
            if (!gri.Columns[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName].Hidden)
            {
                if (row.DPMDL_ISENCRYPTED)
                {
                    try
                    {
                        gri.Rows[index].Cells[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName].Activation = Activation.NoEdit;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    if (downloadDelivery.HasFlag(enDPMDownloadDeliveryType.SR))
                    {
                        row.DPMDL_SENDTOSR = true;
                    }
                    else if ((int)downloadDelivery == 0 && _downloadSettings.SrEnabledAfterDpmDownload)
                    {
                        if (UserSettController.QuickAccess.DPM_CriteriaEnabledForSrAfterDpmDownload)
                        {
                            try
                            {
                                object prop = "";
                                dict.GetCustomProperty(
                                    UserSettController.QuickAccess.DPM_CriteriaPropertyForSrAfterDpmDownload,
                                    ref prop);
                                row.DPMDL_SENDTOSR = StringHelper.compare(
                                    UserSettController.QuickAccess.DPM_CriteriaValueForSrAfterDpmDownload,
                                    prop as string, true);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            row.DPMDL_SENDTOSR = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Download and Deselect All need at least one ticked row, and Select All needs fewer
        /// ticked rows than total rows. The SR buttons look only at ticked, non-encrypted rows: one
        /// row not yet flagged enables select, and one row already flagged enables deselect.
        /// </summary>
        private void updateDLButtonEnabledState()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "updateDLButtonEnabledState");
            DpmDownloadItem[] selFiles = DPMSelectedFileNames;
            btnDownload.Enabled = selFiles != null && selFiles.Length > 0;
            btnSelectAll.Enabled = selFiles != null && selFiles.Length < gri.Rows.Count;
            btnDeselectAll.Enabled = selFiles != null && selFiles.Length > 0;
            btnSelectAllForSR.Enabled = selFiles != null && selFiles.FirstOrDefault(x => !x.IsSrDictation.Value && !x.IsEncrypted) != null;
            btnDeselectAllFromSR.Enabled = selFiles != null && selFiles.FirstOrDefault(x => x.IsSrDictation.Value && !x.IsEncrypted) != null;
        }

        /// <summary>
        /// Applies the entry's operation to all rows or only the highlighted ones, without
        /// committing per row, then commits once through updateDS.
        /// </summary>
        private void onCtxInList(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "onCtxInList");
            
            DPMDLListSelCtxMenuItem item = sender as DPMDLListSelCtxMenuItem;
            if( item != null)
            {
                System.Collections.IEnumerable list;
                if(false == item.SelectedOnly)
                    list = gri.Rows;
                else 
                    list = gri.SelectedRows;
                
                foreach(var dr in list)
                    setDictationCheckedState((UltraGridRow)dr, item.StateOp, false);
                
                updateDS();
            }            
        }

        /// <summary>
        /// Sets the tick to false for DESELECT, or for TOGGLE on a ticked row; every other case
        /// sets it to true. So TOGGLE flips true to false and false to true.
        /// </summary>
        private void setDictationCheckedState(UltraGridRow row, enSetDictCheckedState stateOp, bool bUpdateDS)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "setDictationCheckedState", "{0}", bUpdateDS);
            
            var downLoadCell = row.Cells[m_ds.DPMFILES.DPMDL_TODOWNLOADColumn.ColumnName];            
            downLoadCell.Value =((stateOp  == enSetDictCheckedState.DESELECT)||((stateOp == enSetDictCheckedState.TOGGLE)&&((bool)downLoadCell.Value))) ? false : true;
            if (bUpdateDS)
                updateDS();
        }

        /// <summary>
        /// Pushes pending grid edits into the table, then marks the whole dataset unchanged.
        /// </summary>
        private void updateDS()
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "updateDS");
            gri.UpdateData();
            m_ds.AcceptChanges();
        }

        private void FrmDPMDownloadFileList_Closing(object sender, CancelEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "FrmDPMDownloadFileList_Closing");
        }
        
        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "btnRefresh_Click");
            refreshList();
        }

        /// <summary>
        /// Local destinations get their full path as the cell tooltip; web drive destinations get
        /// none.
        /// </summary>
        private void gri_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_InitializeRow");
            var destinationFolderCell = e.Row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName];
            if (destinationFolderCell.Value != null && destinationFolderCell.Value.ToString() != "")
            {
                string destinationFolderPath = destinationFolderCell.Value.ToString();
                destinationFolderCell.ToolTipText = ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(destinationFolderPath) ? String.Empty : destinationFolderPath;
            }
        }

        /// <summary>
        /// Reacts only to a left press on the browse button of a destination cell. If the clicked
        /// row is not highlighted, the selection is replaced by that row alone, so the picker
        /// changes just it; if it is highlighted, the whole highlighted set changes.
        /// </summary>
        private void gri_MouseDown(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_MouseDown");

            CellUIElement element = gri.getCellUIElementFromPoint(e);

            if (element == null || element.Row == null)
                return;

            if (e.Button == MouseButtons.Left && element.Column.Key == m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName && element.ChildElements != null)
            {
                foreach (UIElement UIElem in element.ChildElements)
                {
                    EditButtonUIElement editButtonUIElement = UIElem as EditButtonUIElement;
                    if (editButtonUIElement != null && editButtonUIElement.IsPressed)
                    {
                        if (!element.Row.Selected)
                        {
                            gri.SelectedRows.All = new object[] { element.Row };
                        }
                        SelectDestinationFolder(element.Row.Cells[m_ds.DPMFILES.DPMDL_DESTINATIONFOLDERColumn.ColumnName]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the menu on each right-click, disposing the previous one. The first three
        /// entries act on all rows and the last three on highlighted rows. Select All is enabled
        /// while some rows are unticked and Deselect All once one is ticked, Toggle All is always
        /// enabled, and the highlighted entries need a highlighted row. An empty grid shows an
        /// empty menu.
        /// </summary>
        private void gri_RightMouseDown(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_RightMouseDown");

            if (_gridContextMenu != null)
            {
                _gridContextMenu.Dispose();
            }
            ContextMenu ctxMenu = new ContextMenu();
            _gridContextMenu = ctxMenu;
            // menu total # entries in list
            int total = gri.Rows.Count;
            // menu total selected entries in list
            int totalSelected = gri.SelectedRows.Count;
            
            if(total > 0)
            {
                DpmDownloadItem[] entries = DPMSelectedFileNames;
                //Menu entry: Select all
                DPMDLListSelCtxMenuItem ctxItemSelAll = new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_SEL_ALL,new System.EventHandler(onCtxInList), enSetDictCheckedState.SELECT );
                ctxMenu.MenuItems.Add(ctxItemSelAll);
                ctxItemSelAll.Enabled = entries.Length < total;
                
                //Menu entry: Deselect all
                DPMDLListSelCtxMenuItem ctxItemDeselAll = new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_DESEL_ALL, new System.EventHandler(onCtxInList), enSetDictCheckedState.DESELECT );
                ctxMenu.MenuItems.Add(ctxItemDeselAll);
                ctxItemDeselAll.Enabled = entries.Length > 0;
                
                //Menu entry: Toggle all
                ctxMenu.MenuItems.Add(new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_TOGGLE_ALL, new System.EventHandler(onCtxInList), enSetDictCheckedState.TOGGLE ));
                
                //Separator                
                ctxMenu.MenuItems.Add("-");

                //Menu entry: Select highlighted
                DPMDLListSelCtxMenuItem ctxItemSelHighlighted = new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_SEL_HIGHLIGHTED, new System.EventHandler(onCtxInList), enSetDictCheckedState.SELECT, true );
                ctxMenu.MenuItems.Add(ctxItemSelHighlighted);
                ctxItemSelHighlighted.Enabled = (totalSelected > 0);
                                
                //Menu entry: Deselect highlighted
                DPMDLListSelCtxMenuItem ctxItemDeselHighlighted = new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_DESEL_HIGHLIGHTED, new System.EventHandler(onCtxInList), enSetDictCheckedState.DESELECT, true );
                ctxMenu.MenuItems.Add(ctxItemDeselHighlighted);
                ctxItemDeselHighlighted.Enabled = (totalSelected > 0);
      
                //Menu entry: Toggle highlighted
                DPMDLListSelCtxMenuItem ctxItemTogHighlighted = new DPMDLListSelCtxMenuItem(WLStrings.DPMDLLIST_CTXITEM_TOGGLE_HIGHLIGHTED, new System.EventHandler(onCtxInList), enSetDictCheckedState.TOGGLE, true );
                ctxMenu.MenuItems.Add(ctxItemTogHighlighted);
                ctxItemTogHighlighted.Enabled = (totalSelected > 0);

            } /* if (total > 0) */

            ctxMenu.Show(gri, new System.Drawing.Point(e.X, e.Y));
        }

		private void gri_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+A highlights every row; it does not tick them for download.
			if (e.Control && e.KeyCode == Keys.A) // Handle Ctrl + A key for selecting all rows
			{
				UltraGridRow[] rows = gri.Rows.AsEnumerable().ToArray();
				gri.Selected.Rows.All = rows;
			}
		}

        /// <summary>
        /// Blocks edits to the encrypted flag, and to SR or email cells marked NoEdit, then
        /// highlights only that row. A change to the download tick makes SR editable only when the
        /// row becomes ticked and is not encrypted, and email editable only when it becomes ticked
        /// and is not a web drive row.
        /// </summary>
        private void gri_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_BeforeCellUpdate");

            if (e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_ISENCRYPTEDColumn.ColumnName ||
                (e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName &&  e.Cell.Activation == Activation.NoEdit) ||
                (e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_SENDTOEMAILColumn.ColumnName && e.Cell.Activation == Activation.NoEdit))
            {
                e.Cancel = true;
                GridHelper.clearSelectionRowsFast(gri);
                try
                {
                    e.Cell.Row.Selected = true;
                }
                catch { }
            }

            if (e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_TODOWNLOADColumn.ColumnName)
            {
                try
                {
                    // Uses NewValue because the cell still holds the old tick during this event;
                    // any failure in the casts is ignored and the activations stay as they were.
                    e.Cell.Row.Cells[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName].Activation =
                    (bool)e.NewValue && !(bool)e.Cell.Row.Cells[m_ds.DPMFILES.DPMDL_ISENCRYPTEDColumn.ColumnName].Value ? Activation.AllowEdit : Activation.NoEdit;

                    bool isFolderWebDrive = (bool)e.Cell.Row.Cells[m_ds.DPMFILES.DPMDL_ISWEBDRIVEColumn.ColumnName].Value;
                    e.Cell.Row.Cells[m_ds.DPMFILES.DPMDL_SENDTOEMAILColumn.ColumnName].Activation =
                    (bool)e.NewValue && !isFolderWebDrive ? Activation.AllowEdit : Activation.NoEdit;
                }
                catch 
                { 
                }
            }  
        }

        /// <summary>
        /// Changes to the tick or SR columns are committed at once and the buttons refreshed, since
        /// both feed DPMSelectedFileNames; email edits are not handled here.
        /// </summary>
        private void gri_AfterCellUpdate(object sender, CellEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_AfterCellUpdate");

            if(e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_TODOWNLOADColumn.ColumnName || e.Cell.Column.Key == m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName)
            {
                m_ds.AcceptChanges();
                updateDLButtonEnabledState();
            }
        }

        /// <summary>
        /// Playback is available only when exactly one row is highlighted. Each play button is then
        /// enabled when its file exists: the dictation itself, or its special instruction file.
        /// </summary>
        private void gri_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "gri_AfterSelectChange");

            if (e.Type == typeof(UltraGridRow) && gri.SelectedRows.Count == 1)
            {
                playbackPanel.PlaybackGroupEnabled = true;
                DSDPMDL.DPMFILESRow selectedRow = gri.SelectedDataRow as DSDPMDL.DPMFILESRow;
                if (selectedRow != null)
                {
                    playbackPanel.PlayDictationEnabled = DirectoryHelper.CommonFastFileExists(selectedRow.DPMDL_FILESPEC);
                    playbackPanel.PlayInstructionEnabled = DirectoryHelper.CommonFastFileExists(selectedRow.DPMDL_SPECINSTR_FILENAME);
                }
                else
                {
                    playbackPanel.PlayDictationEnabled = false;
                    playbackPanel.PlayInstructionEnabled = false;
                }
            }
            else
            {
                playbackPanel.PlaybackGroupEnabled = false;
            }
            UpdateSelectedDictationInfo();
        }
        
        
        
        /// <summary>
        /// Ticks every row and commits once at the end, not per row.
        /// </summary>
        private void btnSelectAll_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "btnSelectAll_Click");
            foreach (UltraGridRow row in gri.Rows)
                setDictationCheckedState(row, enSetDictCheckedState.SELECT, false);
            updateDS();
        }

        /// <summary>
        /// Clears the tick on every row and commits once at the end.
        /// </summary>
        private void btnDeselectAll_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "btnDeselectAll_Click");
            foreach (UltraGridRow row in gri.Rows)
                setDictationCheckedState(row, enSetDictCheckedState.DESELECT, false);
            updateDS();
        }

        /// <summary>
        /// Flags only the SR cells that are editable, so unticked and encrypted rows keep their
        /// value.
        /// </summary>
        private void btnSelectAllForSR_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in gri.Rows)
            {
                var isSendToSrCheckBox = row.Cells[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName];
                if (isSendToSrCheckBox.Activation != Activation.NoEdit)
                {
                    isSendToSrCheckBox.Value = true;
                }
            }
            updateDS();
        }

        /// <summary>
        /// Clears only the SR cells that are editable, so unticked and encrypted rows keep their
        /// value.
        /// </summary>
        private void btnDeselectAllFromSR_Click(object sender, EventArgs e)
        {
            foreach (UltraGridRow row in gri.Rows)
            {
                var isSendToSrCheckBox = row.Cells[m_ds.DPMFILES.DPMDL_SENDTOSRColumn.ColumnName];
                if (isSendToSrCheckBox.Activation != Activation.NoEdit)
                {
                    isSendToSrCheckBox.Value = false;
                }
            }
            updateDS();
        }

        /// <summary>
        /// Right-aligns both SR buttons to the grid's right edge using the wider button's width:
        /// with the grid's Right at 500 and widths 120 and 90, both Lefts become 380.
        /// </summary>
        private void SrRelatedButtonSizeChanged(object sender, EventArgs e)
        {
            if (btnSelectAllForSR.Width > btnDeselectAllFromSR.Width)
            {
                btnDeselectAllFromSR.Left = btnSelectAllForSR.Left = gri.Right - btnSelectAllForSR.Width;
            }
            else
            {
                btnDeselectAllFromSR.Left = btnSelectAllForSR.Left = gri.Right - btnDeselectAllFromSR.Width;
            }
        }

        /// <summary>
        /// Plays the highlighted row's dictation, or its special instruction when specialInst is
        /// true; nothing happens without a highlighted data row.
        /// </summary>
        private void onCommonPlayBtnClick(bool specialInst)
        {
            Trace.LogEnter("FrmDPMDownloadFileList", "onCommonPlayBtnClick", "{0}", specialInst);

            DSDPMDL.DPMFILESRow selectedRow = gri.SelectedDataRow as DSDPMDL.DPMFILESRow;
            if (selectedRow != null)
            {
                Helpers.PlayStopToggleHelper.playSelectedDictation(selectedRow.DPMDL_FILESPEC, specialInst);
            }
        }        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The right-click menu is created outside components, so it is disposed and cleared
            // here before the components are disposed.
            Trace.LogEnter("FrmDPMDownloadFileList", "Dispose", "{0}", disposing);
            if (disposing)
            {
                clearChildBindings(this);
                if (_gridContextMenu != null)
                {
                    _gridContextMenu.Dispose();
                    _gridContextMenu = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDPMDownloadFileList));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("DPMFILES", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_TODOWNLOAD");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_ISENCRYPTED");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILESPEC");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILENAME");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_DICTLENGTH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_SPECINSTR_FILENAME");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_AUTOINCREMENT");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_ISFILELONGERTHANMAX");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILEDIRECTORY");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_SENDTOSR");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_DESTINATIONFOLDER");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();

            this.btnDownload = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnHelp = new Infragistics.Win.Misc.UltraButton();
            this.m_ds = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DSDPMDL();
            this.grpFiles = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpDictationInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblDictationInfo = new Infragistics.Win.Misc.UltraLabel();
            this.btnDeselectAllFromSR = new Infragistics.Win.Misc.UltraButton();
            this.btnSelectAllForSR = new Infragistics.Win.Misc.UltraButton();
            this.playbackPanel = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback.PlaybackPanel();
            this.btnDeselectAll = new Infragistics.Win.Misc.UltraButton();
            this.btnSelectAll = new Infragistics.Win.Misc.UltraButton();
            this.gri = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.DPMDLGrid();
            this.chkDeleteDownloadedFiles = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecCheckBoxCommonStyle();
            ((System.ComponentModel.ISupportInitialize)(this.m_ds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpFiles)).BeginInit();
            this.grpFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDictationInfo)).BeginInit();
            this.grpDictationInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gri)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDownload
            // 
            resources.ApplyResources(this.btnDownload, "btnDownload");
            this.btnDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDownload.Name = "btnDownload";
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
            // m_ds
            // 
            this.m_ds.CaseSensitive = true;
            this.m_ds.DataSetName = "DSDPMDL";
            this.m_ds.Locale = new System.Globalization.CultureInfo("en-US");
            this.m_ds.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // grpFiles
            // 
            resources.ApplyResources(this.grpFiles, "grpFiles");
            this.grpFiles.Controls.Add(this.grpDictationInfo);
            this.grpFiles.Controls.Add(this.btnDeselectAllFromSR);
            this.grpFiles.Controls.Add(this.btnSelectAllForSR);
            this.grpFiles.Controls.Add(this.playbackPanel);
            this.grpFiles.Controls.Add(this.btnDeselectAll);
            this.grpFiles.Controls.Add(this.btnSelectAll);
            this.grpFiles.Controls.Add(this.gri);
            this.grpFiles.Controls.Add(this.chkDeleteDownloadedFiles);
            this.grpFiles.Name = "grpFiles";
            this.grpFiles.StyleLibraryName = "NEWSTYLESET";
            this.grpFiles.StyleSetName = "ULTRAGRPBOX";
            // 
            // grpDictationInfo
            // 
            resources.ApplyResources(this.grpDictationInfo, "grpDictationInfo");
            this.grpDictationInfo.Controls.Add(this.lblDictationInfo);
            this.grpDictationInfo.Name = "grpDictationInfo";
            this.grpDictationInfo.StyleLibraryName = "NEWSTYLESET";
            this.grpDictationInfo.StyleSetName = "ULTRAGRPBOX";
            // 
            // lblDictationInfo
            // 
            resources.ApplyResources(this.lblDictationInfo, "lblDictationInfo");
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.Word;
            resources.ApplyResources(appearance1, "appearance4");
            resources.ApplyResources(appearance1.FontData, "appearance4.FontData");
            appearance1.ForceApplyResources = "|FontData";
            this.lblDictationInfo.Appearance = appearance1;
            this.lblDictationInfo.ImageSize = new System.Drawing.Size(14, 14);
            this.lblDictationInfo.Name = "lblDictationInfo";
            this.lblDictationInfo.StyleLibraryName = "NEWSTYLESET";
            this.lblDictationInfo.StyleSetName = "ULTRALABEL";
            // 
            // btnDeselectAllFromSR
            // 
            resources.ApplyResources(this.btnDeselectAllFromSR, "btnDeselectAllFromSR");
            this.btnDeselectAllFromSR.Name = "btnDeselectAllFromSR";
            this.btnDeselectAllFromSR.SizeChanged += new System.EventHandler(this.SrRelatedButtonSizeChanged);
            this.btnDeselectAllFromSR.Click += new System.EventHandler(this.btnDeselectAllFromSR_Click);
            // 
            // btnSelectAllForSR
            // 
            resources.ApplyResources(this.btnSelectAllForSR, "btnSelectAllForSR");
            this.btnSelectAllForSR.Name = "btnSelectAllForSR";
            this.btnSelectAllForSR.Click += new System.EventHandler(this.btnSelectAllForSR_Click);
            // 
            // playbackPanel
            // 
            resources.ApplyResources(this.playbackPanel, "playbackPanel");
            this.playbackPanel.Name = "playbackPanel";
            // 
            // btnDeselectAll
            // 
            resources.ApplyResources(this.btnDeselectAll, "btnDeselectAll");
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // gri
            // 
            resources.ApplyResources(this.gri, "gri");
            this.gri.AutoApplySorting = true;
            this.gri.Cursor = System.Windows.Forms.Cursors.Hand;
            this.gri.DataSource = this.m_ds.DPMFILES;
            this.gri.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn2.Width = 27;
            ultraGridColumn1.Header.VisiblePosition = 1;
            ultraGridColumn1.Width = 18;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 42;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 66;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 44;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Width = 55;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Width = 46;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn8.Width = 58;
            ultraGridColumn9.Header.VisiblePosition = 8;
            ultraGridColumn9.Width = 44;
            ultraGridColumn10.Header.VisiblePosition = 9;
            ultraGridColumn10.Width = 101;
            ultraGridColumn11.Header.VisiblePosition = 10;
            ultraGridColumn11.Width = 158;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn2,
            ultraGridColumn1,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11});
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.gri.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.gri.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            appearance2.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            resources.ApplyResources(appearance2, "appearance1");
            appearance2.ForceApplyResources = "";
            this.gri.DisplayLayout.Override.CellAppearance = appearance2;
            appearance3.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance3, "appearance3");    
            appearance3.ForceApplyResources = "";
            this.gri.DisplayLayout.Override.RowAppearance = appearance3;
            this.gri.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.gri.GridLinesVisible = false;
            this.gri.Name = "gri";
            this.gri.StyleLibraryName = "NEWSTYLESET";
            this.gri.StyleSetName = "ULTRAGRID";
            this.gri.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnUpdate;
            this.gri.RightMouseDown += new System.Windows.Forms.MouseEventHandler(this.gri_RightMouseDown);
            this.gri.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gri_AfterCellUpdate);
            this.gri.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gri_InitializeRow);
            this.gri.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.gri_AfterSelectChange);
            this.gri.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.gri_BeforeCellUpdate);
            this.gri.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gri_KeyDown);
            this.gri.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gri_MouseDown);
            // 
            // chkDeleteDownloadedFiles
            // 
            resources.ApplyResources(this.chkDeleteDownloadedFiles, "chkDeleteDownloadedFiles");
            this.chkDeleteDownloadedFiles.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(90)))), ((int)(((byte)(125)))));
            this.chkDeleteDownloadedFiles.Name = "chkDeleteDownloadedFiles";
            // 
            // FrmDPMDownloadFileList
            // 
            this.AcceptButton = this.btnDownload;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.grpFiles);
            this.Name = "FrmDPMDownloadFileList";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmDPMDownloadFileList_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.m_ds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpFiles)).EndInit();
            this.grpFiles.ResumeLayout(false);
            this.grpFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDictationInfo)).EndInit();
            this.grpDictationInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gri)).EndInit();
            this.ResumeLayout(false);

        }		
        #endregion
    }
}
