/*
 * Shows a two-tab dialog. The first grid lists log entries that callers push in as LogItem
 * objects. The second lists the names and paths of configuration files, gathered once in the
 * constructor. Each LogItem is stored twice: in a hashtable keyed by its generated ItemKey, and as
 * a typed dataset row whose LOG_ID holds the same key; copying and double-click link the two by
 * reading that hidden cell's text. Copying builds delimited text from one or both grids, through
 * either the Copy button or a context menu that is rebuilt on every right-click. The form must be
 * constructed before AddLogItem or UpdatelogItem is called, and each LogItem instance may be added
 * only once.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	/// <summary>
	/// Summary of SpeechMike Library and SpeechMike Recorder components,
    /// which information will be sent in case some of their parts are missing,
    /// drivers are not installed or versions do not match,
    /// and also a place where configuration files paths reside.
	/// </summary>
	public class FrmSummary : FrmBase
	{
        #region member variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCopyToClipboard;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid gri;
        private System.Windows.Forms.TabControl tcSummary;
        private System.Windows.Forms.TabPage tpExternalComponents;
        private System.Windows.Forms.TabPage tpConfigurationFiles;
        /// <summary>
        /// Typed dataset behind the first grid. Its LOGENTRY table is bound in the constructor and
        /// gets one row per added LogItem.
        /// </summary>
        private DSLOG m_ds_gri;
		/// <summary>
		/// Maps ItemKey strings to LogItem objects. It must hold an entry for every LOGENTRY row,
		/// because copying and double-click resolve a grid row to its item through the LOG_ID cell
		/// text; rows without an entry are skipped there.
		/// </summary>
		private System.Collections.Hashtable m_hshLogItems;
		private delegate void DelLogItemVoid(LogItem prgItem);
        
		/// <summary>
		/// Holds at most one handler at a time: the copy handler for the grid that was last
		/// right-clicked. Its current delegate is handed to the context menu item when the menu is
		/// built.
		/// </summary>
		private event System.EventHandler contextMenuCopyClicked;
        
        /// <summary>
        /// The dataset for parts of ConfigurationFilesPathsGrid.
        /// </summary>
        private System.Data.DataSet m_ds_confFilesPathsGri; 
        /// <summary>
        /// Last context menu shown. It is kept so it can be disposed when the next right-click
        /// builds a new one, or when the form is disposed.
        /// </summary>
        private ContextMenu m_mnuGrid;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid griConfFilesPaths;
        #endregion member variables

        #region membership
        /// <summary>
		/// Constructor.
		/// </summary>
		public FrmSummary()
		{
            Trace.LogEnter("FrmSummary", "FrmSummary");
			// The controls must exist before anything below touches gri or griConfFilesPaths.
			InitializeComponent();
            this.HelpWrapperObject = Help.I;

            // The table is bound before InitGrid runs, because InitGrid indexes Bands[0].Columns,
            // which only holds the LOGENTRY columns once a data source is set. InitGrid also
            // overrides designer settings such as row sizing (AutoFixed to AutoFree), the
            // alternate row colour and the header click action (SortMulti to Default), so it must
            // run after InitializeComponent.
            m_ds_gri = new DSLOG();         
			gri.DataSource = m_ds_gri.LOGENTRY;
			InitGrid();
			// The lookup table is created only here, so AddLogItem cannot be used before
			// construction finishes. Six is just the initial capacity; the table grows as needed.
			m_hshLogItems = new Hashtable(6);

            //Add Configuration Files Paths grid.
            initConfFilesPathsGrid();

            // Pressing Escape clicks btnClose, whose DialogResult is OK, so a modal display closes
            // with OK either way.
            this.CancelButton = btnClose;
		}

        /// <summary>
        /// AddLogItem : Adds a LogItem to list as well as Grid.
        /// </summary>
        /// <param name="logItem">Reference to the LogItem.</param>
        internal void AddLogItem(LogItem logItem)
		{
            Trace.LogEnter("FrmSummary", "AddLogItem");
            // Hashtable.Add throws ArgumentException for a key already present, so adding the same
            // LogItem instance twice fails here before any grid row is created. The table entry is
            // made first, so if adding the row later fails, the item stays in the table without a
            // row.
            m_hshLogItems.Add(logItem.ItemKey, logItem);
			AddlogItemToGrid(logItem);
		}

		/// <summary>
		/// Update the grid row of a LogItem
		/// </summary>
        /// <param name="logItem">LogItem to update</param>
		internal void UpdatelogItem(LogItem logItem)
		{
            Trace.LogEnter("FrmSummary", "UpdatelogItem");
            // FindByLOG_ID is the typed lookup on the table's primary key. An item that was never
            // added gives null, and the method then does nothing.
            DSLOG.LOGENTRYRow row = m_ds_gri.LOGENTRY.FindByLOG_ID(logItem.ItemKey);
            if (row != null)
            {
                UpdateRowFromLogItem(row, logItem);
                // Commits the new name and description so the row is left in the Unchanged state
                // rather than Modified.
                row.AcceptChanges();
            }
		}

        #endregion membership

        #region private
        /// <summary>
		/// Initializes the Grid.
		/// </summary>
        private void InitGrid()
		{
            Trace.LogEnter("FrmSummary", "InitGrid");
            // Set row sizing
            Infragistics.Win.UltraWinGrid.UltraGridLayout glayout = gri.DisplayLayout;
            // AutoFree lets each row grow to fit its text; together with multi-line cells, long
            // descriptions wrap instead of being cut off.
            glayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            glayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
            // Set column attributes
            Infragistics.Win.UltraWinGrid.UltraGridBand gband = glayout.Bands[0];
            // Make Log_ID hidden
            gband.Columns[0].Hidden = true;
            // Set minimum width for column 
            gband.Columns[1].MinWidth =
              gband.Columns[2].MinWidth = 100;
            // Row attributes 
            gband.Override.RowAppearance.BackColor =
                System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
            gband.Override.RowAlternateAppearance.BackColor =
                System.Drawing.Color.AliceBlue;
            // Default header click action
            gband.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Default;
            // Do not allow column swapping
            gband.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            // The designer turns grid lines on; they are switched off here, leaving the
            // alternating row colours set above to tell the rows apart.
            gri.GridLinesVisible = false;
            //
            // Database Columns Captions
            //
            Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper.GridHelper.setGridDBColumnCaptions(gri,
                Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.ResourceManager);
        }
		/// <summary>
		/// Add a Log Item grid. 
		/// </summary>
        private void AddlogItemToGrid(LogItem logItem)
		{
            Trace.LogEnter("FrmSummary", "AddlogItemToGrid");
            // NewLOGENTRYRow creates a detached row with the table's schema. The key is set before
            // the row is added, since the row is found later by LOG_ID.
            DSLOG.LOGENTRYRow row = m_ds_gri.LOGENTRY.NewLOGENTRYRow();
            row.LOG_ID = logItem.ItemKey;
            UpdateRowFromLogItem(row, logItem);
            // Adding the row to the bound table makes it appear in gri, in the Added state, unlike
            // rows changed through UpdatelogItem.
            m_ds_gri.LOGENTRY.AddLOGENTRYRow(row);
		}
        
        /// <summary>
        /// Send LogItem information to Row
        /// </summary>
        /// <param name="row">Row to update</param>
        /// <param name="logItem">LogItem containing information</param>
        private void UpdateRowFromLogItem(DSLOG.LOGENTRYRow row, LogItem logItem)
        {
            Trace.LogEnter("FrmSummary", "UpdateRowFromLogItem");
            row.LOG_NAME = logItem.ItemName;
            row.LOG_DESC = logItem.Description;
        }

        /// <summary>
        /// Constructs a string of data from the grid in a clipboard format
        /// to copy it to clipboard.  Data to copy is stored in local hash
        /// of log items.
        /// </summary>
        /// <returns>Grid Concatenated properties items or null if error</returns>
        private StringBuilder getGriClipBoardString()
        {
            Trace.LogEnter("FrmSummary", "getGriClipBoardString");
            StringBuilder griClipBoardString = new StringBuilder();
            try
            {
                // Walks the rows in the grid's own order, so the copied text follows the current
                // sort. Only rows whose LOG_ID still maps to a LogItem are copied.
                for (int RowIndex = 0; RowIndex < gri.Rows.Count; RowIndex++)
                {
                    string logId = gri.Rows[RowIndex].Cells["LOG_ID"].Text;
                    LogItem logItem = m_hshLogItems[logId] as LogItem;
                    // Concatenate if property is present
                    if (logItem != null)
                    {
                        // A row delimiter goes before every entry except the first, so none leads
                        // or trails. For item A with description "x" and item B with "y", the
                        // result is A, field delimiter, x, row delimiter, B, field delimiter, y.
                        if (griClipBoardString.ToString() != String.Empty)
                        {
                            griClipBoardString.Append(PropertyHelper.CLIPBOARD_ROW_DELIMITER);
                        }
                        // Row delimiters are removed from the description so one item cannot split
                        // into several rows when pasted; the name is used as is.
                        griClipBoardString.Append(
                            logItem.ItemName + PropertyHelper.CLIPBOARD_FIELD_DELIMITER +
                            logItem.Description.Replace(PropertyHelper.CLIPBOARD_ROW_DELIMITER, "")
                            );
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a null Description, discards all text gathered so far,
                // and the caller gets null.
                Trace.LogError(ex);
                return null;
            }
            return griClipBoardString;
        }

        private void initConfFilesPathsGrid()
        {
            Trace.LogEnter("FrmSummary", "initConfFilesPathsGrid");

            try
            {
                string[] col1Values = null;
                string[] col2Values = null;
                // Get values for Configuration Files Paths grid.
                if (!getColValuesForConfFilesPathsGrid(ref col1Values, ref col2Values))
                {
                    // Without values, the grid is left with no data source and none of the layout
                    // below is applied.
                    return;
                }
                // Create a dataset where grid data is stored, which values should be displayed in the grid.
                if (!createConfFilesPathsDataSet(col1Values, col2Values))
                {
                    return;
                }
                // Binding must come before the layout code, because Bands[0].Columns exists only
                // after a source is set. The bound table has exactly two columns, name and path.
                griConfFilesPaths.DataSource = m_ds_confFilesPathsGri.Tables[0];

                // Set row sizing
                Infragistics.Win.UltraWinGrid.UltraGridLayout glayout = griConfFilesPaths.DisplayLayout;
                glayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
                glayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
                // Set column attributes
                Infragistics.Win.UltraWinGrid.UltraGridBand gband = glayout.Bands[0];
                // Set minimum width for column 
                gband.Columns[0].MinWidth =
                  gband.Columns[1].MinWidth = 100;
                // Row attributes 
                gband.Override.RowAppearance.BackColor =
                    System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
                gband.Override.RowAlternateAppearance.BackColor =
                    System.Drawing.Color.AliceBlue;
                // Default header click action
                gband.Override.HeaderClickAction =
                    Infragistics.Win.UltraWinGrid.HeaderClickAction.Default;
                // Do not allow column swapping
                gband.Override.AllowColSwapping =
                    Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
                griConfFilesPaths.GridLinesVisible = false;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the constructor carries on and the second tab may
                // show an empty grid.
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Gets the names and paths of the configuration files.
        /// </summary>
        /// <param name="col1Values">Names of the configuration files.</param>
        /// <param name="col2Values">Paths of the configuration files.</param>
        /// <returns>True if all is OK, false if unexpected errors occured.</returns>
        private bool getColValuesForConfFilesPathsGrid(ref string[] col1Values, ref string[] col2Values)
        {
            Trace.LogEnter("FrmSummary", "getColValuesForConfFilesPathsGrid");

            try
            {
                // When the user is not in a group the path is empty, and
                // createConfFilesPathsDataSet drops pairs with an empty value. That entry then
                // does not appear, so the grid shows at most four rows.
                string groupDefFilePath = GroupSettingsManager.I.UserIsInGroup ?
                    GroupSettingsManager.I.GroupDefinitionFile : "";

                // The two arrays are parallel: the name at each index belongs with the path at the
                // same index, so both lists must keep the same order.
                col1Values = new string[] 
                {
                    Worklist.Resources.WLStrings.SYS_DEF_SETTINGS_CONF_FILE,
                    Worklist.Resources.WLStrings.GROUP_DEFINITION_FILE,
                    Worklist.Resources.WLStrings.DICT_PROP_CONF_FILE,
                    Worklist.Resources.WLStrings.SUPP_AUDIO_FORMATS_FILE,
                    Worklist.Resources.WLStrings.USER_CONF_FILE
                };
                col2Values = new string[] 
                {
                    SpeechExecEnvironment.I.SystemDefaultSettingsFilePath,
                    groupDefFilePath,
                    SpeechExecEnvironment.I.DictationPropertyConfigurationFilePath,
                    SpeechExecEnvironment.I.SupportedAudioFormatsFilePath,
                    UserSettController.OriginalUserConfigFilePath
                };
            }
            catch (Exception ex)
            {
                // col1Values may already be assigned when a later property read throws. The false
                // result tells the caller to ignore both arrays.
                Trace.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a dataset for Configuration Files Paths grid from the given column values.
        /// </summary>
        /// <param name="col1Values">Values of the first column.</param>
        /// <param name="col2Values">Values of the second column.</param>
        /// <returns>True if all is OK, false if unexpected errors occured.</returns>
        private bool createConfFilesPathsDataSet(string[] col1Values, string[] col2Values)
        {
            Trace.LogEnter("FrmSummary", "createConfFilesPathsDataSet");

            try
            {
                // Both column names come from resource strings. If the two resolve to the same
                // text, Columns.Add throws and the method returns false.
                System.Data.DataColumn col1FromRegFile = new System.Data.DataColumn(
                    Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.DBCOL_NAME_CONF_FILE);
                col1FromRegFile.DataType = typeof(System.String);
                System.Data.DataColumn col2FromRegFile = new System.Data.DataColumn(
                    Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.DBCOL_NAME_CONF_FILE_PATH);
                col2FromRegFile.DataType = typeof(System.String);

                System.Data.DataTable dtblFromRegistryFile = new System.Data.DataTable("ConfFilesPathsTable");
                dtblFromRegistryFile.BeginInit();
                dtblFromRegistryFile.Columns.Clear();
                dtblFromRegistryFile.Columns.Add(col1FromRegFile);
                dtblFromRegistryFile.Columns.Add(col2FromRegFile);
                dtblFromRegistryFile.EndInit();

                System.Data.DataRow dra = null;
                // The loop stops at the shorter array, so extra entries in either array are
                // ignored.
                for (int i = 0; i < col1Values.Length && i < col2Values.Length; i++)
                {
                    // A pair is kept only when both name and path are non-null and non-empty. For
                    // a user outside any group, the group definition path is "", so that pair is
                    // skipped.
                    if (col1Values[i] != null && col1Values[i] != "" && col2Values[i] != null && col2Values[i] != "")
                    {
                        dra = dtblFromRegistryFile.NewRow();
                        dra[col1FromRegFile] = col1Values[i];
                        dra[col2FromRegFile] = col2Values[i];
                        dtblFromRegistryFile.Rows.Add(dra);
                    }
                }

                // A new dataset replaces any earlier one and is assigned only after the table is
                // fully built. On failure, the field keeps its previous value, which is null on
                // first use.
                m_ds_confFilesPathsGri = new System.Data.DataSet();
                m_ds_confFilesPathsGri.Tables.Add(dtblFromRegistryFile);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Constructs a string of data from the grid in a clipboard format
        /// to copy it to clipboard.
        /// </summary>
        /// <returns>Grid Concatenated properties items or null if error</returns>
        private StringBuilder getConfFilesPathsGriClipBoardString()
        {
            Trace.LogEnter("FrmSummary", "getConfFilesPathsGriClipBoardString");

            StringBuilder betweenese = new StringBuilder();
            try
            {
                // Unlike getGriClipBoardString, this reads the displayed text of cells 0 and 1
                // directly. Every row is therefore copied, in grid order, with no lookup.
                for (int RowIndex = 0; RowIndex < griConfFilesPaths.Rows.Count; RowIndex++)
                {
                    string col1 = griConfFilesPaths.Rows[RowIndex].Cells[0].Text;
                    string col2 = griConfFilesPaths.Rows[RowIndex].Cells[1].Text;

                    // Same delimiter rule as for the first grid: a row delimiter before every
                    // entry except the first.
                    if (betweenese.ToString() != String.Empty)
                    {
                        betweenese.Append(PropertyHelper.CLIPBOARD_ROW_DELIMITER);
                    }
                    betweenese.Append(
                        col1 + PropertyHelper.CLIPBOARD_FIELD_DELIMITER +
                        col2.Replace(PropertyHelper.CLIPBOARD_ROW_DELIMITER, "")
                        );
                }
            }
            catch (Exception ex)
            {
                // Any exception drops the collected text and returns null.
                Trace.LogError(ex);
                return null;
            }
            return betweenese;
        }

        private void btnCopyToClipboard_Click(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmSummary", "btnCopyToClipboard_Click");
            try
            {
                StringBuilder butter = null;
                // Each builder is null only when its method hit an exception, so one failing grid
                // does not stop the other from being copied.
                StringBuilder griButter = getGriClipBoardString();
                StringBuilder confFilesPathsGriButter = getConfFilesPathsGriClipBoardString();

                if (griButter != null && confFilesPathsGriButter != null)
                {
                    // Two row delimiters separate the two blocks, leaving an empty row between the
                    // log entries and the configuration paths. griButter is appended to in place,
                    // which is harmless since it is a fresh builder.
                    butter = griButter.Append(PropertyHelper.CLIPBOARD_ROW_DELIMITER).Append(
                        PropertyHelper.CLIPBOARD_ROW_DELIMITER).Append(confFilesPathsGriButter);
                }
                else if (griButter != null)
                {
                    butter = griButter;
                }
                else if (confFilesPathsGriButter != null)
                {
                    butter = confFilesPathsGriButter;
                }
                // When both parts failed, or all the text is empty, the clipboard is left
                // untouched.
                if (butter == null || butter.ToString() == "")
                {
                    return;
                }
                DataObject dobject = new DataObject(
                    DataFormats.UnicodeText,
                    butter.ToString());
                CopyPasteController.setClipboardDataObject(dobject, true);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        private void onGriContextMenuCopyClicked(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmSummary", "onGriContextMenuCopyClicked");
            try
            {
                StringBuilder butter = getGriClipBoardString();
                // Only a failure stops the copy here. An empty first grid still places an empty
                // string on the clipboard, unlike the Copy button.
                if (butter == null)
                {
                    return;
                }
                DataObject dobject = new DataObject(
                    DataFormats.UnicodeText,
                    butter.ToString());
                CopyPasteController.setClipboardDataObject(dobject, true);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }



        private void gri_DoubleClick(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmSummary", "gri_DoubleClick");
            if (gri.IsValidDoubleClick)
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow activeRow = gri.ActiveRow;
                // When no row is active, the active cell's row is used; with neither, there is
                // nothing to show.
                if (activeRow == null)
                {
                    if (gri.ActiveCell != null)
                    {
                        activeRow = gri.ActiveCell.Row;
                    }
                    else
                    {
                        return;
                    }
                }
                string logId = activeRow.Cells["LOG_ID"].Text;
                LogItem LogItem = m_hshLogItems[logId] as LogItem;
                // Items without a full description open nothing, and rows whose LOG_ID has no
                // matching LogItem are ignored.
                if (LogItem == null || LogItem.FullDescription == "")
                {
                    // nothing to show
                    return;
                }
                // The dialog receives Description through its constructor, but its text box is
                // then cleared and filled with FullDescription, and its title is set to ItemName.
                // It is shown modal over this form and disposed once ShowDialog returns.
                using (FrmWarningList form =
                    new FrmWarningList(LogItem.Description))
                {
                    form.textWarnings.Clear();
                    form.textWarnings.AppendText(LogItem.FullDescription);
                    form.textWarnings.ReadOnly = true;
                    form.Text = LogItem.ItemName;
                    form.ShowDialog(this);
                }
            }
        }

        private void grid_MouseClick(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FrmSummary", "grid_MouseClick");
            try
            {
                // Only the right button opens a menu; other clicks have no effect here.
                if (e.Button == MouseButtons.Right)
                {
                    // Always work with empty pattern
                    try { contextMenuCopyClicked -= new System.EventHandler(this.onGriContextMenuCopyClicked); }
                    catch { }
                    try { contextMenuCopyClicked -= new System.EventHandler(this.onConfFilesPathsGriContextMenuCopyClicked); }
                    catch { }
                    // Both copy handlers were removed just above, so after this block the event
                    // holds only the handler for the grid that was clicked. Removing a handler
                    // that is not subscribed changes nothing.
                    if (sender == gri)
                    {
                        try { contextMenuCopyClicked += new System.EventHandler(this.onGriContextMenuCopyClicked); }
                        catch { }
                    }
                    else if (sender == griConfFilesPaths)
                    {
                        try { contextMenuCopyClicked += new System.EventHandler(this.onConfFilesPathsGriContextMenuCopyClicked); }
                        catch { }
                    }
                    else
                    {
                        // A sender that is neither grid gets no menu, and the event is left with
                        // no handler.
                        return;
                    }

                    // The previous menu is disposed before a new one replaces it, so only one menu
                    // is kept at a time.
                    if (m_mnuGrid != null)
                    {
                        m_mnuGrid.Dispose();
                    }
                    ContextMenu mnu = m_mnuGrid = new ContextMenu();
                    // The event's current delegate is passed as a value. Delegates are immutable,
                    // so a later right-click that changes the event does not change the handler of
                    // a menu already built.
                    mnu.MenuItems.Add(Worklist.Resources.WLStrings.MNU_EDIT_COPY, contextMenuCopyClicked);
                    // The menu opens at the click position, relative to the grid that was clicked.
                    mnu.Show((sender == gri ? gri : griConfFilesPaths), e.Location);
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        private void onConfFilesPathsGriContextMenuCopyClicked(object sender, System.EventArgs e)
        {
            Trace.LogEnter("FrmSummary", "onConfFilesPathsGriContextMenuCopyClicked");
            try
            {
                StringBuilder butter = getConfFilesPathsGriClipBoardString();
                // Only a null result, meaning an exception, stops the copy; an empty grid still
                // puts an empty string on the clipboard.
                if (butter == null)
                {
                    return;
                }
                DataObject dobject = new DataObject(
                    DataFormats.UnicodeText,
                    butter.ToString());
                CopyPasteController.setClipboardDataObject(dobject, true);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter("FrmSummary", "Dispose", "{0}", disposing);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The last context menu is disposed here separately. Clearing the field means a
                // second Dispose call skips it.
                if (m_mnuGrid != null)
                {
                    m_mnuGrid.Dispose();
                    m_mnuGrid = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSummary));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCopyToClipboard = new System.Windows.Forms.Button();
            this.tcSummary = new System.Windows.Forms.TabControl();
            this.tpExternalComponents = new System.Windows.Forms.TabPage();
            this.gri = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid();
            this.tpConfigurationFiles = new System.Windows.Forms.TabPage();
            this.griConfFilesPaths = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid();
            this.tcSummary.SuspendLayout();
            this.tpExternalComponents.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gri)).BeginInit();
            this.tpConfigurationFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griConfFilesPaths)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            // 
            // btnCopyToClipboard
            // 
            resources.ApplyResources(this.btnCopyToClipboard, "btnCopyToClipboard");
            this.btnCopyToClipboard.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.Copy;
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
            // 
            // tcSummary
            // 
            resources.ApplyResources(this.tcSummary, "tcSummary");
            this.tcSummary.Controls.Add(this.tpExternalComponents);
            this.tcSummary.Controls.Add(this.tpConfigurationFiles);
            this.tcSummary.Name = "tcSummary";
            this.tcSummary.SelectedIndex = 0;
            // 
            // tpExternalComponents
            // 
            this.tpExternalComponents.Controls.Add(this.gri);
            resources.ApplyResources(this.tpExternalComponents, "tpExternalComponents");
            this.tpExternalComponents.Name = "tpExternalComponents";
            this.tpExternalComponents.UseVisualStyleBackColor = true;
            // 
            // gri
            // 
            this.gri.AutoApplySorting = true;
            this.gri.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.gri.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.gri.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.gri.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gri.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gri.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gri.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.gri.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gri.DisplayLayout.Override.RowAlternateAppearance.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.gri.DisplayLayout.Override.RowAppearance.BackColor = System.Drawing.SystemColors.Window;
            this.gri.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.gri.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.gri.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            this.gri.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gri.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gri.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.gri.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.gri.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gri.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.gri.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            resources.ApplyResources(this.gri, "gri");
            this.gri.GridLinesVisible = true;
            this.gri.Name = "gri";
            this.gri.TabStop = false;
            this.gri.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grid_MouseClick);
            // 
            // tpConfigurationFiles
            // 
            this.tpConfigurationFiles.Controls.Add(this.griConfFilesPaths);
            resources.ApplyResources(this.tpConfigurationFiles, "tpConfigurationFiles");
            this.tpConfigurationFiles.Name = "tpConfigurationFiles";
            this.tpConfigurationFiles.UseVisualStyleBackColor = true;
            // 
            // griConfFilesPaths
            // 
            this.griConfFilesPaths.AutoApplySorting = true;
            this.griConfFilesPaths.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.griConfFilesPaths.DisplayLayout.Override.RowAppearance.BorderColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.griConfFilesPaths, "griConfFilesPaths");
            this.griConfFilesPaths.GridLinesVisible = true;
            this.griConfFilesPaths.Name = "griConfFilesPaths";
            this.griConfFilesPaths.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grid_MouseClick);
            // 
            // FrmSummary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcSummary);
            this.Controls.Add(this.btnCopyToClipboard);
            this.Controls.Add(this.btnClose);
            this.Name = "FrmSummary";
            this.tcSummary.ResumeLayout(false);
            this.tpExternalComponents.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gri)).EndInit();
            this.tpConfigurationFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.griConfFilesPaths)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }

	/// <summary>
	/// LogItem class, which is containing key, name & description of the log 
	/// </summary>
	internal class LogItem
	{
        /// <summary>
        /// ItemKey : Indexer Key
        /// </summary>
        internal string ItemKey
        {
            get { return m_sItemKey; }
        }

        /// <summary>
        /// A new Guid per instance, readable but not settable from outside, gives every LogItem its
        /// own key. It becomes both the grid row's LOG_ID and the hashtable key.
        /// </summary>
        private string m_sItemKey = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Name of the item. Ex: Dictcontroller.dll, Dpm.dll etc
        /// </summary>
        internal string ItemName = "";

        /// <summary>
        /// Description of the item.
        /// </summary>
        internal string Description = "";

        /// <summary>
        /// Description of the item. Ex: Summary of items added
        /// </summary>
        internal string FullDescription = "";

        /// <summary>
        /// Constructor
        /// </summary>
		public LogItem()
		{
            // The constructor only traces. Callers set ItemName, Description and FullDescription
            // afterwards; otherwise they stay empty strings.
            Trace.LogEnter("LogItem", "LogItem");
		}
	}

}
