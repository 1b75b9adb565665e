/*
 * Lists dictation files from a DSMANUALSYNC dataset in a grid and lets the user give selected rows
 * a destination folder through a browse button in the cell. It plays back a single selected
 * dictation and, on demand, copies the synchronizable files. The constructor stores the passed
 * dataset, builds the grid layout, then binds the grid to the dataset's SYNCFILES default view,
 * which rebuilds the layout a second time. Selection changes drive the playback panel and the info
 * label. Choosing a folder writes the lower-cased path into every selected row and re-checks
 * whether Synchronize can be enabled. Synchronizing copies the files, lets the dataset update its
 * rows from the copy result, then either closes with OK or reports how many failed and rebinds the
 * grid.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Collections.Generic;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets;
using Infragistics.Win.Misc;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	public class FrmManualSynchronization : FrmBase
	{
		/// <summary>
		/// Item positions in cmbDictationFilter; the click handler and the filter handler compare
		/// SelectedIndex against these to tell own dictations from all dictations.
		/// </summary>
		private const int DICTATION_FILTER_COMBO_OWN_DICTS_INDEX = 0;
		private const int DICTATION_FILTER_COMBO_ALL_DICTS_INDEX = 1;

		/// <summary>
		/// View shown when the filter combo selects own dictations; when it is null,
		/// btnSynchronize_Click passes an empty author profile name.
		/// </summary>
		private DataView _ownDicts;

		private System.ComponentModel.IContainer components = null;
		private DSMANUALSYNC dsManualSync;
		private Infragistics.Win.Misc.UltraLabel lblDescription;
		private Infragistics.Win.Misc.UltraButton btnSynchronize;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnHelp;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistGrid griFiles;
		private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback.PlaybackPanel playbackPanel;
		private Infragistics.Win.Misc.UltraGroupBox grpDictationInfo;
		private Infragistics.Win.Misc.UltraLabel lblDictationInfo;
		private ComboBox cmbDictationFilter;
		private Infragistics.Win.Misc.UltraLabel lblDictationCountInfoCurrentUserText;
		private Infragistics.Win.Misc.UltraLabel lblDictationCountInfoAllDictsText;

		public FrmManualSynchronization(DSMANUALSYNC dsFiles)
		{
			Trace.LogEnter("FrmManualSynchronization", "FrmManualSynchronization");

			// The designer binds the grid to its own empty DSMANUALSYNC instance; the field is
			// replaced by dsFiles right after, before anything reads rows from it.
			InitializeComponent();

			playbackPanel.PlaybackGroupEnabled = false;
			playbackPanel.Enabled = false;

			dsManualSync = dsFiles;

			// Must run after dsManualSync is assigned, because it builds the destination-folder
			// value list from the passed dataset's rows.
			InitializeGridLayout();

			// Synchronize stays disabled until the dataset reports at least one destination;
			// SelectDestinationFolder re-evaluates this after each folder choice.
			btnSynchronize.Enabled = dsManualSync.IsDestinationFolderProvided;

            playbackPanel.CommonPlayButtonClick += new Common.EventHandling.TemplatedVoidDelegate<bool>(OnCommonPlayBtnClick);
            playbackPanel.StopPlayback += new Common.EventHandling.VoidDelegate(PlayStopToggleHelper.stop);
            playbackPanel.Initialize(false);

			lblDictationInfo.Appearance.Image = UICommon.Properties.Resources.helpicon_14x14;
			lblDictationInfo.Visible = false;

			// Rebinds the grid to the passed dataset's view, which also reruns
			// InitializeGridLayout.
			InitializeDictationFiltering();

			this.HelpID = 117;
        }

        private void InitializeDictationFiltering()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeDictationFiltering");
			
			InitializeDictationFilterCombo();
			InitializeDictCountLabels();
        }

		private void InitializeDictationFilterCombo()
        {
			Trace.LogEnter("FrmManualSynchronization", "InitializeDictationFilterCombo");

			// The filter combo stays hidden, so the grid always shows the whole SYNCFILES view.
			cmbDictationFilter.Visible = false;
			bindNewGridDataSource(dsManualSync.SYNCFILES.DefaultView);
		}

		private void InitializeDictCountLabels()
        {
            Trace.LogEnter("FrmManualSynchronization", "InitializeDictCountLabels");

            lblDictationCountInfoAllDictsText.Visible = false;
			lblDictationCountInfoCurrentUserText.Visible = false;
            // With both count labels hidden, the info label moves up into the slot of the
            // current-user label so no gap is left.
            lblDictationInfo.Top = lblDictationCountInfoCurrentUserText.Top;
        }

        private void InitializeGridLayout()
		{
			Trace.LogEnter("FrmManualSynchronization", "InitializeGridLayout");

			// The shared template is applied first; the settings below then override it for this
			// grid.
			TemplateFormWrapper.I.CopyGridTemplate(griFiles);

			UltraGridLayout l = griFiles.DisplayLayout;

			l.Override.HeaderPlacement = HeaderPlacement.FixedOnTop;
			l.Override.RowAppearance.BackColor = Color.FromKnownColor(KnownColor.Window);
			l.Override.RowAlternateAppearance.BackColor = Color.AliceBlue;
			l.Override.TipStyleHeader = TipStyle.Hide;
			// Cells are read-only for typing; the destination only changes through the edit
			// button, which sets cell values in code.
			l.Override.AllowUpdate = DefaultableBoolean.False;
			l.Override.SelectTypeCell = SelectType.ExtendedAutoDrag;
			l.Override.SelectTypeRow = SelectType.ExtendedAutoDrag;
            // Lets row errors set on SYNCFILES rows show in the grid; SelectDestinationFolder
            // clears them once a folder is chosen.
            l.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

			l.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

			UltraGridColumn ugcEncrypted = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_ENCRYPTEDColumn.ColumnName];
			ugcEncrypted.Header.VisiblePosition = 0;
			ugcEncrypted.Header.Caption = WLStrings.SR_EXCL_REASON_ENCRYPTED_FILE;
			ugcEncrypted.Header.Appearance.Image = WLResources.ColumnDictationEncrypted;
			ugcEncrypted.Header.Appearance.ImageHAlign = HAlign.Center;
			ugcEncrypted.Header.Appearance.ForeColor = Color.Transparent;				// I didn't managed to remove the caption in any other way - so just make it transparent
			ugcEncrypted.LockedWidth = true;
			try
			{
				// Sizes the column from the header icon, e.g. a 16-pixel-wide image gives (int)(16
				// * 2.3) + 10 = 36 + 10 = 46; if there is no image the cast or access throws, and
				// the width set by the template is kept.
				ugcEncrypted.Width = (int)(((Image)ugcEncrypted.Header.Appearance.Image).Width * 2.3f) + 10;
			}
			catch { }

			// Maps the boolean cell value to an icon: false shows nothing, true shows the
			// encrypted icon, so the column reads as a flag rather than text.
			ValueList vlEncrypted = new ValueList();
			ValueListItem vli = vlEncrypted.ValueListItems.Add(false);
			vli.Appearance.Image = null;
			vli = vlEncrypted.ValueListItems.Add(true);
			try
			{
				vli.Appearance.Image = WLResources.ColumnDictationEncrypted;
				vli.Appearance.ImageHAlign = HAlign.Center;
			}
			catch { }
			vlEncrypted.DisplayStyle = ValueListDisplayStyle.DataValue;
			ugcEncrypted.ValueList = vlEncrypted;

			UltraGridColumn ugcDestFolder = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName];
			ugcDestFolder.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;
			ugcDestFolder.ButtonDisplayStyle = ButtonDisplayStyle.OnMouseEnter;
			ugcDestFolder.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.EditButton;
			Infragistics.Win.Appearance appBrowse = new Infragistics.Win.Appearance();
			appBrowse.Image = WLResources.BrowseButton;
			appBrowse.ImageHAlign = HAlign.Center;
			ugcDestFolder.CellButtonAppearance = appBrowse;

			// Value list that turns stored destination paths into friendly names such as a root
			// folder name plus its subpath.
			ValueList vlDest = AddDestinationFolderValueList();
			foreach (DSMANUALSYNC.SYNCFILESRow row in dsManualSync.SYNCFILES.Rows)
			{
				if (string.IsNullOrEmpty(row.SYNC_DESTINATIONFOLDER))
					continue;

				// The first preferred physical folder whose path is a case-insensitive prefix of
				// the row's destination supplies the display name and icon; rows that match no
				// preferred folder get no list item.
				foreach (FolderNodeBase nodeBase in FolderTreeController.PreferredTreeNodes)
				{
					if (nodeBase is PhysFolderNode)
					{
						PhysFolderNode node = nodeBase as PhysFolderNode;
						if (row.SYNC_DESTINATIONFOLDER.ToLower().StartsWith(node.FolderPath.ToLower()))
						{
							Image img = node.Image;
							if (img != null)
							{
								// cut for removing transparent space
								if (img.Width > 16)
								{
									img = ImageHelper.CutImage(img, img.Width - 16, 0);
								}
							}

							// The root path is lower-cased here, but the destination is passed as
							// stored in the row.
							AddDestinationFolderValueListItem(vlDest, node.FolderPath.ToLower(), row.SYNC_DESTINATIONFOLDER, node.BaseText, img);
							break;
						}
					}
				}
			}

			UltraGridColumn ugcAuthor = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_AUTHORColumn.ColumnName];
			// Setting min, max and width to the same value fixes the column at 75 pixels, so
			// AutoFitStyle cannot resize it.
			ugcAuthor.MinWidth = ugcAuthor.MaxWidth = ugcAuthor.Width = 75;

			UltraGridColumn ugcState = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_STATEColumn.ColumnName];
			ugcState.MinWidth = ugcState.MaxWidth = ugcState.Width = 150;
			ValueList vlState = new ValueList();
			// Each status value of the "Status" dictation property becomes a list item, so the
			// numeric state shows its identifier text.
			IEnumDescription[] stateValues = DictContWrapper.getDictationPropertyInfoObject("Status").EnumValues;
			for (int i = 0; i < stateValues.Length; i++)
			{
				IEnumDescription ied = stateValues[i];
				vli = new ValueListItem(ied.Value, ied.Identifier);
				vlState.ValueListItems.Add(vli);
			}
			ugcState.ValueList = vlState;

			UltraGridColumn ugcDictLength = l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_FILELENGTHColumn.ColumnName];
			ugcDictLength.MinWidth = ugcDictLength.MaxWidth = ugcDictLength.Width = 65;

			// The special-instruction path is only needed for the playback check, so it is hidden
			// from the user.
			l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_SPECINSTR_FILEPATHColumn.ColumnName].Hidden = true;
			l.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Width = 90;

			GridHelper.setGridDBColumnCaptions(griFiles, WLStrings.ResourceManager);
		}

		/// <summary>
		/// Write-only; the caller sets the explanatory text shown above the grid.
		/// </summary>
		internal string Description	{ set { this.lblDescription.Text = value; } }

		/// <summary>
		/// Shows where the selection will be synchronized to. With no selection the label is
		/// hidden. With one row it describes that row's destination. With several rows it describes
		/// the destination only if every row shares it, and hides the label otherwise.
		/// </summary>
		private void UpdateSelectedDictationInfo()
		{
			Trace.LogEnter("FrmManualSynchronization", "UpdateSelectedDictationInfo");

			switch (griFiles.SelectedRows.Count)
			{
				case 0:
				{
					HideSelectedDictationInfo();
					break;
				}
				case 1:
				{
					// An empty value means no folder is assigned yet, so the "will not be synched"
					// text is used.
					string sDestinationFolder = griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value.ToString();
					ShowSelectedDictationInfo(sDestinationFolder == "" ? WLStrings.TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED : string.Format(WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED, griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Text,
						griFiles.SelectedRows[0].Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].ToolTipText));
					break;
				}
				default:
				{
					bool isValid = true;
					string oldDestinationFolder = null;
					string sCurrentDestinationFolder;
					string sCurrentDestinationFolderDisplayText = "";
					foreach (UltraGridRow row in griFiles.SelectedRows)
					{
						sCurrentDestinationFolder = row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value.ToString();
						// The first row fixes the reference folder; any later row with a different
						// raw value ends the scan.
						if (oldDestinationFolder == null)
						{
							oldDestinationFolder = sCurrentDestinationFolder;
							sCurrentDestinationFolderDisplayText = row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Text;
						}
						else if (oldDestinationFolder != sCurrentDestinationFolder)
						{
							isValid = false;
							break;
						}
					}

					if (isValid)
					{
						// All selected rows share an empty destination, so the "will not be
						// synched" text is shown.
						if (string.IsNullOrEmpty(oldDestinationFolder))
							ShowSelectedDictationInfo(WLStrings.TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED);
						else
							ShowSelectedDictationInfo(string.Format(WLStrings.TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED, sCurrentDestinationFolderDisplayText, oldDestinationFolder));
					}
					else
					{
						HideSelectedDictationInfo();
					}

					break;
				}
			}
		}

		private void ShowSelectedDictationInfo(string info)
		{
			Trace.LogEnter("FrmManualSynchronization", "ShowSelectedDictationInfo", "{0}", info);

			if (!lblDictationInfo.Visible)
				lblDictationInfo.Show();

			lblDictationInfo.Text = info;
		}

		private void HideSelectedDictationInfo()
		{
			Trace.LogEnter("FrmManualSynchronization", "HideSelectedDictationInfo");

			if (lblDictationInfo.Visible)
				lblDictationInfo.Hide();
		}

		/// <summary>
		/// Creates an empty display-text value list and attaches it to the destination column,
		/// replacing any previous one, so each layout rebuild starts with a fresh list.
		/// </summary>
		private ValueList AddDestinationFolderValueList()
		{
			Trace.LogEnter("FrmManualSynchronization", "AddDestinationFolderValueList");

			ValueList vl = new ValueList();
			vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
			griFiles.DisplayLayout.Bands[dsManualSync.SYNCFILES.TableName].Columns[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].ValueList = vl;
			return vl;
		}

		/// <summary>
		/// Adds a display item for path unless an item with that lower-cased data value already
		/// exists. The name is the root display name plus the part of path after the root. For
		/// example, root "c:\dict\", path "c:\dict\inbox\" and name "Work" give "Work" + "\inbox\",
		/// which is trimmed to "Work\inbox".
		/// </summary>
		private void AddDestinationFolderValueListItem(ValueList valueList, string rootPath, string path, string name, Image image)
		{
			Trace.LogEnter("FrmManualSynchronization", "AddDestinationFolderValueListItem", "{0}, {1}, {2}", rootPath, path, name);

			// Check if valuelist item already exists
			bool doAdd = false;
			// The flag is set when a matching item is found, which skips the add below.
			foreach (ValueListItem vli in valueList.ValueListItems)
			{
				if (vli.DataValue.ToString().ToLower() == path)
				{
					doAdd = true;
					break;
				}
			}
			if (doAdd == false)
			{
				// Substring starts one character before the end of rootPath, so the separator
				// closing the root is kept between name and subpath.
				if (path.Length > rootPath.Length)
					name += path.Substring(rootPath.Length - 1);
				ValueListItem vli = new ValueListItem(path, name.TrimEnd('\\'));
				vli.Appearance.Image = image;
				vli.Appearance.Cursor = Cursors.Hand;
				valueList.ValueListItems.Add(vli);
			}

		}

		private void SelectDestinationFolder(UltraGridCell cellClicked)
		{
			Trace.LogEnter("FrmManualSynchronization", "SelectDestinationFolder");

			if (cellClicked != null)
			{
				// The dialog opens at the cell's current value; the call also passes a list of
				// folder types and the user adaptation folder path.
				BrowseForFolderEventArgs args = new BrowseForFolderEventArgs(cellClicked.Value.ToString(),
					new List<FolderType>() { FolderType.LOCAL_WORK_FOLDER, FolderType.BACKUP_FOLDER, FolderType.INBOX_FOLDER, FolderType.AUTH_ARCHIVE_FOLDER},
					new List<string>() { UserSettController.QuickAccess.USER_ADAPTATION_FOLDER_PATH}
					);

				FolderInputHelper.I.showDialog(FolderTreeController.RootTreeNodes, Text, args, 1, this, FolderNodeDisplayType.HideAnySpeechDriveNodes);
				// Cancelling leaves all rows and the value list unchanged.
				if (args.Cancel) return;

				ValueList vl = cellClicked.Column.ValueList as ValueList;
				// The item is added before the cells are set, so the new lower-cased value shows
				// its friendly name right away.
				AddDestinationFolderValueListItem(vl, args.RootFolderPath.ToLower(), args.FolderPath.ToLower(), args.RootFolderDisplayName, args.RootFolderImage);

				if (griFiles.SelectedRows.Count > 0)
				{
					// The chosen folder applies to every selected row, not just the clicked one;
					// griFiles_MouseDown makes sure the clicked row is among them.
					foreach (UltraGridRow row in griFiles.SelectedRows)
					{
						row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName].Value = args.FolderPath.ToLower();
						DSMANUALSYNC.SYNCFILESRow rowSyncFiles = griFiles.getDataRowOfGridRow(row) as DSMANUALSYNC.SYNCFILESRow;
						if (rowSyncFiles != null)
						{
							// Clearing errors removes any earlier error flag from the row once it
							// has a destination.
							rowSyncFiles.ClearErrors();
						}
					}
					btnSynchronize.Enabled = dsManualSync.IsDestinationFolderProvided;
					UpdateSelectedDictationInfo();
				}
			}
		}

		/// <summary>
		/// Plays the single selected dictation; specialInst is passed on to choose the
		/// special-instruction file. With no selected data row, nothing happens.
		/// </summary>
		private void OnCommonPlayBtnClick(bool specialInst)
		{
			Trace.LogEnter("FrmManualSynchronization", "OnCommonPlayBtnClick", "{0}", specialInst);

			DSMANUALSYNC.SYNCFILESRow rowSel = griFiles.SelectedDataRow as DSMANUALSYNC.SYNCFILESRow;
			if (rowSel != null)
				PlayStopToggleHelper.playSelectedDictation(rowSel.DictationFileFullPath, specialInst);
		}

		private void btnSynchronize_Click(object sender, EventArgs e)
		{
            Trace.LogEnter("FrmManualSynchronization", "btnSynchronize_Click");

			// An author profile is passed only when the own-dictations view exists and is
			// selected; otherwise an empty name is passed.
			string sCurAuthorProfile = _ownDicts != null && cmbDictationFilter.SelectedIndex == DICTATION_FILTER_COMBO_OWN_DICTS_INDEX ? UserSettController.QuickAccess.Rules_ActiveAuthorProfileName : "";
			List<string> files = dsManualSync.GetSynchronizableFiles(sCurAuthorProfile);
			List<string> destinationFolders = dsManualSync.GetDestinationFolderOfFiles(files, true);

			FileOpThreadParam fileOpTool = null;
			// Files and destination folders are passed as parallel arrays, each file going to the
			// folder at the same index.
			fileOpTool = DictCopyHelper.copyDictations(files.ToArray(), destinationFolders.ToArray(), true, enCopyDictationsCreateTargetFolders.NO , true, WLStrings.SYNCHRONIZE_TASK_DIALOG_CAPTION, false, enDictationState.None, enDictationRefreshMode.REFRESH_ONE_BY_ONE,false,false);
			
			int rowCount = dsManualSync.SYNCFILES.Rows.Count;
			dsManualSync.UpdateFileList(fileOpTool);
			int rowCountAfterSynch = dsManualSync.SYNCFILES.Rows.Count;
			// Rows that disappear from SYNCFILES after UpdateFileList count as synchronized. For
			// example, 5 files with 10 rows before and 7 after give 5 - (10 - 7) = 2 failures.
			int countNotSynchronized = files.Count - (rowCount - rowCountAfterSynch);

            if (countNotSynchronized > 0)
			{
				FormManager.MsgBoxError(string.Format(WLStrings.MESSAGE_ERROR_SYNCHRONIZATION_FAILED, countNotSynchronized));
				// The dialog stays open, and the grid is rebound and its layout rebuilt from the
				// updated rows.
				InitializeDictationFiltering();
			}
			else
				this.DialogResult = DialogResult.OK;

		}

		/// <summary>
		/// Playback is enabled only for a single selected row whose file exists and is not
		/// encrypted. Dragon dictations depend on the global setting and never enable instruction
		/// playback. Other files enable instruction playback when their special-instruction file
		/// exists.
		/// </summary>
		private void griFiles_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			Trace.LogEnter("FrmManualSynchronization", "griFiles_AfterSelectChange");

			bool playEnabled = false;
			bool specialInstructions = false;

			if (e.Type == typeof(UltraGridRow) && griFiles.SelectedRows.Count == 1)
			{
				DSMANUALSYNC.SYNCFILESRow row = griFiles.SelectedDataRow as DSMANUALSYNC.SYNCFILESRow;
				if (row != null && DirectoryHelper.CommonFastFileExists(row.DictationFileFullPath))
				{
					if (!row.SYNC_ENCRYPTED)
					{
						if (DirectoryHelper.IsDragonDictation(row.DictationFileFullPath))
						{
							playEnabled = PlayStopToggleHelper.IsDraPlayEnabled();
						}
						else
						{
							playEnabled = true;
							specialInstructions = DirectoryHelper.CommonFastFileExists(row.SYNC_SPECINSTR_FILEPATH);
						}
					}
				}
			}

			playbackPanel.PlayDictationEnabled = playEnabled;
			playbackPanel.PlayInstructionEnabled = specialInstructions;
			// The whole panel follows the dictation flag, so instruction playback alone never
			// enables the panel.
			playbackPanel.Enabled = playbackPanel.PlaybackGroupEnabled = playEnabled;
			UpdateSelectedDictationInfo();
		}

		/// <summary>
		/// Handles a left click on the browse button of a destination cell. The button is detected
		/// by finding a pressed edit-button element among the cell's children.
		/// </summary>
		private void griFiles_MouseDown(object sender, MouseEventArgs e)
		{
			Trace.LogEnter("FrmManualSynchronization", "griFiles_MouseDown");

            CellUIElement cellElement = griFiles.getCellUIElementFromPoint(e);
            if (cellElement == null || cellElement.Row == null) 
                return;

            if (e.Button == MouseButtons.Left)
            {
                if (cellElement.Column.Key == dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName)
                {
                    if (cellElement.ChildElements != null)
                    {
                        foreach (UIElement childElement in cellElement.ChildElements)
                        {
                            EditButtonUIElement button = childElement as EditButtonUIElement;
                            if (button != null && button.IsPressed)
                            {
                                // An unselected clicked row becomes the only selection; otherwise
                                // the existing multi-selection is kept and the chosen folder
                                // applies to all of it.
                                if (cellElement.Row.Selected == false)
                                    griFiles.SelectedRows.All = new object[] { cellElement.Row };

                                SelectDestinationFolder(cellElement.Row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName]);
                                return;
                            }
                        }
                    }
                }
            }
        }

		private void griFiles_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			Trace.LogEnter("FrmManualSynchronization", "griFiles_InitializeRow");

			UltraGridCell cell = e.Row.Cells[dsManualSync.SYNCFILES.SYNC_DESTINATIONFOLDERColumn.ColumnName];
			// The tooltip holds the full destination path; UpdateSelectedDictationInfo reads it as
			// the second argument of the single-row message.
			if (cell.Value != null && cell.Value.ToString() != "")
				cell.ToolTipText = cell.Value.ToString();
		}

		private void cmbDictationFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "cmbDictationFilter_SelectedIndexChanged");

            // Picks the own-dictations view or the full view; the view is then rebound.
            bindNewGridDataSource(cmbDictationFilter.SelectedIndex == DICTATION_FILTER_COMBO_OWN_DICTS_INDEX ? _ownDicts : dsManualSync.SYNCFILES.DefaultView);
        }

		private void bindNewGridDataSource(DataView dv)
		{
            Trace.LogEnter("FrmManualSynchronization", "bindNewGridDataSource");
                        
            griFiles.setDS(dv);
			// The layout is rebuilt after every rebind so the column settings and value lists
			// match the newly bound rows.
			InitializeGridLayout();
        }

        private void griFiles_Enter(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmManualSynchronization", "griFiles_Enter");
            
            // Activates a row when the grid gets focus so keyboard navigation has a starting
            // point. It tries the first visible row of the first scroll region and falls back to
            // the first row; if both throw, nothing is activated.
            if (griFiles.ActiveRow == null && griFiles.Rows.Count > 0)
            {
                // If no (valid) cell is active, try to activate one.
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
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls and the designer's column layout; the constructor later rebinds the
		/// grid and overrides most of these column settings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmManualSynchronization));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			UltraGridBand ultraGridBand2 = new UltraGridBand("SYNCFILES", -1);
			UltraGridColumn ultraGridColumn18 = new UltraGridColumn("SYNC_FILENAME");
			UltraGridColumn ultraGridColumn19 = new UltraGridColumn("SYNC_AUTHOR");
			UltraGridColumn ultraGridColumn21 = new UltraGridColumn("SYNC_STATE");
			UltraGridColumn ultraGridColumn23 = new UltraGridColumn("SYNC_FILELENGTH");
			UltraGridColumn ultraGridColumn24 = new UltraGridColumn("SYNC_DESTINATIONFOLDER");
			UltraGridColumn ultraGridColumn25 = new UltraGridColumn("SYNC_ENCRYPTED");
			UltraGridColumn ultraGridColumn26 = new UltraGridColumn("SYNC_SPECINSTR_FILEPATH");
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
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
			ultraGridColumn18.Header.VisiblePosition = 0;
			ultraGridColumn18.Width = 60;
			ultraGridColumn19.Header.VisiblePosition = 1;
			ultraGridColumn19.Width = 60;
			ultraGridColumn21.Header.VisiblePosition = 2;
			ultraGridColumn21.Width = 53;
			ultraGridColumn23.Header.VisiblePosition = 3;
			ultraGridColumn23.Width = 73;
			ultraGridColumn24.Header.VisiblePosition = 4;
			ultraGridColumn24.Width = 103;
			ultraGridColumn25.Header.VisiblePosition = 5;
			ultraGridColumn25.Width = 73;
			ultraGridColumn26.Header.VisiblePosition = 6;
			ultraGridColumn26.Width = 105;
			ultraGridBand2.Columns.AddRange(new object[] {
																												 ultraGridColumn18,
																												 ultraGridColumn19,
																												 ultraGridColumn21,
																												 ultraGridColumn23,
																												 ultraGridColumn24,
																												 ultraGridColumn25,
																												 ultraGridColumn26});
			this.griFiles.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
			appearance3.BorderColor = System.Drawing.SystemColors.Control;
			this.griFiles.DisplayLayout.Override.RowAppearance = appearance3;
			this.griFiles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.griFiles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
			this.griFiles.GridLinesVisible = true;
			this.griFiles.Name = "griFiles";
			this.griFiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.griFiles_MouseDown);
			this.griFiles.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.griFiles_AfterSelectChange);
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
			// cmbDictationFilter
			// 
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
