/*
 * Binds one kind of dataset to the main WorklistGrid and keeps that grid's columns in step with
 * the user settings. attachGrid picks the grid. activate and deactivate, guarded by m_bActive,
 * hook and unhook the grid's right-click, column-move and selection events and the toolbar's
 * sort-menu request, so both a grid and activation are needed before anything is answered. setDS
 * binds data and, for the attached grid, hides and orders the first band's columns from two
 * comma-separated settings, falling back to DefaultVisibleColumnIDs. User column moves and toggles
 * write those settings back through storeGridColumnSettings; code-driven moves are muted with
 * watchColPosChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Controls one kind of dataset shown in the main grid: attaches to the grid, binds the
    /// dataset, keeps the column visibility, order and sorting (stored in the user settings) and
    /// answers the toolbar's sort menu and the grid's context menu while it is the active one.
    /// </summary>
    internal abstract class GridControllerBase
    {
        /// <summary>
        /// The attached grid, null before attachGrid and after detachGrid; most members reach it
        /// through MainBand or getColumn, which return null without a grid.
        /// </summary>
        protected WorklistGrid m_griMain;
        /// <summary>
        /// Only its first table's columns are read, by FilterableGridColumns; when it is null or
        /// has no tables, that property returns an empty collection.
        /// </summary>
        protected DataSet m_FilteringBaseDS;
        /// <summary>
        /// File specs of the selected dictations; deactivate replaces it with an empty list, and
        /// readers get a copy through SelectedDictationFileSpecsAsColl.
        /// </summary>
        protected List<string> m_collSelectedDictationNames = new List<string>();
        /// <summary>
        /// True by default; applyStoredColumnSettings clears it while it moves columns itself, so
        /// those moves are not written back through onGridAfterColPosChanged.
        /// </summary>
        private bool m_bWatchColPosChanges = true;
        /// <summary>
        /// Makes repeated activate or deactivate calls do nothing, and tells attachGrid whether to
        /// hook the new grid's events at once.
        /// </summary>
        private bool m_bActive;

        /// <summary>
        /// Raised from the grid's AfterSelectChange, so only while the controller is active and has
        /// a grid.
        /// </summary>
        internal event EventHandler SelectionChanged;

        /// <summary>Columns the user can never see.</summary>
        internal List<string> AlwaysHiddenColumnIDs { get; } = new List<string>();

        /// <summary>Columns shown when the user has no stored column settings, by position.</summary>
        internal SortedList DefaultVisibleColumnIDs { get; } = new SortedList();

        /// <summary>Columns left out of the row tooltip.</summary>
        protected List<string> HiddenTooltipColumnIDs { get; } = new List<string>();

        /// <summary>Columns whose header shows an icon instead of the caption.</summary>
        protected Dictionary<string, Image> GridColumnKeyIconEnumAssignments { get; } = new Dictionary<string, Image>();

        internal WorklistGrid Grid
        {
            get { return m_griMain; }
        }

        internal abstract Type ControlledDatasetType { get; }

        /// <summary>
        /// Virtual so a derived controller can build the list another way; the base returns a copy,
        /// so callers cannot change the stored selection.
        /// </summary>
        internal virtual List<string> SelectedDictationFileSpecsAsColl
        {
            get { return new List<string>(m_collSelectedDictationNames); }
        }

        /// <summary>
        /// Built from SelectedDictationFileSpecsAsColl, so it follows any override of that
        /// property.
        /// </summary>
        internal string[] SelectedDictationFileSpecs
        {
            get { return SelectedDictationFileSpecsAsColl.ToArray(); }
        }

        /// <summary>The columns of the controlled dataset that a filter can use.</summary>
        internal GridColumnCollection FilterableGridColumns
        {
            get
            {
                GridColumnCollection columns = new GridColumnCollection();
                if (m_FilteringBaseDS == null || m_FilteringBaseDS.Tables.Count == 0)
                {
                    return columns;
                }
                foreach (DataColumn dataCol in m_FilteringBaseDS.Tables[0].Columns)
                {
                    // Always-hidden columns and TimeSpan columns are never offered to a filter;
                    // e.g. a table with string, DateTime and TimeSpan columns yields two filter
                    // columns.
                    if (!AlwaysHiddenColumnIDs.Contains(dataCol.ColumnName) && dataCol.DataType != typeof(TimeSpan))
                    {
                        GridColumn gridColumn = new GridColumn(dataCol.ColumnName, dataCol.Caption);
                        gridColumn.Datatype = FilteringHelper.getFilterDataTypeByColumnType(dataCol);
                        columns.Add(gridColumn);
                    }
                }
                return columns;
            }
        }

        /// <summary>One show/hide tool per column the user may see, or null without a grid.</summary>
        internal VisibleColumnStateButtonTool[] ColumnMenuItems
        {
            get
            {
                UltraGridBand band = MainBand;
                if (band == null)
                {
                    return null;
                }
                // Hidden columns are included, so the menu can show them again; tools come in the
                // grid's current visible order.
                return band.Columns.Where(col => !AlwaysHiddenColumnIDs.Contains(col.Key))
                    .OrderBy(col => col.Header.VisiblePosition)
                    .Select(col => new VisibleColumnStateButtonTool(col)).ToArray();
            }
        }

        private UltraGridBand MainBand
        {
            get
            {
                // Only the first band is ever handled; without a grid, a layout or any band,
                // callers get null and do nothing.
                if (m_griMain == null || m_griMain.DisplayLayout == null || m_griMain.DisplayLayout.Bands.Count == 0)
                {
                    return null;
                }
                return m_griMain.DisplayLayout.Bands[0];
            }
        }

        private UltraGridColumn getColumn(string columnKey)
        {
            UltraGridBand band = MainBand;
            // An empty or unknown key gives null instead of reaching the Columns indexer, so
            // callers can pass stored keys of columns that no longer exist.
            if (band == null || string.IsNullOrEmpty(columnKey) || !band.Columns.Exists(columnKey))
            {
                return null;
            }
            return band.Columns[columnKey];
        }

        #region grid attaching

        internal virtual void attachGrid(WorklistGrid grid)
        {
            Trace.LogEnter("GridControllerBase", "attachGrid");
            // Unhooks the previous grid first, so it stops raising events into this controller,
            // and re-attaching the same grid does not subscribe twice.
            detachGrid();
            m_griMain = grid;
            // An inactive controller leaves the grid unhooked; activate hooks it later.
            if (m_bActive && m_griMain != null)
            {
                enableGridEventHandlers();
            }
        }

        internal virtual void detachGrid()
        {
            Trace.LogEnter("GridControllerBase", "detachGrid");
            if (m_griMain != null)
            {
                disableGridEventHandlers();
            }
            m_griMain = null;
        }

        /// <summary>
        /// Does not check for a grid; both callers check m_griMain first, and pairing with
        /// disableGridEventHandlers keeps each handler subscribed at most once.
        /// </summary>
        protected virtual void enableGridEventHandlers()
        {
            m_griMain.RightMouseDown += onGridRightMouseDown;
            m_griMain.AfterColPosChanged += onGridAfterColPosChanged;
            m_griMain.AfterSelectChange += onGridSelectionChanged;
        }

        protected virtual void disableGridEventHandlers()
        {
            // deactivate calls this even when no grid is attached.
            if (m_griMain == null)
            {
                return;
            }
            m_griMain.RightMouseDown -= onGridRightMouseDown;
            m_griMain.AfterColPosChanged -= onGridAfterColPosChanged;
            m_griMain.AfterSelectChange -= onGridSelectionChanged;
        }

        #endregion

        #region activation

        internal void activate()
        {
            Trace.LogEnter("GridControllerBase", "activate");
            // Without this guard a second call would subscribe the sort-menu handler twice.
            if (m_bActive)
            {
                return;
            }
            m_bActive = true;
            // The controller answers the toolbar's sort-menu request only while it is active.
            MainToolbarController.RequestSortMenuItems += onRequestSortMenuItems;
            if (m_griMain != null)
            {
                enableGridEventHandlers();
            }
            // Withdraws every row command at activation; a derived controller's override then
            // offers those its selection allows.
            updateRowRelatedFunctionality();
        }

        internal void deactivate()
        {
            Trace.LogEnter("GridControllerBase", "deactivate");
            if (!m_bActive)
            {
                return;
            }
            m_bActive = false;
            MainToolbarController.RequestSortMenuItems -= onRequestSortMenuItems;
            disableGridEventHandlers();
            // Leaves no stale selection to be reported while inactive.
            clearSelectedDictationsInfo();
        }

        #endregion

        #region dataset

        internal virtual void setDS(DataSet ds)
        {
            // Binds to the attached grid; without one, nothing is bound.
            setDS(m_griMain, ds);
        }

        /// <summary>Binds the dataset and applies the stored column order and visibility.</summary>
        internal virtual void setDS(WorklistGrid grid, DataSet ds)
        {
            Trace.LogEnter("GridControllerBase", "setDS");
            if (grid == null)
            {
                return;
            }
            grid.setDS(ds);
            // The stored settings describe the attached grid, so binding another grid leaves its
            // columns as they are.
            if (grid != m_griMain)
            {
                return;
            }
            applyStoredColumnSettings();
        }

        private void applyStoredColumnSettings()
        {
            UltraGridBand band = MainBand;
            if (band == null)
            {
                return;
            }
            string order = UserSettController.QuickAccess.WL_DictationListColumnsOrder;
            string hidden = UserSettController.QuickAccess.WL_HiddenDictationListColumnIDs;
            List<string> visibleOrder;
            List<string> hiddenCols;
            // Both settings empty means no stored layout: e.g. defaults {1:"A", 2:"B"} on columns
            // A, B, C give order [A, B] and hidden [C], since the SortedList yields values in key
            // order.
            if (string.IsNullOrEmpty(order) && string.IsNullOrEmpty(hidden))
            {
                visibleOrder = DefaultVisibleColumnIDs.Values.Cast<string>().ToList();
                hiddenCols = band.Columns.Select(col => col.Key).Where(key => !visibleOrder.Contains(key)).ToList();
            }
            else
            {
                // A column named in both lists counts as hidden and leaves the order: order
                // "A,B,C" with hidden "B" gives [A, C]. Columns named in neither list end up
                // visible.
                hiddenCols = hidden.Split(',').ToList();
                visibleOrder = order.Split(',').Where(key => !hiddenCols.Contains(key)).ToList();
            }

            // Every position set below would otherwise raise AfterColPosChanged and write an
            // intermediate layout back to the settings.
            watchColPosChanges(false);
            try
            {
                foreach (UltraGridColumn col in band.Columns)
                {
                    // Always-hidden columns stay hidden whatever the settings say.
                    col.Hidden = AlwaysHiddenColumnIDs.Contains(col.Key) || hiddenCols.Contains(col.Key);
                }
                // Positions count from 1 over keys that exist and may be shown, so keys of removed
                // columns leave no gaps.
                int pos = 1;
                foreach (string key in visibleOrder)
                {
                    if (getColumn(key) != null && !AlwaysHiddenColumnIDs.Contains(key))
                    {
                        setColumnVisiblePosition(key, pos++);
                    }
                }
            }
            finally
            {
                // In finally, so watching resumes even if setting a column throws.
                watchColPosChanges(true);
            }
        }

        /// <summary>Stores the order and the hidden columns of the grid in the user settings.</summary>
        internal void storeGridColumnSettings()
        {
            Trace.LogEnter("GridControllerBase", "storeGridColumnSettings");
            UltraGridBand band = MainBand;
            // With no band or no columns, the stored settings are left as they are.
            if (band == null || band.Columns.Count == 0)
            {
                return;
            }
            // Always-hidden columns are left out of both strings; hidden user columns keep their
            // place in the order, so showing one later restores its position.
            List<UltraGridColumn> userColumns = band.Columns.Where(col => !AlwaysHiddenColumnIDs.Contains(col.Key))
                .OrderBy(col => col.Header.VisiblePosition).ToList();
            string order = string.Join(",", userColumns.Select(col => col.Key));
            // Columns A (position 0), B (position 1, hidden) and C (position 2) give order "A,B,C"
            // and hidden "B".
            string hidden = string.Join(",", userColumns.Where(col => col.Hidden).Select(col => col.Key));
            // Each setting is written only when it differs from the stored value.
            if (order != UserSettController.QuickAccess.WL_DictationListColumnsOrder)
            {
                UserSettController.QuickAccess.WL_DictationListColumnsOrder = order;
            }
            if (hidden != UserSettController.QuickAccess.WL_HiddenDictationListColumnIDs)
            {
                UserSettController.QuickAccess.WL_HiddenDictationListColumnIDs = hidden;
            }
        }

        #endregion

        #region columns

        /// <summary>While off, moving columns in code is not stored as a user change.</summary>
        internal void watchColPosChanges(bool watch)
        {
            m_bWatchColPosChanges = watch;
        }

        internal void setColumnVisibility(string columnKey, bool visible)
        {
            UltraGridColumn col = getColumn(columnKey);
            if (col != null)
            {
                // An always-hidden column cannot be shown through this method.
                col.Hidden = !visible || AlwaysHiddenColumnIDs.Contains(columnKey);
            }
        }

        internal void setColumnVisiblePosition(string columnKey, int position)
        {
            UltraGridColumn col = getColumn(columnKey);
            if (col != null)
            {
                col.Header.VisiblePosition = position;
            }
        }

        internal void toggleColumnVisibility(string columnKey)
        {
            Trace.LogEnter("GridControllerBase", "toggleColumnVisibility", "{0}", columnKey);
            UltraGridColumn col = getColumn(columnKey);
            if (col != null)
            {
                // Passing the current Hidden flag as "visible" flips the column: hidden becomes
                // shown, shown becomes hidden.
                setColumnVisibility(columnKey, col.Hidden);
                // Each toggle is stored at once, since changing Hidden does not go through
                // onGridAfterColPosChanged.
                storeGridColumnSettings();
            }
        }

        /// <summary>Sorts by the column, ascending first, then the other way; other sorted columns stay.</summary>
        internal void toggleColumnSorting(string columnKey)
        {
            Trace.LogEnter("GridControllerBase", "toggleColumnSorting", "{0}", columnKey);
            UltraGridColumn col = getColumn(columnKey);
            if (col != null)
            {
                // The second argument asks for descending order, so an ascending column turns
                // descending, and an unsorted or descending one turns ascending. MainBand is not
                // null here because getColumn found the column.
                MainBand.SortedColumns.Add(col, col.SortIndicator == SortIndicator.Ascending);
            }
        }

        internal void clearColumnSorting(string columnKey)
        {
            Trace.LogEnter("GridControllerBase", "clearColumnSorting", "{0}", columnKey);
            UltraGridColumn col = getColumn(columnKey);
            if (col != null)
            {
                // Only this column's sort is removed; the others keep theirs.
                col.SortIndicator = SortIndicator.None;
            }
        }

        private void onGridAfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            // Only moves made while watching, such as the user dragging a header, reach the
            // settings.
            if (m_bWatchColPosChanges)
            {
                storeGridColumnSettings();
            }
        }

        /// <summary>The toolbar asks for the sort menu: sorted columns first, then the other visible ones.</summary>
        private void onRequestSortMenuItems(RequestSortMenuItemsEventArgs e)
        {
            UltraGridBand band = MainBand;
            if (band == null)
            {
                return;
            }
            // Sorted columns keep their sort order; hidden ones are left out of the menu.
            List<UltraGridColumn> sorted = band.SortedColumns.Where(col => !col.Hidden).ToList();
            List<UltraGridColumn> others = band.Columns.Where(col => !col.Hidden && !AlwaysHiddenColumnIDs.Contains(col.Key) && !sorted.Contains(col))
                .OrderBy(col => col.Header.VisiblePosition).ToList();
            e.Items = sorted.Concat(others).Select(col => new SortedColumnStateButtonTool(col)).ToArray();
            // Index of the last sorted tool, -1 when nothing is sorted: sorted [Date] plus others
            // [Author, Length] gives tools Date, Author, Length and index 0.
            e.LastSortedToolPos = sorted.Count - 1;
        }

        #endregion

        #region rows and selection

        /// <summary>
        /// The commands on the selected rows, which a controller offers by its selection (external speech recognition,
        /// which the file list withdraws itself where no row is selected, stays offered to the rows added to a selection).
        /// </summary>
        private static readonly FunctionalityID[] RowRelatedFunctionalityIDs =
        {
            FunctionalityID.MNU_EDIT_DELETE_DICT, FunctionalityID.MNU_EDIT_CUT, FunctionalityID.MNU_EDIT_COPY,
            FunctionalityID.MNU_EDIT_COPY_TO_FOLDER, FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER, FunctionalityID.MNU_FILE_CONVERT,
            FunctionalityID.MNU_EDIT_RENAME_DICT, FunctionalityID.MNU_EDIT_DICT_PROPERTIES, FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO,
            FunctionalityID.MNU_EDIT_CHANGE_STATE, FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION, FunctionalityID.MNU_FILE_OPEN_DICTATION,
            FunctionalityID.MNU_FILE_CONTINUE_DICTATION, FunctionalityID.MNU_FILE_TRANSCRIBE_DICTATION,
            FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE, FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR,
            FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE, FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE,
            FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION, FunctionalityID.MNU_FILE_SEND_EMAIL, FunctionalityID.MNU_FILE_UPLOAD_FTP,
        };

        /// <summary>Withdraws the row commands; an override then offers those its selection allows.</summary>
        internal virtual void updateRowRelatedFunctionality()
        {
            // The base offers none of these commands; it only disables each one.
            foreach (FunctionalityID funcID in RowRelatedFunctionalityIDs)
            {
                FunctionalityController.disableFunctionality(funcID);
            }
        }

        internal virtual void redrawSelectedRows()
        {
            // Repaints the whole grid; without a grid it does nothing.
            m_griMain?.Refresh();
        }

        /// <summary>
        /// The base keeps no selection to restore.
        /// </summary>
        internal virtual void reselectSelectedDictations(List<string> collPreviouslySelectedFileSpecs)
        {
        }

        protected virtual void clearSelectedDictationsInfo()
        {
            // Replaces the list with a new empty one instead of clearing it in place.
            m_collSelectedDictationNames = new List<string>();
        }

        private void onGridSelectionChanged(object sender, AfterSelectChangeEventArgs e)
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The text a cell shows, for the row tooltip.</summary>
        protected string getToolTipValue(UltraGridCell cell)
        {
            // A null cell, or one with no value or DBNull, gives an empty string instead of the
            // cell's display text.
            if (cell == null || cell.Value == null || cell.Value is DBNull)
            {
                return "";
            }
            return cell.Text;
        }

        #endregion

        #region context menu

        private void onGridRightMouseDown(object sender, MouseEventArgs e)
        {
            // e.Location is relative to the grid, which matches the client coordinates that
            // showGridContextMenu expects.
            showGridContextMenu("MNU_CONTEXT_TOP", e.Location);
        }

        protected virtual void showGridContextMenu(string sPopupToolKey, Point menuLocationClientCoordinates)
        {
            Trace.LogEnter("GridControllerBase", "showGridContextMenu", "{0}", sPopupToolKey);
            // Without a grid no menu is shown.
            if (m_griMain != null)
            {
                MainToolbarController.showPopupMenu(m_griMain, menuLocationClientCoordinates, sPopupToolKey);
            }
        }

        #endregion
    }
}
