/*
 * Shows the dictation rows of a file-list DataSet in an Infragistics UltraGrid and keeps each
 * row's look in step with its data. Initialize builds the value lists, hooks up drag and drop and
 * applies the grid template. setDS then binds a data set, attaches the value lists to matching
 * columns and subscribes to the data set's row-updated event, so every data change flows through
 * UpdateRowAppearance and then out through DictationGridRowUpdated. Filters are built in
 * SetFilter, with the OR case evaluated by OnFilterRow itself. Sort changes are turned into a sort
 * string for FolderDSManager. Initialize must run before setDS, because setDS and
 * UpdateRowAppearance read m_valueLists, which only Initialize creates.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Microsoft.Win32;
    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.Common.Enums;
    using Zentevik.GALNENIA.SpeechExec.Common.Resources;
    using SpExec.Common.Resources.Resources;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.Shared;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
    using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
    using global::SpeechExec.Core.UI.WinForms.Styling;
    using SpExec.WebDrive.Client.Helpers;
    using SpExec.WebDrive.Client.Interfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Properties;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using global::SpeechExec.Core.UI.WinForms.Styling;
    
    /// <summary>
    /// Grid for the worklist's file list. Most grid event overrides wrap the base call in a
    /// try/catch that logs, so a failure inside the grid does not propagate to the form.
    /// </summary>
    public class FileListGrid : WorklistGrid
    {
        #region Attributes
        protected bool m_bPriorityColumnExists = false;   // If a Prioriy column exists and the bound DataSet contains a DataColumn named "priority", true otherwise false.
        /// <summary>
        /// Compared with Path.GetExtension(...).ToLower() in IsDraggedFileValid, so entries only
        /// match if they are lower case and include the leading dot, e.g. ".wav". Initialize and
        /// the property setter set it to an empty array.
        /// </summary>
        private string[] m_allowedDraggableExtensions;
        /// <summary>
        /// Filled once in Initialize and attached to the columns by InitializeValueLists. The
        /// "WL_MAIN_DOCUMENT_EXTENSION" list also grows at run time in UpdateRowAppearance.
        /// </summary>
        private Dictionary<string, ValueList> m_valueLists; // Value lists for columns; key is column key, value is ValueList with images
        /// <summary>
        /// While false, OnFilterRow does nothing at all, not even the base call, so the grid's own
        /// filtering is also suspended.
        /// </summary>
        private bool m_bSetFilter = false;                  // This flag is used to speed up the filtering: Regarding the filter items we are called "n" times, but filtering is only needed when the last item was processed. In all other cases we return immedately
        /// <summary>
        /// Read only when m_columnFilterLogicalOperator is Or. SetFilter rebuilds it and
        /// ClearFilter sets it to null.
        /// </summary>
        private ColumnFilter[] m_columnFilters;             // Used for own filtering (filtering is only done when the last needed filter item was processed)
        private FilterLogicalOperator m_columnFilterLogicalOperator;    // Used for own filtering
        #endregion
        #region Events
        /// <summary>
        /// Raised through BeginInvoke, so handlers run on a thread-pool thread and the drop handler
        /// returns before they finish.
        /// </summary>
        internal event ValidFileSetDragDroppedHandler ValidFilesDragDropped;
        /// <summary>
        /// Raised after the row's appearance has been refreshed for a data-set change.
        /// </summary>
        internal event DictationGridRowUpdatedEventHandler DictationGridRowUpdated;
        internal event InitializeLayoutEventHandler AfterInitializeLayout;
        #endregion
        /// <summary>
        /// Only traces. The real setup happens in Initialize, which the owner must call.
        /// </summary>
        public FileListGrid()
        {
            Trace.LogEnter("FileListGrid", "FileListGrid");
        }
        /// <summary>The value lists of the layout (those the columns of the dictation properties use).</summary>
        internal ValueListsCollection ValueLists
        {
            get { return DisplayLayout.ValueLists; }
        }
        /// <summary>
        /// Binds a new data set. It records whether the dictation table has a Priority column, lets
        /// the base class bind, reapplies the folder manager's current file-list filter, moves the
        /// row-updated subscription and attaches the value lists to the new columns.
        /// </summary>
        internal override void setDS(DataSet ds)
        {
            Trace.LogEnter("FileListGrid", "setDS");
            // A null result means table 0 is not a dictation table. The priority flag then stays
            // false and getPriority returns 0 for every row.
            Controllers.DSFILELIST.DICTATIONDataTable dicTable = ds.Tables[0] as Controllers.DSFILELIST.DICTATIONDataTable;
            m_bPriorityColumnExists = false;
            if (dicTable != null)
            {
                m_bPriorityColumnExists = dicTable.Columns.Contains("Priority");
            }
            base.setDS(ds);
            // Skipped when no FolderDSManager instance exists. Otherwise the manager's stored
            // filter and filter string are passed back to it, so new rows are filtered the same
            // way as the old ones.
            FolderDSManager.I?.setFileListFilter(FolderDSManager.I.FileListFilter, FolderDSManager.I.FileListFilterString); // the list's filter holds for the new rows
            Controllers.DSFILELIST tmpFileListDS = BoundFileListDS;
            if (tmpFileListDS != null)
            {
                // Removing before adding stops the same handler being attached twice when the same
                // data set is bound again.
                UnregisterDataSetEventHandlers();
                tmpFileListDS.DictationDataRowUpdated += new Controllers.DSFILELIST.DictationDataRowUpdatedEventHandler(onFileListDS_DictationDataRowUpdated);
            }
            // Needs m_valueLists from Initialize. Columns of the new layout get their image and
            // text lists only here.
            InitializeValueLists();
        }
        /// <summary>
        /// Detaches onFileListDS_DictationDataRowUpdated from the data set bound at call time.
        /// Removing a delegate that is not attached leaves the event unchanged, and any exception
        /// is swallowed.
        /// </summary>
        internal void UnregisterDataSetEventHandlers()
        {
            Trace.LogEnter("FileListGrid", "UnregisterDataSetEventHandlers");
            if (BoundFileListDS != null)
            {
                try {
                    BoundFileListDS.DictationDataRowUpdated -= new Controllers.DSFILELIST.DictationDataRowUpdatedEventHandler(onFileListDS_DictationDataRowUpdated);
                } catch {}
            }
        }
        /// <summary>
        /// Like the overrides below, this only logs base-class exceptions instead of letting them
        /// reach the form.
        /// </summary>
        protected override void OnAfterRowActivate()
        {
            Trace.LogEnter("FileListGrid", "OnAfterRowActivate");
            try
            {
                base.OnAfterRowActivate();
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnAfterRowActivate: " + ioe.ToString());
            }
        }
        protected override void OnAfterRowRegionSize(RowScrollRegionEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnAfterRowRegionSize");
            try
            {
                base.OnAfterRowRegionSize(e);
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnAfterRowRegionSize: " + ioe.ToString());
            }
        }
        protected override void OnAfterColRegionSize(ColScrollRegionEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnAfterColRegionSize");
            try
            {
                base.OnAfterColRegionSize(e);
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnAfterColRegionSize: " + ioe.ToString());
            }
        }
        /// <summary>
        /// For each row the grid initializes, it first marks Dragon dictations as
        /// speech-recognition dictations, then runs the base handling and finally sets the row's
        /// appearance. A null data row is passed, so UpdateRowAppearance looks it up.
        /// </summary>
        protected override void OnInitializeRow(InitializeRowEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnInitializeRow");
            // In the designer only the base behaviour runs, with no data access.
            if (DesignMode)
            {
                base.OnInitializeRow(e);
                return;
            }
            try
            {
                // The (bool) cast throws on DBNull or a missing column. The empty catch then
                // leaves the row unchanged and the rest of the initialization still runs.
                if (DirectoryHelper.IsDragonDictation(e.Row.Cells["WL_FILENAME"].Text) && !(bool)e.Row.Cells["IsSRDictation"].Value)
                {
                    e.Row.Cells["IsSRDictation"].Value = true;
                }
            }
            catch
            {
            }
            try
            {
                base.OnInitializeRow(e);
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnInitializeRow: " + ioe.ToString());
            }
            // Runs even if the base call threw, so every initialized row gets its lock, queue and
            // bold styling.
            UpdateRowAppearance(e.Row, null, false);
        }

        protected override void OnBeforeRowActivate(RowEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnBeforeRowActivate");
            try
            {
                base.OnBeforeRowActivate(e);
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnBeforeRowActivate: " + ioe.ToString());
            }
        }
        protected override void OnBeforeSelectChange(BeforeSelectChangeEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnBeforeSelectChange");
            // Cancels any selection change that would select columns, so only rows and cells can
            // be selected.
            if (e.NewSelections.Columns.Count > 0)
            {
                e.Cancel = true;
            }
            base.OnBeforeSelectChange(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnPaint");
            try
            {
                base.OnPaint(e);
            }
            catch (Exception ioe)
            {
                Trace.LogError("FileListGrid.OnPaint: " + ioe.ToString());
            }
        }
        /// <summary>
        /// When AutoApplySorting is set, each sort change by the user is pushed to FolderDSManager
        /// as a sort string through reapplySorting.
        /// </summary>
        protected override void OnAfterSortChange(BandEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnAfterSortChange");
            base.OnAfterSortChange(e);
            if (AutoApplySorting)
            {
                Trace.Log("OnAfterSortChange");
                reapplySorting(e.Band);
            }
        }

        #region filtering
        /// <summary>
        /// Sets the specified Filter.
        /// </summary>
        /// <param name="filter">The filter item pattern</param>
        internal void SetFilter(GridFilter filter)
        {
            Trace.LogEnter("FileListGrid", "SetFilter");
            // Removes any earlier conditions and resets the operator to And before the new filter
            // is built.
            ClearFilter();          // Clear already set filter
            // Keeps OnFilterRow inert while conditions are being added one by one.
            m_bSetFilter = false;   // This flag is used to speed up the filtering
            try
            {
                ColumnFilter colFilter = null;
                // A null filter or one with no items leaves the grid unfiltered. The finally block
                // still re-enables OnFilterRow.
                if (filter != null && filter.FilterItems != null && filter.FilterItems.Length > 0)
                {
                    // Every column filter gets the same operator, whether it is And or Or, because
                    // the grid filter has one logical operator for all of its items.
                    m_columnFilterLogicalOperator = (filter.LogicalOperator == FilterLogicalOperatorEnum.And) ? FilterLogicalOperator.And : FilterLogicalOperator.Or;

                    List<ColumnFilter> colFilters = new List<ColumnFilter>();
                    for (int i = 0; i < filter.FilterItems.Length; i++)
                    {
                        GridFilterItem gridFilter = filter.FilterItems[i];
                        // UniqueID is used as a column key of band 0. An unknown key throws, the
                        // error is shown, and the finally block keeps whatever conditions were
                        // added before it.
                        colFilter = DisplayLayout.Bands[0].ColumnFilters[gridFilter.UniqueID];
                        colFilter.LogicalOperator = m_columnFilterLogicalOperator;
                        colFilters.Add(colFilter);
                        // The array is rebuilt on each pass, so when the last item is reached it
                        // holds every column filter. With three items it holds one, then two, then
                        // all three.
                        m_columnFilters = colFilters.ToArray(); // all of them when the last item is filtered
                        // The flag is set before the last condition is added on the next line, so
                        // that final Add is the one pass in which OnFilterRow actually evaluates
                        // rows.
                        if (i == filter.FilterItems.Length - 1) m_bSetFilter = true; // Last item

                        colFilter.FilterConditions.Add(gridFilter.GetFilterCondition(DisplayLayout.Bands[0].Columns[gridFilter.UniqueID]));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                // Ensures the flag ends up true on every path, including an empty filter or an
                // exception, so later filter events are handled again.
                m_bSetFilter = true;
            }
        }
        /// <summary>
        /// Clears current grid filter
        /// </summary>
        internal void ClearFilter()
        {
            Trace.LogEnter("FileListGrid", "ClearFilter");
            try
            {
                m_columnFilters = null;
                // Resetting to And turns off OnFilterRow's own OR evaluation until the next
                // SetFilter.
                m_columnFilterLogicalOperator = FilterLogicalOperator.And;
                DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Decides whether a row is hidden. While SetFilter is still adding conditions, the event
        /// is ignored entirely.
        /// </summary>
        protected override void OnFilterRow(FilterRowEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnFilterRow");
            if (m_bSetFilter)
            {
                // Only the OR case is computed here, across all stored column filters. With And,
                // the grid's base handling decides.
                if ((m_columnFilterLogicalOperator == FilterLogicalOperator.Or) && (m_columnFilters != null) && (m_columnFilters.Length > 0))
                {
                    // OR-Filter does not work. This is an own implementation.
                    try
                    {
                        // A row stays visible if it meets any of the column filters. On an
                        // exception the RowFilteredOut value already set is kept.
                        e.RowFilteredOut = !e.Row.MeetsCriteria(m_columnFilters, m_columnFilterLogicalOperator);
                    }
                    catch { /* Filtering canceled */}
                }
                base.OnFilterRow(e);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// The setter turns null into an empty array, so IsDraggedFileValid can always loop over it
        /// once it has been set.
        /// </summary>
        internal string[] AllowedDraggableExtensions
        {
            get
            {
                return m_allowedDraggableExtensions;
            }
            set
            {
                if (value != null)
                {
                    m_allowedDraggableExtensions = value;
                }
                else
                {
                    m_allowedDraggableExtensions = new string[0];
                }
            }
        }
        /// <summary>
        /// Null when nothing is bound or when the data source is not a DSFILELIST.
        /// </summary>
        internal Controllers.DSFILELIST BoundFileListDS
        {
            get
            {
                if (DataSource != null)
                {
                    return DataSource as Controllers.DSFILELIST;
                }
                return null;
            }
        }
        internal Controllers.DSFILELIST.DICTATIONRow SelectedDictationRow
        {
            get
            {
                return SelectedDataRow as Controllers.DSFILELIST.DICTATIONRow;
            }
        }
        /// <summary>
        /// Returns null rather than an empty list when no row is selected. Otherwise it returns the
        /// FILESPEC of each selected row whose data row is a dictation row, skipping the others.
        /// </summary>
        internal List<string> SelectedDictationKeys
        {
            get
            {
                List<string> keys = null;
                if (SelectedRows.Count > 0)
                {
                    keys = new List<string>();
                    Controllers.DSFILELIST.DICTATIONRow dr;
                    foreach (UltraGridRow row in SelectedRows)
                    {
                        dr = getDataRowOfGridRow(row) as Controllers.DSFILELIST.DICTATIONRow;
                        if (dr != null) keys.Add(dr.FILESPEC);
                    }
                }
                return keys;
            }
        }
        private UltraGridColumn GridColExtension
        {
            get { return Columns["WL_EXTENSION"]; }
        }
        private UltraGridColumn GridColLocked
        {
            get { return Columns["WL_LOCKED"]; }
        }
        private UltraGridColumn GridColHasSpecialInstruction
        {
            get { return Columns["WL_HASSPECINSTR"]; }
        }
        private UltraGridColumn GridColEncrypted
        {
            get { return Columns["Encrypted"]; }
        }
        /// <summary>
        /// Returns null when the layout has no such column. The key's spelling differs from
        /// "IsSRDictation" used in OnInitializeRow.
        /// </summary>
        private UltraGridColumn GridColSrDictation
        {
            get
            {
                if (!Columns.Exists("IsSrDictation"))
                {
                    return null;
                }
                return Columns["IsSrDictation"];
            }
        }
        private UltraGridColumn GridColQueuedForSr
        {
            get
            {
                if (!Columns.Exists("IsQueuedForRecognition"))
                {
                    return null;
                }
                return Columns["IsQueuedForRecognition"];
            }
        }
        internal UltraGridColumn GridColQueuedForSrBy
        {
            get
            {
                if (!Columns.Exists("QueuedForRecognitionBy"))
                {
                    return null;
                }
                return Columns["QueuedForRecognitionBy"];
            }
        }
        private UltraGridColumn GridColDelivery
        {
            get { return Columns["WL_HASDELIVERYINFO"]; }
        }
        /// <summary>
        /// Returns null instead of throwing when the layout lacks the column.
        /// </summary>
        private UltraGridColumn GridColDocumentExtension
        {
            get
            {
                try
                {
                    return Columns["WL_MAIN_DOCUMENT_EXTENSION"];
                }
                catch { }
                return null;
            }
        }
        /// <summary>
        /// Maps each selected row's DictationId to null, and the active row's ID to true. The
        /// active row is added even when it is not selected. Example: selected A and B with C
        /// active gives {A:null, B:null, C:true}. The setter reads the same shape back.
        /// </summary>
        internal Dictionary<object, object> SelectedDictationIDs
        {
            get
            {
                Trace.LogDebug("FrmWorkListMain.SelectedDictationIDs_getter");

                SelectedRowsCollection selectedRows = SelectedRows;
                Dictionary<object, object> dictionaryIDstoIsActive = new Dictionary<object, object>(selectedRows.Count);
                try
                {
                    UltraGridRow gridRow;
                    object dictID;
                    for (int i = 0; i < selectedRows.Count; i++)
                    {
                        // Throws if a row has no DataRowView behind it, or if an ID repeats. The
                        // catch logs it and the dictionary built so far is returned.
                        dictID = ((selectedRows[i].ListObject as DataRowView).Row as Controllers.DSFILELIST.DICTATIONRow)["DictationId"];
                        dictionaryIDstoIsActive.Add(dictID, null);
                    }
                    // The indexer overwrites an existing entry, so an active row that is also
                    // selected gets the value true without a duplicate-key error.
                    gridRow = ActiveRow;
                    if (gridRow != null)
                    {
                        dictID = ((gridRow.ListObject as DataRowView).Row as Controllers.DSFILELIST.DICTATIONRow)["DictationId"];
                        dictionaryIDstoIsActive[dictID] = true;
                    }

                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                }

                return dictionaryIDstoIsActive;
            }
            set
            {
                // Selects the rows whose DictationId is a key of the given dictionary, and
                // activates any row whose value is non-null. Null or empty input changes nothing.
                Trace.LogDebug("FrmWorkListMain.SelectedDictationIDs_setter");

                try
                {
                    if (value != null && value.Count > 0)
                    {
                        // reinvent the wheel
                        UltraGridRow row;
                        List<UltraGridRow> rows = new List<UltraGridRow>(value.Count);
                        object dictID;
                        // Only the top-level Rows collection is searched, so child-band rows are
                        // never matched.
                        for (int i = 0; i < Rows.Count; i++)
                        {
                            row = Rows[i];
                            dictID = ((row.ListObject as DataRowView).Row as Controllers.DSFILELIST.DICTATIONRow)["DictationId"];
                            // Rows with an empty-string ID are never selected, even when that key
                            // is present.
                            if (value.ContainsKey(dictID) && dictID != null && dictID.ToString().Length > 0)
                            {
                                rows.Add(row);
                                if (value[dictID] != null && ActiveRow != row)
                                {
                                    ActiveRow = row;
                                }
                            }
                        }

                        // If no row matched, the current selection is left in place rather than
                        // cleared.
                        if (rows.Count > 0)
                        {
                            bool bChanged = false;
                            // The selection is replaced only when the count differs or some
                            // selected row is not among the matched rows, so an identical
                            // selection is left untouched.
                            if (rows.Count != SelectedRows.Count)
                            {
                                bChanged = true;
                            }
                            else
                            {
                                foreach (UltraGridRow gridRow in SelectedRows)
                                {
                                    if (!rows.Contains(gridRow))
                                    {
                                        bChanged = true;
                                        break;
                                    }
                                }
                            }

                            if (bChanged)
                            {
                                SelectedRows.All = rows.ToArray();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                }
            }
        }
        #endregion Properties
        /// <summary>
        /// Sets one row's look from its dictation data. Locked rows and rows with Status 10 are
        /// disabled, rows queued for recognition get the queued colours, and newly arrived
        /// dictations are shown in bold. The method also registers an icon for the main document's
        /// extension, shows a hand cursor on the delivery cell and normalizes the error code.
        /// Callers may pass the data row or null.
        /// </summary>
        internal virtual void UpdateRowAppearance(UltraGridRow gridRow, Controllers.DSFILELIST.DICTATIONRow dataRowOfGridRow, bool bForceRedraw)
        {
            Trace.LogEnter("FileListGrid", "UpdateRowAppearance");

            // Rows that are null or already disposed, for example after a rebind, are skipped
            // silently.
            if (gridRow == null || gridRow.Disposed)
            {
                return;
            }

            // Calls from other threads are run synchronously on the UI thread, so the caller waits
            // until the row has been updated.
            if (InvokeRequired)
            {
                this.Invoke(new DelUpdateRowAppearance(UpdateRowAppearance), new object[] { gridRow, dataRowOfGridRow, bForceRedraw });
                return;
            }

            try
            {
                var dr = (dataRowOfGridRow != null) ? dataRowOfGridRow : getDataRowOfGridRow(gridRow) as Controllers.DSFILELIST.DICTATIONRow;

                // Resets editing first, so a row that was disabled earlier becomes editable again
                // once it is no longer locked. When no dictation row is found it stays editable.
                gridRow.Activation = Activation.AllowEdit;

                if (dr != null)
                {
                    int status;
                    // Status is parsed from the cell's text. Text that is not an integer counts as
                    // not 10.
                    if (dr.LOCKED || (int.TryParse(gridRow.Cells["Status"].Value.ToString(), out status) && status == 10))
                    {
                        try
                        {
                            gridRow.Appearance.ForegroundAlpha = Alpha.Opaque;
                        }
                        catch { }
                        try
                        {
                            gridRow.Appearance.AlphaLevel = 100;
                        }
                        catch { }
                        try
                        {
                            gridRow.Activation = Activation.Disabled;
                        }
                        catch { }


                    }
                    else
                    {
                        try
                        {
                            // Only the values this method set for disabled rows are reset. Alpha
                            // values set elsewhere are left alone.
                            if (gridRow.Appearance.AlphaLevel == 100)
                                gridRow.Appearance.ResetAlphaLevel();
                        }
                        catch { }

                        try
                        { 
                            if (gridRow.Appearance.ForegroundAlpha == Alpha.Opaque)
                                gridRow.Appearance.ResetForegroundAlpha();
                        }
                        catch { }
                    }

                    bool boolQueuedForSR = false;
                    // A DBNull or non-boolean cell gives text that fails to parse, so the row
                    // counts as not queued.
                    bool.TryParse(gridRow.Cells["IsQueuedForRecognition"].Value.ToString(), out boolQueuedForSR);
                    if (boolQueuedForSR )
                    {
                        try
                        {
                            gridRow.Appearance.BackColor = FileListGridStyleConstants2019.Queued_Enabled_BackColor;
                        }
                        catch { }

                        try
                        {
                            gridRow.Appearance.ForeColor = StyleConstants2019.ForeColor;
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            gridRow.Appearance.ResetBackColor();
                        }
                        catch { }

                        try
                        {
                            // Unqueued rows drop the queued background and take the dictation's
                            // own inner colour as foreground.
                            gridRow.Appearance.ForeColor = dr.INNER_COLOR;
                        }
                        catch { }
                    }

                    try
                    {
                        // If the check throws, the error is logged and the row keeps its previous
                        // bold state.
                        gridRow.Appearance.FontData.Bold = new UIHelper().IsNewlyArrived(dr.FILESPEC, 
                            new WebDriveViewBase(),dr.INNER_STATE, RoleInfo.UserRole) ?  
                            DefaultableBoolean.True : DefaultableBoolean.False;
                    }
                    catch
                    {
                        Trace.LogError("Getting 'IsNewlyArrived' failed.");
                    }

                    // Requires Initialize to have run. Otherwise the lookup throws and the outer
                    // catch logs it.
                    var valueList = m_valueLists["WL_MAIN_DOCUMENT_EXTENSION"];

                    // An item is added when the icon cache lacks the extension or the list lacks
                    // the value. An empty extension counts as loaded and already has the "" item,
                    // so nothing is added for it. getIcon caches only extensions that have a
                    // registry class, so extensions without one keep meeting the first condition.
                    if (!FileIconIdentifier.isLoadedIcon(dr.MAIN_DOCUMENT_EXTENSION) ||
                        !valueList.ValueListItems.Contains(dr.MAIN_DOCUMENT_EXTENSION))
                    {
                        var val = valueList.ValueListItems.Add(dr.MAIN_DOCUMENT_EXTENSION);
                        try
                        {
                            // Only the extension of this path matters to getIcon, so the file need
                            // not exist.
                            string sFile = System.IO.Path.Combine(dr.FILEPATH, dr.FILENAME + dr.MAIN_DOCUMENT_EXTENSION);
                            val.Appearance.Image = FileIconIdentifier.getIcon(sFile);
                            val.DisplayText = dr.MAIN_DOCUMENT_EXTENSION;
                        }
                        catch { }
                    }

                    if (dr.INNER_ISDELIVERY)
                    {
                        // The hand cursor marks the delivery cell as clickable only for rows that
                        // have delivery info.
                        gridRow.Cells[GridColDelivery].Appearance.Cursor = Cursors.Hand;
                    }


                    SetLastDictationErrorCode(gridRow);
                }

                // Invalidating the row's UI element forces an immediate repaint. Otherwise the
                // grid repaints on its own schedule.
                if (bForceRedraw)
                {
                    var uiEl = gridRow.GetUIElement();
                    if (uiEl != null)
                    {
                        try
                        {
                            uiEl.Invalidate(true);
                        }
                        catch { }
                    }
                }
            }
            catch (RowNotInTableException) { }
            catch (Exception e)
            {
                Trace.LogError("The following error occured during FileListGrid.UpdateRowAppearance:");
                Trace.LogError(e);
            }
        }

        /// <summary>
        /// Replaces an error-code cell value that is not a defined TSRejectReasonCode and lies
        /// outside 6001..9999 with Unknown, so the value list always has a text for it. Example: an
        /// undefined 12345 becomes Unknown, an undefined 7000 is kept, and NoDispositionRequired is
        /// never changed.
        /// </summary>
        private void SetLastDictationErrorCode(UltraGridRow gridRow)
        {
            Trace.LogEnter("FileListGrid", "SetLastDictationError");
            try
            {
                // IndexOf returns -1 when the layout has no such column, and the row is then left
                // alone.
                if (gridRow.Cells.IndexOf("SELiveLastDictationErrorCode") != -1)
                {
                    var value = gridRow.Cells["SELiveLastDictationErrorCode"].Value;
                    if (value != null && !Convert.IsDBNull(value))
                    {
                        // This unboxing throws if the cell holds a different boxed type. The catch
                        // logs the error and the value is kept.
                        var rejectCode = (TSRejectReasonCode)value;
                        var definedRejectCodes = Enum.GetValues(typeof(TSRejectReasonCode)).Cast<TSRejectReasonCode>();
                        if (rejectCode != TSRejectReasonCode.NoDispositionRequired && !definedRejectCodes.Contains(rejectCode))
                        {
                            if (((int)rejectCode <= 6000) ||
                                ((int)rejectCode >= 10000))
                            {
                                gridRow.Cells["SELiveLastDictationErrorCode"].Value = TSRejectReasonCode.Unknown;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError("The following error occured when reading value of SELiveLastDictationErrorCode:");
                Trace.LogError(ex);
            }
        }
        /// <summary>
        /// Raises ValidFilesDragDropped without waiting for it to finish. Nothing happens if no
        /// handler is attached.
        /// </summary>
        internal void OnValidFilesDragDropped(string[] draggedFileNames, bool bDeleteSourceFiles, bool bFromOutside)
        {
            Trace.LogEnter("FileListGrid", "OnValidFilesDragDropped", "{0}, {1}", bDeleteSourceFiles, bFromOutside);
            if (ValidFilesDragDropped != null)
            {
                ValidFilesDragDropped.BeginInvoke(draggedFileNames, bDeleteSourceFiles, bFromOutside, null, null);
            }
        }
        /// <summary>
        /// A file is valid only if it exists and its lower-cased extension, dot included, equals an
        /// allowed entry. Example: "C:\x\Rec.WAV" becomes ".wav" and matches an entry ".wav". A
        /// missing file returns false before any extension is compared.
        /// </summary>
        internal bool IsDraggedFileValid(string draggedFileName)
        {
            Trace.LogEnter("FileListGrid", "IsDraggedFileValid", "{0}", draggedFileName);
            string sExtension = Path.GetExtension(draggedFileName).ToLower();
            if (DirectoryHelper.CommonFastFileExists(draggedFileName))
            {
                foreach (string ext in m_allowedDraggableExtensions)
                {
                    if (sExtension == ext)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns 0 for every row when the bound table has no Priority column. Otherwise the cell
        /// is cast to int, which throws on DBNull.
        /// </summary>
        protected int getPriority(Controllers.DSFILELIST.DICTATIONRow dr)
        {
            Trace.LogEnter("FileListGrid", "getPriority");
            int priority = 0;
            if (m_bPriorityColumnExists)
            {
                priority = (int)dr["Priority"];
            }
            return priority;
        }
        protected virtual void OnAfterInitializeLayout(InitializeLayoutEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "OnAfterInitializeLayout");
            if (AfterInitializeLayout != null)
            {
                AfterInitializeLayout(this, e);
            }
        }

        #region reapply sorting

        /// <summary>
        /// Builds an SQL-like sort string from the band's sorted columns and passes it to
        /// FolderDSManager. Nothing is done if no manager instance exists.
        /// </summary>
        public override void reapplySorting(UltraGridBand band)
        {
            Trace.LogEnter("FileListGrid", "reapplySorting");

            if (FolderDSManager.I == null)
            {
                return;
            }

            bool bAdded = false;
            string strColumns = "";

            // Example: Author ascending then Date descending gives "[Author] ASC, [Date] DESC".
            // Columns without an ascending or descending indicator are skipped, and a comma is
            // added before every entry but the first.
            foreach (UltraGridColumn sortedCol in band.SortedColumns)
            {
                if (sortedCol.SortIndicator == SortIndicator.Ascending || sortedCol.SortIndicator == SortIndicator.Descending)
                {
                    if (bAdded)
                    {
                        strColumns += ", ";
                    }
                    else
                    {
                        bAdded = true;
                    }
                    strColumns += "[" + sortedCol.Key + "] " + ((sortedCol.SortIndicator == SortIndicator.Ascending) ? "ASC" : "DESC");
                }
            }

            // With no sorted column, it falls back to creation time ascending and shows that
            // indicator in the grid, so the display matches the string sent.
            if (strColumns == "")
            {
                strColumns = "[CreationDateTime] ASC";

                UltraGridColumn sortCol = null;

                try
                {
                    // A layout without CreationDateTime throws here. The catch skips only the
                    // indicator, and the default string is still sent.
                    sortCol = band.Columns["CreationDateTime"];
                    if (sortCol != null)
                    {
                        sortCol.SortIndicator = SortIndicator.Ascending;
                    }
                }
                catch { }
            }

            FolderDSManager.I.setFileListSort(strColumns);

        }

        #endregion reapply sorting

        #region internal events
        /// <summary>
        /// Handles the data set's row-updated event. It finds the grid row for the data row,
        /// refreshes its look with the known data row and then raises DictationGridRowUpdated. Data
        /// rows with no visible grid row are ignored.
        /// </summary>
        protected void onFileListDS_DictationDataRowUpdated(Controllers.DSFILELIST.DICTATIONRow row)
        {
            Trace.LogEnter("FileListGrid", "onFileListDS_DictationDataRowUpdated");

            UltraGridRow gridRow = getGridRowOfDataRow(row);

            if (gridRow != null)
            {
                UpdateRowAppearance(gridRow, row, false);
                fireDictationGridRowUpdated(gridRow);
            }
        }
        protected virtual void fireDictationGridRowUpdated(UltraGridRow gridRow)
        {
            Trace.LogEnter("FileListGrid", "fireDictationGridRowUpdated");
            if (DictationGridRowUpdated != null)
            {
                DictationGridRowUpdated(gridRow);
            }
        }
        #endregion internal events
        #region initialization
        /// <summary>
        /// One-time setup, skipped in the designer. It copies the grid template, enables dropping,
        /// attaches the drag handlers and builds every value list into a new m_valueLists. Each
        /// call attaches the drag handlers again, so it should run once per grid.
        /// </summary>
        internal void Initialize()
        {
            Trace.LogEnter("FileListGrid", "Initialize");

            if (DesignMode)
            {
                return; // Do nothing in design mode.
            }

            TemplateFormWrapper.I.CopyGridTemplate(this);
            DisplayLayout.BorderStyle = UIElementBorderStyle.None;

            AllowDrop = true;
            // Starts with no allowed extensions, so drops are rejected until
            // AllowedDraggableExtensions is set.
            m_allowedDraggableExtensions = new string[0];
            DragDrop += new DragEventHandler(WorklistGrid_DragDrop);
            DragOver += new DragEventHandler(WorklistGrid_DragOver);

            // The capacity is only a starting size. Many more lists are added below, including one
            // per multi-enum property.
            m_valueLists = new Dictionary<string, ValueList>(5);

            ValueList vl = null;
            ValueListItem vli = null;

            // List of images for column Locked
            vl = new ValueList();
            // Boolean columns map false to no image and true to an icon. With Picture display
            // style, only the image shows in the cell.
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnDictationLocked;
            }
            catch
            { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("WL_LOCKED", vl);

            // List of images for column File (Extension)
            vl = new ValueList();
            // Items are keyed by the int value of FileFormats, so the extension column must hold
            // those ints for an image to appear.
            vli = vl.ValueListItems.Add((int)FileFormats.Wav);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeWav;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.Ds2);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeDs2;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.Dss);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeDss;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.Mp3);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeMp3;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.Dra);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeDra;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.Wma);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeWma;
            }
            catch
            { }
            vli = vl.ValueListItems.Add((int)FileFormats.M4A);
            try
            {
                vli.Appearance.Image = MediaTypes.MediaTypeM4A;
            }
            catch
            { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("WL_EXTENSION", vl);

            // List of images for column Restriction
            Image imgRightsNoDictPropEdit = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.RightsNoDictPropEdit;
            Image imgRightsNoSoundFileEdit = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.RightsNoSoundFileEdit;
            Image imgRightsNoDelete = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.RightsNoDelete;
            vl = new ValueList();
            // Restriction items are keyed by the string form of the int flag value, so the column
            // must hold that text. The combined entries below cover every pair of flags and all
            // three together.
            vli = vl.ValueListItems.Add(((int)enRestriction.None).ToString());
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.RightsNone;
            }
            catch { }
            vli.DisplayText = "All";
            vli = vl.ValueListItems.Add(((int)enRestriction.NoDictPropEdit).ToString());
            try
            {
                vli.Appearance.Image = imgRightsNoDictPropEdit;
            }
            catch { }
            vli.DisplayText = "NoDictProp";
            vli = vl.ValueListItems.Add(((int)enRestriction.NoSoundEdit).ToString());
            try
            {
                vli.Appearance.Image = imgRightsNoSoundFileEdit;
            }
            catch { }
            vli.DisplayText = "NoSoundFile";
            vli = vl.ValueListItems.Add(((int)enRestriction.NoDelete).ToString());
            try
            {
                vli.Appearance.Image = imgRightsNoDelete;
            }
            catch { }
            vli.DisplayText = "NotDeletable";
            vli = vl.ValueListItems.Add(((int)(enRestriction.NoSoundEdit | enRestriction.NoDelete)).ToString());
            try
            {
                // For combined restrictions the single-flag images are merged into one picture,
                // applied twice for the three-flag case.
                vli.Appearance.Image = ImageHelper.CombineImages(imgRightsNoSoundFileEdit, imgRightsNoDelete);
            }
            catch { }
            vli.DisplayText = "NoSoundFile|NotDeletable";
            vli = vl.ValueListItems.Add(((int)(enRestriction.NoDictPropEdit | enRestriction.NoSoundEdit)).ToString());
            try
            {
                vli.Appearance.Image = ImageHelper.CombineImages(imgRightsNoSoundFileEdit, imgRightsNoDictPropEdit);
            }
            catch { }
            vli.DisplayText = "NoDictProp|NoSoundFile";
            vli = vl.ValueListItems.Add(((int)(enRestriction.NoDictPropEdit | enRestriction.NoDelete)).ToString());
            try
            {
                vli.Appearance.Image = ImageHelper.CombineImages(imgRightsNoDictPropEdit, imgRightsNoDelete);
            }
            catch { }
            vli.DisplayText = "NoDictProp|NotDeletable";
            vli = vl.ValueListItems.Add(((int)(enRestriction.NoDictPropEdit | enRestriction.NoSoundEdit | enRestriction.NoDelete)).ToString());
            try
            {
                vli.Appearance.Image = ImageHelper.CombineImages(ImageHelper.CombineImages(imgRightsNoSoundFileEdit, imgRightsNoDictPropEdit), imgRightsNoDelete);
            }
            catch { }
            vli.DisplayText = "NoDictProp|NoSoundFile|NotDeletable";
            // The All value has no image and only the display text "None".
            vli = vl.ValueListItems.Add(((int)enRestriction.All).ToString());
            vli.DisplayText = "None";
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("WL_RESTRICTION", vl);

            // List of images for column Special Instructions
            vl = new ValueList();
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnSpecialInstructions;
            }
            catch { }

            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("WL_HASSPECINSTR", vl);

            // List of images for column Encrypted
            vl = new ValueList();
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnDictationEncrypted;
            }
            catch { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("Encrypted", vl);

            vl = new ValueList();
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            // Starts with just the empty-extension entry. UpdateRowAppearance adds one item with
            // an icon for each document extension it meets.
            vli = vl.ValueListItems.Add("");
            vli.Appearance.Image = null;
            m_valueLists.Add("WL_MAIN_DOCUMENT_EXTENSION", vl);

            vl = new ValueList();
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnDelivery;
            }
            catch { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("WL_HASDELIVERYINFO", vl);

            vl = new ValueList();
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnSRDictation;
            }
            catch { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("IsSrDictation", vl);

            vl = new ValueList();
            vli = vl.ValueListItems.Add(false);
            vli.Appearance.Image = null;
            vli = vl.ValueListItems.Add(true);
            try
            {
                vli.Appearance.Image = Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnQueuedForSR;
            }
            catch { }
            vl.DisplayStyle = ValueListDisplayStyle.Picture;
            m_valueLists.Add("IsQueuedForRecognition", vl);

            //create the value list for the webdrive upload state
            vl = new ValueList();
            // Two not-uploaded states share one text, and UploadInProgress and Conflicted share
            // another. This list shows text instead of pictures.
            vli = vl.ValueListItems.Add(UploadState.NotInQueue, string.Empty);
            vli = vl.ValueListItems.Add(UploadState.NotUploadedAndExistsOnlyLocally, WLStrings.UploadItemStateInWorklist_NotUploaded);
            vli = vl.ValueListItems.Add(UploadState.NotUploadedAndExistsOnServer, WLStrings.UploadItemStateInWorklist_NotUploaded);
            vli = vl.ValueListItems.Add(UploadState.UploadInProgress, WLStrings.UploadItemStateInWorklist_UploadInProgress);
            vli = vl.ValueListItems.Add(UploadState.Conflicted, WLStrings.UploadItemStateInWorklist_UploadInProgress);
            vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
            m_valueLists.Add("WL_WEBDRIVE_UPLOAD_STATE", vl);

            // Adds the error-code list keyed "SELiveLastDictationErrorCode", which
            // SetLastDictationErrorCode keeps within range.
            InitializeSELiveLastDictErrorCodeValueList();

            // For each multi-enum property, lists every combination of its values by OR-ing each
            // new value with all combinations built so far. Example: values 1, 2 and 4 named A, B
            // and C give 0:"", 1:A, 2:B, 3:A;B, 4:C, 5:A;C, 7:A;B;C and 6:B;C, which is eight
            // items. Values whose combinations collide, such as 1 and 3, make PropertyList.Add
            // throw.
            Dictionary<int, string> PropertyList = new Dictionary<int, string>();

            foreach (IDictationPropertyInformation pi in DictContWrapper.AllDictPropInfos)
            {
                if (pi.Type == enBasicTypes.MULTIENUM)
                {
                    // The combination map is cleared for each property, so combinations never mix
                    // values of different properties.
                    PropertyList.Clear();
                    vl = new ValueList();

                    // Create list of values
                    vli = vl.ValueListItems.Add(0);
                    vli.DisplayText = "";

                    foreach (IEnumDescription ed in pi.EnumValues)
                    {
                        vli = vl.ValueListItems.Add(ed.Value);
                        vli.DisplayText = ed.Identifier;
                        if (PropertyList.Count > 0)
                        {
                            // The keys are copied first because PropertyList gains entries inside
                            // the loop, and changing a Dictionary while enumerating its keys
                            // throws.
                            int[] keys = new int[PropertyList.Count];
                            PropertyList.Keys.CopyTo(keys, 0);
                            foreach (int iKeyValue in keys)
                            {
                                vli = vl.ValueListItems.Add(ed.Value | iKeyValue);
                                vli.DisplayText = PropertyList[iKeyValue] + ";" + ed.Identifier;
                                PropertyList.Add(ed.Value | iKeyValue, PropertyList[iKeyValue] + ";" + ed.Identifier);
                            }
                        }
                        PropertyList.Add(ed.Value, ed.Identifier);
                    }
                    vl.DisplayStyle = ValueListDisplayStyle.DisplayText;
                    m_valueLists.Add(pi.PropertyIdentifier, vl);
                }
            }

        }

        /// <summary>
        /// Gives each band-0 column whose key matches an entry in m_valueLists that value list.
        /// Keys with no matching column are skipped, and nothing is done while there is no layout.
        /// </summary>
        private void InitializeValueLists()
        {
            Trace.LogEnter("FileListGrid", "InitializeValueLists");
            if (DisplayLayout == null)
            {
                return;
            }
            foreach (string key in m_valueLists.Keys)
            {
                if (DisplayLayout.Bands[0].Columns.Exists(key))
                {
                    DisplayLayout.Bands[0].Columns[key].ValueList = m_valueLists[key];
                }
            }
        }
        #region private methods (not event handlers)
        /// <summary>
        /// Value list for the last dictation error code. Zero shows as empty text. Each known
        /// reject code gets its localized text followed by the code in parentheses and is added
        /// through AddItemWithRedColor.
        /// </summary>
        private void InitializeSELiveLastDictErrorCodeValueList()
        {
            var valueList = new ValueList();
            valueList.ValueListItems.Add(0, "");
            valueList.AddItemWithRedColor(TSRejectReasonCode.MSTNotEnabledInSELive, CommonStrings.TSRejectReason_MSTNotEnabledInSELive + TSRejectReasonCode.MSTNotEnabledInSELive.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.BadAudioQuality, CommonStrings.TSRejectReason_BadAudioQuality + TSRejectReasonCode.BadAudioQuality.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NotEnoughCredit, CommonStrings.TSRejectReason_NotEnoughCredit + TSRejectReasonCode.NotEnoughCredit.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.UnsupportedLanguage, CommonStrings.TSRejectReason_UnsupportedLanguage + TSRejectReasonCode.UnsupportedLanguage.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.SpeakerNumberMismatch_FullCreditBack, CommonStrings.TSRejectReason_SpeakerNumberMismatchFullCreditBack + TSRejectReasonCode.SpeakerNumberMismatch_FullCreditBack.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.SpeakerNumberMismatch_ChargeAnalysisFee, CommonStrings.TSRejectReason_SpeakerNumberMismatchChargeAnalysisFee + TSRejectReasonCode.SpeakerNumberMismatch_ChargeAnalysisFee.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVSREngineNotAvailable, CommonStrings.TSRejectReason_NDEVSRNotEnabled + TSRejectReasonCode.NDEVSREngineNotAvailable.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVLanguageNotSupported, CommonStrings.TSRejectReason_NDEVLanguageNotSupported + TSRejectReasonCode.NDEVLanguageNotSupported.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVErrorFromNuance, CommonStrings.TSRejectReason_NDEVErrorFromNuance + TSRejectReasonCode.NDEVErrorFromNuance.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVAudioFormatNotSupported, CommonStrings.TSRejectReason_NDEVAudioFormatNotSupported + TSRejectReasonCode.NDEVAudioFormatNotSupported.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVAudioChunkingFailed, CommonStrings.TSRejectReason_NDEVAudioChunkingFailed + TSRejectReasonCode.NDEVAudioChunkingFailed.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVAudioLengthTooShort, CommonStrings.TSRejectReason_NDEVAudioLengthTooShort + TSRejectReasonCode.NDEVAudioLengthTooShort.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.Other, CommonStrings.TSRejectReason_Other + TSRejectReasonCode.Other.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.NDEVOther, CommonStrings.TSRejectReason_NDEVOther + TSRejectReasonCode.NDEVOther.ToStringInParentheses());
            valueList.AddItemWithRedColor(TSRejectReasonCode.Unknown, CommonStrings.TSRejectReason_Unknown + TSRejectReasonCode.Unknown.ToStringInParentheses());
            valueList.DisplayStyle = ValueListDisplayStyle.DisplayText;
            m_valueLists.Add("SELiveLastDictationErrorCode", valueList);
        }
        #endregion
        #region form/control event handlers
        /// <summary>
        /// Keeps only dropped files that pass IsDraggedFileValid and raises the drop event with
        /// them. A Move effect asks for the source files to be deleted. Data that did not come from
        /// this application counts as from outside. The event fires even when no file is valid,
        /// with an empty array, as long as file names could be read.
        /// </summary>
        private void WorklistGrid_DragDrop(object sender, DragEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "WorklistGrid_DragDrop");
            DataObject dataObject = e.Data as DataObject;
            string[] draggedFileNames = DragDropController.getDroppedFileNames(dataObject);
            if (draggedFileNames != null)
            {
                ArrayList validFileNames = new ArrayList();
                foreach (string f in draggedFileNames)
                {
                    if (IsDraggedFileValid(f))
                    {
                        validFileNames.Add(f);
                    }
                }
                bool bDeleteSourceFiles = false;
                if (e.Effect == DragDropEffects.Move)
                {
                    bDeleteSourceFiles = true;
                }
                bool bFromOutside = !CopyPasteController.ClipboardDataComesFromSE(dataObject);
                OnValidFilesDragDropped((string[])validFileNames.ToArray(typeof(string)), bDeleteSourceFiles, bFromOutside);
            }
        }
        private void WorklistGrid_DragOver(object sender, DragEventArgs e)
        {
            Trace.LogEnter("FileListGrid", "WorklistGrid_DragOver");
            // Only Alt on its own gives Copy. Any other modifier state, including Alt with Shift,
            // gives Move, which makes the drop delete the source files.
            e.Effect = (ModifierKeys == Keys.Alt) ? DragDropEffects.Copy : DragDropEffects.Move;
        }
        #endregion form/control event handlers
        #endregion initialization
        /// <summary>
        /// Gets a small shell icon for a file extension and caches it per lower-cased extension,
        /// for the main-document value list.
        /// </summary>
        private class FileIconIdentifier
        {
            #region extern code
            /// <summary>
            /// Win32 flags for SHGetFileInfo. ICON, SMALLICON and USEFILEATTRIBUTES are combined in
            /// getIcon.
            /// </summary>
            public const uint SHGFI_ICON = 0x000000100;     // get icon
            public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
            public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
            public const uint SHGFI_USEFILEATTRIBUTES = 0x000000010; // use passed attribute flags
            public const uint FILE_ATTRIBUTE_NORMAL = 0x000000080;
            [DllImport("shell32.dll")]
            public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);
            [DllImport("user32.dll")]
            public static extern bool DestroyIcon(IntPtr icon);
            /// <summary>
            /// Managed layout of the Win32 SHFILEINFO structure. The fixed string sizes must stay
            /// as they are for marshalling to match.
            /// </summary>
            public struct SHFILEINFO
            {
                public IntPtr hIcon;
                public IntPtr iIcon;
                public uint dwAttributes;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szDisplayName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
                public string szTypeName;
            }
            #endregion extern code

            /// <summary>
            /// Static, so one cache is shared by every grid. It is not synchronized;
            /// UpdateRowAppearance calls getIcon only after moving to the UI thread.
            /// </summary>
            private static Dictionary<string, Image> m_KnownExtensionsDictionary = new Dictionary<string, Image>(10);

            internal FileIconIdentifier()
            {
                Trace.LogEnter("FileIconIdentifier", "FileIconIdentifier");
            }

            /// <summary>
            /// A null or empty extension counts as loaded, so rows without a main document never
            /// add an item. The lookup ignores case.
            /// </summary>
            internal static bool isLoadedIcon(string sExtension)
            {
                Trace.LogEnter("FileIconIdentifier", "isLoadedIcon", "{0}", sExtension);
                if (string.IsNullOrEmpty(sExtension))
                {
                    return true;
                }
                return m_KnownExtensionsDictionary.ContainsKey(sExtension.ToLower());
            }

            /// <summary>
            /// Returns the cached bitmap for the path's extension. Extensions with no registry
            /// class get the default main-document image, which is not cached. Any other extension
            /// is asked of the shell, copied into a bitmap, cached and returned. On an error a
            /// message is shown and null is returned.
            /// </summary>
            internal static Image getIcon(string sFilePath)
            {
                Trace.LogEnter("FileIconIdentifier", "getIcon", "{0}", sFilePath);
                try
                {
                    string sExtension = Path.GetExtension(sFilePath).ToLower();
                    Image image = null;

                    if (m_KnownExtensionsDictionary.TryGetValue(sExtension, out image))
                    {
                        return image;
                    }

                    using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(sExtension, false))
                    {
                        if (key == null)
                        {
                            return Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources.ColumnMainDocument;
                        }
                    }

                    SHFILEINFO shinfo = new SHFILEINFO();
                    // With USEFILEATTRIBUTES the shell answers from the extension alone, so no
                    // file needs to exist.
                    SHGetFileInfo(sExtension, FILE_ATTRIBUTE_NORMAL, ref shinfo,
                                  (uint)Marshal.SizeOf(shinfo),
                                  SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
                    // ToBitmap makes a managed copy first, so the native icon handle can be
                    // destroyed right after without losing the image.
                    m_KnownExtensionsDictionary.Add(sExtension, Icon.FromHandle(shinfo.hIcon).ToBitmap());

                    DestroyIcon(shinfo.hIcon);
                    return m_KnownExtensionsDictionary[sExtension];
                }
                catch (Exception exc)
                {
                    ErrorHelper.ShowErrorMessage(exc);
                    return null;
                }
            }
        }

        #region private delegates
        /// <summary>
        /// Matches UpdateRowAppearance's signature, so it can be passed to Invoke when the call
        /// comes from another thread.
        /// </summary>
        private delegate void DelUpdateRowAppearance(UltraGridRow gridRow, Controllers.DSFILELIST.DICTATIONRow gridRowsDataRow, bool bForceRedraw);
        #endregion
    }
}
