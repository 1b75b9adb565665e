/*
 * Drives the main dictation file list: it builds DSFILELIST datasets from the dictation property
 * records of a folder, binds them to a FileListGrid, and keeps the rows, menus and tooltips in
 * line with the current selection. Folder loading goes through getFolderDS, which fetches property
 * records and turns each one into a row with createDictationRow and refreshRowFields. Grid events
 * such as selection change, double click, key up and mouse hover lead into
 * updateRowRelatedFunctionality, refreshRow and the workflow helpers. The main grid is held in
 * m_myGrid, set by attachGrid and cleared by detachGrid. Most grid members read m_myGrid without a
 * null check, so they need an attached grid.
 */
using System;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.PriorityList;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Single instance, reached through Instance, that controls the file list grid. It adds column
    /// setup, dataset filling and file-list menu enabling on top of GridControllerBase.
    /// </summary>
    internal class FileListController : GridControllerBase
    {
        /// <summary>
        /// Lowercase markers that createDictationRow looks for in a notification's directory name.
        /// Both must be present for an XML-only entry outside a web drive folder to be listed.
        /// </summary>
        private readonly string NOTIFICATION_OPENING_TAG_LOWERCASE = "__SpeechExecNotification__".ToLower();
        private readonly string NOTIFICATION_CLOSING_TAG_LOWERCASE = "__End_SpeechExecNotification__".ToLower();
        /// <summary>
        /// Lowercase extension that marks an entry as a notification XML when it has no dictation
        /// file name.
        /// </summary>
        private readonly string NOTIFICATION_EXTENSION_LOWERCASE = ".xml".ToLower();
        /// <summary>
        /// Main grid this controller drives. It is null whenever no main grid is attached, and
        /// nearly every grid operation below dereferences it.
        /// </summary>
        private FileListGrid m_myGrid;
        private static FileListController m_Instance;
        /// <summary>
        /// One ToolTip shared by all rows. The mouse enter and leave handlers fill it and clear it
        /// again.
        /// </summary>
        private ToolTip m_ttRowToolTip = new ToolTip();
        /// <summary>
        /// Name of the file being processed right now. An empty string means none. It is written
        /// through the setter and reset through ResetCurrentProcessingFileName.
        /// </summary>
        private string m_currentProcessingFileName = "";
        /// <summary>
        /// Lock object taken by the CurrentProcessingFileName setter and by
        /// ResetCurrentProcessingFileName around their writes.
        /// </summary>
        private readonly object m_currentProcessingFileNameLock = new object();

        #region constructor and destructor, singleton

        /// <summary>
        /// Protected so that callers go through Instance. It registers the columns that are never
        /// shown, then the default visible columns, header icons and columns left out of tooltips,
        /// and finally prepares an empty filtering dataset.
        /// </summary>
        protected FileListController()
            : base()
        {
            Trace.LogEnter("FileListController", "FileListController");

            // Columns listed here are hidden in onGridAfterInitializeLayout and are left out of
            // row tooltips, whatever the user's column settings.
            AlwaysHiddenColumnIDs.Add("DictationPosition");
            AlwaysHiddenColumnIDs.Add("TranscriptionPosition");
            AlwaysHiddenColumnIDs.Add("WL_LOCKED_BY_STATE");
            AlwaysHiddenColumnIDs.Add("DPMKeywordContent1");
            AlwaysHiddenColumnIDs.Add("DPMKeywordContent2");
            AlwaysHiddenColumnIDs.Add("DPMKeywordContent3");
            AlwaysHiddenColumnIDs.Add("DPMKeywordContent4");
            AlwaysHiddenColumnIDs.Add("DPMKeywordContent5");
            AlwaysHiddenColumnIDs.Add("DictationHistory");
            AlwaysHiddenColumnIDs.Add("MainDocumentFileName");
            AlwaysHiddenColumnIDs.Add("Delivery");
            AlwaysHiddenColumnIDs.Add("DictationId");
            AlwaysHiddenColumnIDs.Add("ReadOnlySimpleEditStrings");
            AlwaysHiddenColumnIDs.Add("RecognitionPosition");
            AlwaysHiddenColumnIDs.Add("CorrectionPosition");
            AlwaysHiddenColumnIDs.Add("SRInformation");
            AlwaysHiddenColumnIDs.Add("RecordedWith");
            AlwaysHiddenColumnIDs.Add("WordAnalyzingDone");
            AlwaysHiddenColumnIDs.Add("WL_FILEPATH");
            AlwaysHiddenColumnIDs.AddRange(new string[] {
                "SendNotifications", "NotificationAskForAttachments", "NotificationReplyToAddresses",
                "DPMKeywordContent1", "DPMKeywordContent2", "DPMKeywordContent3", "DPMKeywordContent4", "DPMKeywordContent5",
                "DPMBarcode", "SpecialInstructionsLength"});

            // These three virtual initialisers fill the base collections that layout and tooltip
            // code read later, so a subclass can override any of them.
            initDefaultVisibleColumnIDs();
            initColumnIconAssignments();
            initHiddenTooltipColumns();

            // The filtering base starts out as an empty dataset that has every property column, so
            // filtering has a schema before any folder is loaded.
            m_FilteringBaseDS = getEmptyDS();
        }

        /// <summary>
        /// Created on first access and reused after that. No lock guards the creation.
        /// </summary>
        internal static FileListController Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new FileListController();
                }

                return m_Instance;
            }
        }

        /// <summary>
        /// Collects counts and lengths for status display. The row and selection counts are read
        /// under their own empty catches, so a grid that fails while read leaves that count at its
        /// default. Priority count and lengths come from getPriorityAndDictLengthInfo.
        /// </summary>
        internal ActiveGridDictationsInfo getGridDictationsInfo()
        {
            Trace.LogEnter("FileListController", "getGridDictationsInfo");

            ActiveGridDictationsInfo activeGridDictInfo = new ActiveGridDictationsInfo(true);

            if (Grid != null)
            {
                if (Grid.Rows != null)
                {
                    try
                    {
                        activeGridDictInfo.RowCount = Grid.Rows.Count;
                    }
                    catch
                    {
                    }
                }

                if (Grid.SelectedRows != null)
                {
                    try
                    {
                        activeGridDictInfo.SelectedRowCount = Grid.SelectedRows.Count;
                    }
                    catch
                    {
                    }
                }

                // The helper walks m_myGrid rather than Grid, and it is called only after Grid was
                // found non-null.
                ActiveGridDictationsInfo priorityAndLengthInfo = getPriorityAndDictLengthInfo();
                activeGridDictInfo.PriorityDictationCount = priorityAndLengthInfo.PriorityDictationCount;
                activeGridDictInfo.LengthOfAllDictations = priorityAndLengthInfo.LengthOfAllDictations;
                activeGridDictInfo.LengthOfSelectedDictations = priorityAndLengthInfo.LengthOfSelectedDictations;
            }

            return activeGridDictInfo;
        }

        /// <summary>
        /// Walks every grid row once. It counts rows whose INNER_PRIORITY the user's priority list
        /// marks urgent, and it sums the dictation lengths for all rows and for selected rows.
        /// Example: rows of 30, 45 and 60 seconds with only the second one selected give 00:02:15
        /// in total and 00:00:45 selected.
        /// </summary>
        private ActiveGridDictationsInfo getPriorityAndDictLengthInfo()
        {
            Trace.LogEnter("FileListController", "getPriorityAndDictLengthInfo");

            ActiveGridDictationsInfo activeGridDictInfo = new ActiveGridDictationsInfo(true);

            RowsCollection gridsRows = m_myGrid.Rows;
            if (gridsRows != null)
            {
                DSFILELIST.DICTATIONRow dictRow = null;
                TimeSpan ts;
                int seconds;
                // The priority list is fetched once before the loop, not once per row.
                PriorityList tmpPriorityList = UserSettController.I.getPriorityList();
                for (int index = 0; index < gridsRows.Count; index++)
                {
                    UltraGridRow gridRow = null;
                    try
                    {
                        // A failing row indexer leaves gridRow null, and that row is then skipped.
                        gridRow = gridsRows[index];
                    }
                    catch
                    {
                    }
                    if (gridRow != null)
                    {
                        dictRow = m_myGrid.getDataRowOfGridRow(gridRow) as DSFILELIST.DICTATIONRow;

                        if (dictRow != null)
                        {
                            try
                            {
                                // The non-short-circuit & still evaluates both checks. Deleted or
                                // detached rows can't be read safely, so they add neither priority
                                // nor length.
                                bool isDictationDataAvailable = dictRow.RowState != DataRowState.Deleted & dictRow.RowState != DataRowState.Detached;

                                if (isDictationDataAvailable)
                                {
                                    if (tmpPriorityList.IsUrgent(dictRow.INNER_PRIORITY))
                                    {
                                        activeGridDictInfo.PriorityDictationCount++;
                                    }
                                }

                                // Reset for each row so that a deleted row adds a zero TimeSpan
                                // rather than the previous row's length.
                                seconds = 0;
                                if (isDictationDataAvailable)
                                {
                                    seconds = dictRow.DICTLENGTHSECONDS;
                                }
                                ts = TimeSpan.FromSeconds(seconds);
                                activeGridDictInfo.LengthOfAllDictations += ts;

                                if (gridRow.Selected)
                                {
                                    activeGridDictInfo.LengthOfSelectedDictations += ts;
                                }
                            }
                            catch (Exception ex)
                            {
                                // An error on one row is logged and the loop goes on with the next
                                // row.
                                Trace.Log(ex.ToString());
                            }
                        }
                    }
                }
            }

            return activeGridDictInfo;
        }

        /// <summary>
        /// Linear search of the grid's rows for the data row whose FILESPEC equals the given path,
        /// after trimming and case folding. Example: " C:\Dict\A.DSS " matches a FILESPEC of
        /// "c:\dict\a.dss". The first match is returned, and null is returned if nothing matches.
        /// </summary>
        internal DSFILELIST.DICTATIONRow FindDSRow(string dictFilePath)
        {
            Trace.LogEnter("FileListController", "FindDSRow", "{0}", dictFilePath);

            // A null path becomes "". It can then match only a FILESPEC that trims to empty.
            dictFilePath = dictFilePath == null ? "" : dictFilePath.Trim().ToLower();

            RowsCollection gridsRows = m_myGrid.Rows;
            if (gridsRows != null)
            {
                DSFILELIST.DICTATIONRow dictRow = null;
                // gridRow is declared outside the loop, so a failing indexer keeps the previous
                // row's value for that pass.
                UltraGridRow gridRow = null;
                for (int index = 0; index < gridsRows.Count; index++)
                {
                    try
                    {
                        gridRow = gridsRows[index];
                    }
                    catch
                    {
                    }
                    if (gridRow != null)
                    {
                        dictRow = m_myGrid.getDataRowOfGridRow(gridRow) as DSFILELIST.DICTATIONRow;
                        if (dictRow != null)
                        {
                            if (dictRow.FILESPEC != null && dictRow.FILESPEC.Trim().ToLower() == dictFilePath)
                            {
                                return dictRow;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same trimmed, case-insensitive FILESPEC search as FindDSRow, but it returns the grid
        /// row, which selection needs.
        /// </summary>
        private UltraGridRow FindGridRow(string dictFilePath)
        {
            Trace.LogEnter("FileListController", "FindGridRow", "{0}", dictFilePath);

            dictFilePath = dictFilePath == null ? "" : dictFilePath.Trim().ToLower();

            RowsCollection gridsRows = m_myGrid.Rows;
            if (gridsRows != null)
            {
                DSFILELIST.DICTATIONRow dictRow = null;
                UltraGridRow gridRow = null;
                for (int index = 0; index < gridsRows.Count; index++)
                {
                    try
                    {
                        gridRow = gridsRows[index];
                    }
                    catch
                    {
                    }
                    if (gridRow != null)
                    {
                        dictRow = m_myGrid.getDataRowOfGridRow(gridRow) as DSFILELIST.DICTATIONRow;
                        if (dictRow != null)
                        {
                            if (dictRow.FILESPEC != null && dictRow.FILESPEC.Trim().ToLower() == dictFilePath)
                            {
                                return gridRow;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the current selection with the single row whose FILESPEC matches. A null or
        /// empty path, or a path with no matching row, leaves the selection unchanged.
        /// </summary>
        internal void SelectDictationRow(string dictFilePath)
        {
            Trace.LogEnter("FileListController", "SelectDictationRow", "{0}", dictFilePath);

            if (string.IsNullOrEmpty(dictFilePath))
                return;

            UltraGridRow row = FindGridRow(dictFilePath);
            if (row != null)
            {
                // Clearing first makes the found row the only selected row, rather than one more
                // row in a multi-selection.
                Grid.SelectedRows.Clear();
                Grid.SelectedRows.Add(row);
            }
        }

        /// <summary>
        /// Reads are not locked. Writes take m_currentProcessingFileNameLock, as
        /// ResetCurrentProcessingFileName does.
        /// </summary>
        internal string CurrentProcessingFileName
        {
            get
            {
                return m_currentProcessingFileName;
            }
            set
            {
                lock (m_currentProcessingFileNameLock)
                {
                    m_currentProcessingFileName = value;
                }
            }
        }
        #endregion

        #region attaching and detaching grid

        /// <summary>
        /// Exposes the attached main grid, or null when none is attached.
        /// </summary>
        internal FileListGrid FileListGrid
        {
            get { return m_myGrid; }
        }

        /// <summary>
        /// Attaching grid if it is the main one
        /// </summary>
        /// <param name="grid">grid to attach</param>
        internal override void attachGrid(WorklistGrid grid)
        {
            Trace.LogEnter("FileListController", "attachGrid");

            // A grid that is not a FileListGrid arrives here as null. The base attach still runs,
            // and no handlers are added.
            attachGrid(grid as FileListGrid, true);
        }

        /// <summary>
        /// attaching grid
        /// </summary>
        /// <param name="grid">grid to attach</param>
        /// <param name="mainGrid">is grid main or not</param>
        internal void attachGrid(FileListGrid grid, bool mainGrid)
        {
            Trace.LogEnter("FileListController", "attachGrid", "{0}", mainGrid);

            // m_myGrid stays null while base.attachGrid runs and is set only after it returns.
            // Code reading m_myGrid during the base attach therefore sees no main grid.
            if (mainGrid)
            {
                m_myGrid = null;
                base.attachGrid(grid);
                m_myGrid = grid;
            }

            if (grid != null)
            {
                // Every attached grid, main or not, gets its columns set up when its layout
                // initialises. Only the main grid reacts to row updates with a menu refresh.
                grid.AfterInitializeLayout += onGridAfterInitializeLayout;
                if (mainGrid)
                {
                    grid.DictationGridRowUpdated += new DictationGridRowUpdatedEventHandler(onGridDictationRowUpdated);
                }
            }
        }

        /// <summary>
        /// Detaching grid if it is the main one
        /// </summary>
        internal override void detachGrid()
        {
            Trace.LogEnter("FileListController", "detachGrid");

            // Detaches whatever grid is currently the main one, which may be null.
            detachGrid(m_myGrid, true);
        }

        /// <summary>
        /// Detaching grid
        /// </summary>
        /// <param name="grid">grid to detach</param>
        /// <param name="mainGrid">is grid main or not</param>
        internal void detachGrid(FileListGrid grid, bool mainGrid)
        {
            Trace.LogEnter("FileListController", "detachGrid", "{0}", mainGrid);

            // Unsubscribing is wrapped so that a grid in a bad state can still be detached.
            if (grid != null)
            {
                try
                {
                    grid.AfterInitializeLayout -= onGridAfterInitializeLayout;
                }
                catch
                {
                }
            }
            // Only a main detach clears m_myGrid and the base state. A secondary grid loses just
            // its layout handler.
            if (mainGrid)
            {
                if (grid != null)
                {
                    try
                    {
                        grid.DictationGridRowUpdated -= onGridDictationRowUpdated;
                    }
                    catch
                    {
                    }
                }
                m_myGrid = null;
                base.detachGrid();
            }
        }

        #endregion


        #region grid related event handling

        /// <summary>
        /// Adds the file-list mouse, keyboard and hover handlers on top of the base handlers.
        /// AfterSelectChange goes through its own method so that reselectSelectedDictations can
        /// switch it off and on alone.
        /// </summary>
        protected override void enableGridEventHandlers()
        {
            Trace.LogEnter("FileListController", "enableGridEventHandlers");

            base.enableGridEventHandlers();

            enableGridAfterSelectChangeEventhandler();
            m_griMain.MouseDown += onGridMouseDown;
            m_griMain.ValidDoubleClick += onGridValidDoubleClick;
            m_griMain.KeyUp += onGridKeyUp;
            m_griMain.MouseEnterElement += onGridMouseEnterElement;
            m_griMain.MouseLeaveElement += onGridMouseLeaveElement;
        }

        protected void enableGridAfterSelectChangeEventhandler()
        {
            Trace.LogEnter("FileListController", "enableGridAfterSelectChangeEventhandler");
            m_griMain.AfterSelectChange += onGridAfterSelectChange;
        }

        /// <summary>
        /// Safe to call with no grid attached. reselectSelectedDictations uses it to mute selection
        /// events while it changes the selection in bulk.
        /// </summary>
        protected void disableGridAfterSelectChangeEventhandler()
        {
            Trace.LogEnter("FileListController", "disableGridAfterSelectChangeEventhandler");
            if (m_griMain != null)
            {
                try
                {
                    m_griMain.AfterSelectChange -= onGridAfterSelectChange;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The base handlers and AfterSelectChange are removed before the null check. The remaining
        /// unsubscribes each sit in their own try, so one failure doesn't stop the rest.
        /// </summary>
        protected override void disableGridEventHandlers()
        {
            Trace.LogEnter("FileListController", "disableGridEventHandlers");

            base.disableGridEventHandlers();

            disableGridAfterSelectChangeEventhandler();

            if (m_griMain == null)
            {
                return;
            }

            try
            {
                m_griMain.MouseDown -= onGridMouseDown;
            }
            catch
            {
            }
            try
            {
                m_griMain.ValidDoubleClick -= onGridValidDoubleClick;
            }
            catch
            {
            }
            try
            {
                m_griMain.KeyUp -= onGridKeyUp;
            }
            catch
            {
            }
            try
            {
                m_griMain.MouseEnterElement -= onGridMouseEnterElement;
            }
            catch
            {
            }
            try
            {
                m_griMain.MouseLeaveElement -= onGridMouseLeaveElement;
            }
            catch
            {
            }
        }

        #endregion

        #region grid's DS filling

        /// <summary>
        /// Tells the base controller which dataset type this grid binds.
        /// </summary>
        internal override Type ControlledDatasetType
        {
            get { return typeof(DSFILELIST); }
        }


        /// <summary>
        /// Setting grids dataset and other big things about it in main grid.
        /// </summary>
        /// <param name="ds">DataSet to set.</param>
        internal override void setDS(DataSet ds)
        {
            Trace.LogEnter("FileListController", "setDS");

            setDS(Grid, ds);
        }

        /// <summary>
        /// Binds ds to the given grid and copies each non-empty data column caption onto the
        /// matching band header. It does nothing when the grid has no display layout.
        /// </summary>
        internal override void setDS(WorklistGrid grid, DataSet ds)
        {
            Trace.LogEnter("FileListController", "setDS");
            if (grid.DisplayLayout == null)
            {
                return;
            }

            // Playback is stopped before rebinding, because the rows being played may disappear
            // with the new dataset.
            PlayStopToggleHelper.stop();

            base.setDS(grid, ds);

            // Expects the first table to be the DICTATION table. The band is looked up by that
            // table's name.
            DataTable dataTab = ds.Tables[0] as DSFILELIST.DICTATIONDataTable;
            DataColumn dataCol;

            if (grid.DisplayLayout.Bands.Contains(dataTab.TableName))
            {

                UltraGridBand gridBand = grid.DisplayLayout.Bands[dataTab.TableName];

                string sCaption = "";
                for (int i = 0; i < dataTab.Columns.Count; i++)
                {
                    dataCol = dataTab.Columns[i];
                    if (gridBand.Columns.Exists(dataCol.ColumnName))
                    {
                        sCaption = dataCol.Caption;
                        // An empty Caption leaves the grid's default header text in place.
                        if (sCaption != "")
                        {
                            gridBand.Columns[dataCol.ColumnName].Header.Caption = sCaption;
                        }
                    }
                }
            }
        }

        #endregion

        protected override void showGridContextMenu(string sPopupToolKey, Point menuLocationClientCoordinates)
        {
            Trace.LogEnter("FileListController", "showGridContextMenu", "{0}", sPopupToolKey);

            // update cut/copy related operations in case of file list
            CopyPasteController.I.UpdateTreeRelatedOperations();
            // use standard popup menu in case of file list
            sPopupToolKey = "MNU_CONTEXT_TOP";
            base.showGridContextMenu(sPopupToolKey, menuLocationClientCoordinates);
        }


        #region row-related functionality

        /// <summary>
        /// Updating these functionalities, which depend on the state of the currently active row.
        /// </summary>
        internal override void updateRowRelatedFunctionality()
        {
            Trace.LogEnter("FileListController", "updateRowRelatedFunctionality");
            updateRowRelatedFunctionality(false);
        }

        /// <summary>
        /// Recomputes which menu and toolbar functions are enabled for the current selection. It
        /// first rereads the selected dictation, or every selected dictation when
        /// refreshMultipleRows is true, from its file. Then it enables commands by lock state,
        /// workflow state, upload state, folder kind (mail, web drive) and user role. Toolbar
        /// repaint stays off for the whole method and is always turned back on in the finally
        /// block, even after an early return.
        /// </summary>
        internal void updateRowRelatedFunctionality(bool refreshMultipleRows)
        {
            Trace.LogEnter("FileListController", "updateRowRelatedFunctionality", "{0}", refreshMultipleRows);

            try
            {
                MainToolbarController.enableToolbarRepaint(false);

                // The base update runs first, so the enable and disable calls below are applied
                // after it.
                base.updateRowRelatedFunctionality();

                if (m_myGrid == null)
                {
                    return;
                }

                int selRowCount = m_myGrid.SelectedRows.Count;

                DSFILELIST.DICTATIONRow dictRow = null; // dictation row as the row in the file list dataset
                IDictationProperty dictObj = null;
                bool hasDelivery = false;
                bool isTemplateFile = false;
                bool isSRCorrectedFile = false;

                // A single-dictation path is taken either for one selected row or, with no rows
                // selected, for exactly one selected cell. In the cell case the row comes from the
                // cell.
                if ((selRowCount == 0 && m_myGrid.Selected.Cells.Count == 1) || (selRowCount == 1))
                {
                    UltraGridRow gridRow = null;
                    if (selRowCount == 0)
                    {
                        dictRow = m_myGrid.SelectedCellsDataRow as DSFILELIST.DICTATIONRow;
                        gridRow = m_myGrid.SelectedCell.Row;
                    }
                    else
                    {
                        // The EXTENSION flags are read only for a selected row, not for a single
                        // selected cell.
                        dictRow = m_myGrid.SelectedDictationRow;
                        gridRow = m_myGrid.SelectedRow;
                        if (dictRow.EXTENSION == 6) isTemplateFile = true;
                        else if (dictRow.EXTENSION == 7) isSRCorrectedFile = true;
                    }

                    // refreshRow rereads the file and can delete the row. A null dictRow means the
                    // dictation is gone, so the menus are left as the base update set them.
                    dictObj = refreshRow(ref dictRow, gridRow);
                    if (dictRow == null)
                    {
                        return;
                    }

                    // Delivery state is read from the refreshed row, so it reflects the file's
                    // current properties.
                    hasDelivery = dictRow.INNER_ISDELIVERY;
                }
                else if ((selRowCount > 1) && (refreshMultipleRows == true))
                {
                    // The data rows of a multi-selection are collected first, and the template or
                    // SR-corrected flags are set while doing so. Each row is then refreshed
                    // against its grid row. If any dictation has vanished, the method returns
                    // without enabling anything more.
                    DSFILELIST.DICTATIONRow[] multipleRows = new DSFILELIST.DICTATIONRow[m_myGrid.SelectedDataRows.Length];

                    int i = 0;
                    for (i = 0; i < m_myGrid.SelectedDataRows.Length; i++)
                    {
                        multipleRows[i] = (m_myGrid.SelectedDataRows[i] as DSFILELIST.DICTATIONRow);
                        if (multipleRows[i].EXTENSION == 6) isTemplateFile = true;
                        else if (multipleRows[i].EXTENSION == 7) isSRCorrectedFile = true;
                    }

                    i = 0;
                    for (i = 0; i < m_myGrid.SelectedRows.Count; i++)
                    {
                        refreshRow(ref multipleRows[i], m_myGrid.SelectedRows[i]);
                        if (multipleRows[i] == null)
                        {
                            return;
                        }
                    }
                }

                bool isWebDriveFolder;
                // Web drive status comes from the single row, or in a multi-selection from the
                // first selected data row only. Example: a multi-selection whose first row lies on
                // a web drive is handled entirely as a web drive selection.
                if(selRowCount == 1)
                    isWebDriveFolder = Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictRow.FILEPATH);
                else if(selRowCount > 1)
                {
                    dictRow = m_myGrid.SelectedDataRows[0] as DSFILELIST.DICTATIONRow;
                    isWebDriveFolder = Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictRow.FILEPATH);
                }
                else
                {
                    isWebDriveFolder = false;
                }

                // On a web drive, general edit commands such as cut, copy, paste, copy-to-folder
                // and move-to-folder need the client to be online. Example: web drive with the
                // client offline gives false, and a local folder always gives true.
                bool isProfileStateAllowingEditGeneralDictationCommands = Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<ClientStateController>().ClientState == AggregatedClientState.InOnlineMode;
                bool isEditGeneralDictationCommandsAllowed = (!isWebDriveFolder || (isWebDriveFolder && isProfileStateAllowingEditGeneralDictationCommands));

                // Paste depends only on clipboard content and the web drive rule, whatever the
                // selection.
                if (CopyPasteController.I.HasValidClipboardData() && isEditGeneralDictationCommandsAllowed)
                {
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_PASTE);
                }
                else
                {
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_PASTE);
                }

                // Single-cell selection: delivery info follows the row's delivery flag and
                // properties is enabled. For a mail folder the method returns here, before the
                // template check at the end.
                if ((selRowCount == 0) && (m_myGrid.Selected.Cells.Count == 1))
                {
                    FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO, hasDelivery);
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES);
                    if (FolderTreeController.IsMailFolderSelected)
                    {
                        return;
                    }
                }
                else if (selRowCount == 0)
                {
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION);
                }
                else if (selRowCount == 1)
                {
                    FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO, hasDelivery);
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES);

                    // Permission and state checks for the single row. The delete, cut, copy and
                    // open commands below depend on them.
                    bool isRowEditable = DictContWrapper.isDictPropEditableByUser(dictObj);
                    bool isDictTranscriptionPending = Utilities.IsDictationSentForTS(dictObj.State);
                    bool isDictationSentForSpeechLiveSR = Utilities.IsDictationSentForSpeechLiveSR(dictObj.State);
                    bool isRowDeletable = DictContWrapper.isDeletableForCurrentUser(dictObj);

                    // Edit and open commands are offered only while the dictation is neither
                    // locked nor sent for transcription service or SpeechLive recognition.
                    if (!dictRow.LOCKED && !isDictTranscriptionPending && !isDictationSentForSpeechLiveSR)
                    {
                        if (isRowDeletable)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_DELETE_DICT);
                            if (isEditGeneralDictationCommandsAllowed)
                            {
                                FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_CUT);
                            }
                        }

                        if (isEditGeneralDictationCommandsAllowed)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_COPY);
                        }

                        // Inside a mail folder, copy and move to folder are offered only in the
                        // sent items folder. The method then returns, so none of the single-row
                        // commands below are touched for mail folders.
                        if (FolderTreeController.IsMailFolderSelected)
                        {
                            if (FolderTreeController.IsSentItemsFolderSelected)
                            {
                                if (isEditGeneralDictationCommandsAllowed)
                                {
                                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER);

                                    if (isRowDeletable)
                                    {
                                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER);
                                    }
                                }
                            }
                            return;
                        }
                        else if (DirectoryHelper.IsDragonDictation(dictObj.DictationFileName))
                        {
                            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION);
                        }
                        else
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION);
                        }

                        if (isEditGeneralDictationCommandsAllowed)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER);
                        }

                        if (isRowDeletable)
                        {
                            if (isEditGeneralDictationCommandsAllowed)
                            {
                                FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER);
                            }
                        }

                        // Renaming needs the user setting and a dictation that isn't in an
                        // adaptation state.
                        if (UserSettController.QuickAccess.WL_AllowToRenameDictManually &&
                            !Utilities.isAdaptationDictation(dictObj.State))
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_RENAME_DICT);
                        }
                        
                        FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_FILE_CONVERT, true, true);

                        // Manual e-mail and FTP delivery are only considered for local,
                        // non-adaptation dictations. The DeliveryController decides the rest.
                        if (!Utilities.isAdaptationDictation(dictObj.State) &&
                            !isWebDriveFolder)
                        {
                            DeliveryController.enableManualEMailIfPossible();
                            DeliveryController.enableManualFTPIfPossible();
                        }

                        // Open, continue and transcribe are enabled together when the workflow
                        // manager says the dictation can be processed.
                        if (WorkflowManager.isDictationProcessable(dictObj))
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_OPEN_DICTATION);
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_CONTINUE_DICTATION);
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_TRANSCRIBE_DICTATION);
                        }
                    }

                    // Transcription service and SpeechLive recognition are offered only for web
                    // drive dictations that are eligible, either not queued for upload or existing
                    // only locally, and only when the matching web drive setting is on. Recall is
                    // offered instead of send while the transcription service is in progress.
                    if (isWebDriveFolder && Utilities.IsDictationEligibleForTSOrSpeechLiveSR(dictObj))
                    {
                        if (dictRow.UPLOAD_STATE == UploadState.NotInQueue ||
                            dictRow.UPLOAD_STATE == UploadState.NotUploadedAndExistsOnlyLocally)
                        {
                            WebDriveSettingsController webDriveSettings = Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<WebDriveSettingsController>();
                            if(webDriveSettings.IsTranscriptionServiceEnabled)
                            {
                                if (Utilities.IsDictationEligibleForTSOrSpeechLiveSRByState(dictObj.State))
                                {
                                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE);
                                }
                                else if (dictObj.State == enDictationState.TranscriptionServiceInProgress)
                                {
                                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE);
                                }
                            }
                            if(webDriveSettings.IsVoiceRecognitionEnabled)
                            {
                                if(Utilities.IsDictationEligibleForTSOrSpeechLiveSRByState(dictObj.State))
                                {
                                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION);
                                }
                            }
                        }
                    }

                    // NotInQueue dictations get state change when editable and not otherwise busy.
                    // Any other upload state disables conversion, allows state change only for
                    // local-only files, and allows opening only if processable under the
                    // alternative rule that passes true.
                    if (dictRow.UPLOAD_STATE == UploadState.NotInQueue)
                    {
                        if (isRowEditable && (!Utilities.isAdaptationDictation(dictObj.State) && !isDictTranscriptionPending && !isDictationSentForSpeechLiveSR))
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_CHANGE_STATE);
                        }
                    }
                    else
                    {
                        FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_CONVERT);

                        if (dictRow.UPLOAD_STATE == UploadState.NotUploadedAndExistsOnlyLocally)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_CHANGE_STATE);
                        }
                        else
                        {
                            FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_CHANGE_STATE);
                        }

                        if (WorkflowManager.isDictationProcessable(dictObj, true))
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_OPEN_DICTATION);
                        }
                    }

                    // Play/stop is enabled for every single row that reaches this point, whatever
                    // its lock or upload state.
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE);

                    if (dictRow.HASSPECINSTR)
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR);
                    }

                    // With && binding tighter than ||, take-over is enabled for: an author on a
                    // pending transcription, any user on a transcription in progress, a
                    // transcriptionist on a pending transcription, or any user while the
                    // transcription service is in progress.
                    if ((RoleInfo.IsAuthor && dictObj.State == enDictationState.TranscriptionPending) ||
                        dictObj.State == enDictationState.TranscriptionInProgress ||
                        (RoleInfo.IsTranscriptionist && dictObj.State == enDictationState.TranscriptionPending ||
                        dictObj.State == enDictationState.TranscriptionServiceInProgress))
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION);
                    }

                    // Delete is enabled again for deletable rows with the transcription service in
                    // progress, even though the lock and pending block above skipped them.
                    if (isRowDeletable && (dictObj.State == enDictationState.TranscriptionServiceInProgress))
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_DELETE_DICT);
                    }

                    // refresh appearance of the selected row in case of single selection
                    m_myGrid.UpdateRowAppearance(m_myGrid.SelectedRow, dictRow, true);
                }
                else if (selRowCount > 1)
                {
                    // For a multi-selection, delete depends only on the user setting. No lock or
                    // state checks are made on the individual rows.
                    if (UserSettController.QuickAccess.WL_AllowToDeleteDictOrFolderManually)
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_DELETE_DICT);
                    }
                    if (isEditGeneralDictationCommandsAllowed)
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_CUT);
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_COPY);
                    }

                    // In a mail folder, only delete, cut and copy apply to a multi-selection. The
                    // later commands and the template check are skipped.
                    if (FolderTreeController.IsMailFolderSelected)
                    {
                        return;
                    }
                    else if (!isWebDriveFolder)
                    {
                        DeliveryController.enableManualEMailIfPossible();
                        DeliveryController.enableManualFTPIfPossible();
                    }
                    else
                    {
                        WebDriveSettingsController webDriveSettings = Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<WebDriveSettingsController>();
                        if(webDriveSettings.IsTranscriptionServiceEnabled)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE);
                        }
                        if(webDriveSettings.IsVoiceRecognitionEnabled)
                        {
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION);
                        }
                    }
                    
                    if (isEditGeneralDictationCommandsAllowed)
                    {
                        if (CopyPasteController.I.HasValidClipboardData())
                            FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_PASTE);
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER);
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER);
                    }
                    // State change and conversion are offered for a multi-selection. Opening,
                    // continuing and transcribing work on one dictation only, so they are
                    // disabled.
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_CHANGE_STATE);
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_OPEN_DICTATION);
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_CONTINUE_DICTATION);
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_TRANSCRIBE_DICTATION);
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_CONVERT);

                }
                // Overrides any earlier enabling of conversion. The flags are set only for one
                // selected row, or for a multi-selection when refreshMultipleRows is true.
                if (isTemplateFile || isSRCorrectedFile)
                {
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_CONVERT);
                }
            }
            finally
            {
                MainToolbarController.enableToolbarRepaint(true);
            }
        }

        /// <summary>
        /// Repaints the selected rows from their current data without rereading the files. The base
        /// version handles the case where no rows are selected.
        /// </summary>
        internal override void redrawSelectedRows()
        {
            Trace.LogEnter("FileListController", "redrawSelectedRows");

            if ((m_myGrid != null) && (m_myGrid.SelectedRows.Count > 0))
            {
                for (int index = 0; index < m_myGrid.SelectedRows.Count; index++)
                {
                    m_myGrid.UpdateRowAppearance(m_myGrid.SelectedRows[index], null, false);
                }
            }
            else
            {
                base.redrawSelectedRows();
            }
        }

        /// <summary>
        /// Rereads every selected dictation from its file. Grid row i is paired with data row i,
        /// and refreshRow may delete rows whose files are gone.
        /// </summary>
        internal void RefreshSelectedRows()
        {
            Trace.LogEnter("FileListController", "RefreshSelectedRows");

            if ((m_myGrid != null) && (m_myGrid.SelectedRows.Count > 0))
            {
                for (int index = 0; index < m_myGrid.SelectedRows.Count; index++)
                {
                    var dataRow = m_myGrid.SelectedDataRows[index] as DSFILELIST.DICTATIONRow;

                    if(dataRow != null)
                    {
                        refreshRow(ref dataRow, m_myGrid.SelectedRows[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the processing file name under the same lock the setter uses.
        /// </summary>
        internal void ResetCurrentProcessingFileName()
        {
            Trace.LogEnter("FileListController", "ResetCurrentProcessingFileName");

            lock (m_currentProcessingFileNameLock)
            {
                m_currentProcessingFileName = "";
            }
        }

        #endregion

        #region selection & dictation worklist grid operations

        /// <summary>
        /// Retrieves the currently select dictation's filespec.
        /// If there are more than one dictations selected then first one is used.
        /// </summary>
        /// <returns>currently selected dictation's filespec</returns>
        internal string SelectedDictationFileSpec
        {
            // Reads the main grid's SelectedDictationRow, so an attached grid is required.
            get
            {
                DSFILELIST.DICTATIONRow dictRow = m_myGrid.SelectedDictationRow;
                if (dictRow == null)
                {
                    return "";
                }
                return dictRow.FILESPEC;
            }
        }

        /// <summary>
        /// Builds the FILESPEC list of the selected rows, skipping rows that are no longer
        /// selected, are deleted or fail to read. The result is in selection order and may be
        /// shorter than SelectedRows.
        /// </summary>
        internal override List<string> SelectedDictationFileSpecsAsColl
        {
            get
            {
                int iCount = m_myGrid.SelectedRows.Count;

                List<string> selectedItemList = new List<string>();
                DSFILELIST.DICTATIONRow dictRow = null;
                UltraGridRow griRow = null;

                for (int iCounter = 0; iCounter < iCount; iCounter++)
                {
                    try
                    {
                        griRow = null;
                        griRow = m_myGrid.SelectedRows[iCounter];
                        if ((griRow != null) && (griRow.Selected) && (!griRow.IsDeleted))
                        {
                            dictRow = m_myGrid.getDataRowOfGridRow(griRow) as DSFILELIST.DICTATIONRow;
                            if ((dictRow != null))
                            {
                                selectedItemList.Add(dictRow.FILESPEC);
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return selectedItemList;
            }
        }

        #endregion

        #region DS operations

        /// <summary>
        /// A new, empty DSFILELIST built from all known dictation property definitions. Folder
        /// loads and the filtering base start from it.
        /// </summary>
        internal DSFILELIST getEmptyDS()
        {
            Trace.LogEnter("FileListController", "getEmptyDS");
            return new DSFILELIST(DictContWrapper.AllDictPropInfos);
        }

        /// <summary>
        /// Convenience overload: one folder level, with the cache, and the file info output is
        /// discarded.
        /// </summary>
        internal DSFILELIST getFolderDS(string sFolderPath)
        {
            Trace.LogEnter("FileListController", "getFolderDS", "{0}", sFolderPath);

            SimpleFileInfo[] fileInfos = null;
            return getFolderDS(sFolderPath, false, true, ref fileInfos);
        }

        /// <summary>
        /// Loads a folder's dictation properties and turns them into rows. Web drive folders go
        /// through the cache-mapping filter. When loading fails, an empty dataset is returned and
        /// fileInfos keeps its old value.
        /// </summary>
        internal DSFILELIST getFolderDS(string sFolderPath, bool bRecursive, bool bUseCache, ref SimpleFileInfo[] fileInfos)
        {
            Trace.LogEnter("FileListController", "getFolderDS", "{0}, {1}, {2}", sFolderPath, bRecursive, bUseCache);

            DSFILELIST newFileDS = getEmptyDS();

            Trace.Log("getFolderEntries START");
            GetDictationPropertiesOfAllFilesResult dictPropsOfAllFilesResult = getFolderEntries(sFolderPath, bRecursive, bUseCache);
            Trace.Log("getFolderEntries END");
            Trace.Log("sFolderPath: " + sFolderPath);

            if (dictPropsOfAllFilesResult != null)
            {
                IDictationProperty[] dictInfo = dictPropsOfAllFilesResult.DictationProperties;
                fileInfos = dictPropsOfAllFilesResult.FileInfos;
                // The path decides which filler runs. The web drive one also needs the folder's id
                // taken from that path.
                WebDriveUtility webDriveUtility = new WebDriveUtility();
                if (webDriveUtility.IsWebDrivePath(sFolderPath))
                {
                    fillFileListDSForWebDriveFolder(dictInfo, ref newFileDS, webDriveUtility.GetWebfolderId(sFolderPath));
                }
                else
                {
                    fillFileListDS(dictInfo, ref newFileDS);
                }
                // Accepting changes marks every loaded row Unchanged, so later edits can be told
                // apart from the initial load.
                newFileDS.AcceptChanges();
            }
            return newFileDS;
        }

        /// <summary>
        /// Virtual so a subclass can supply folder entries another way. Errors are logged and shown
        /// to the user, and null is returned, which getFolderDS treats as an empty folder.
        /// </summary>
        protected virtual GetDictationPropertiesOfAllFilesResult getFolderEntries(string sFolderPath, bool bRecursive, bool bUseCache)
        {
            Trace.LogEnter("FileListController", "getFolderEntries", "{0}, {1}, {2}", sFolderPath, bRecursive, bUseCache);

            try
            {
                return DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(sFolderPath, bUseCache, bRecursive, false);
            }
            catch (Exception e)
            {
                Trace.LogError(e);
                ErrorHelper.ShowErrorMessage(e);
            }

            return null;
        }

        internal bool isDictationAvailable(DSFILELIST.DICTATIONRow row)
        {
            Trace.LogEnter("FileListController", "isDictationAvailable");

            return isDictationAvailable(row.FILESPEC);
        }

        /// <summary>
        /// Asks the dictation file manager whether the file can be accessed. refreshRow deletes
        /// rows for which this is false.
        /// </summary>
        internal bool isDictationAvailable(string sFileSpec)
        {
            Trace.LogEnter("FileListController", "isDictationAvailable", "{0}", sFileSpec);

            return DictContWrapper.DictFileMan.CanAccess(sFileSpec);
        }

        /// <summary>
        /// Overload bound to the main grid. Without a grid row, the row is looked up only if a
        /// repaint is needed.
        /// </summary>
        internal IDictationProperty refreshRow(ref DSFILELIST.DICTATIONRow origRow, UltraGridRow gridRowOfDataRow = null)
        {
            Trace.LogEnter("FileListController", "refreshRow");

            return refreshRow(m_myGrid, ref origRow, gridRowOfDataRow);
        }

        /// <summary>
        /// Rereads a dictation's properties from its file and writes them into the data row. When
        /// the file can't be accessed or yields no property object, the row is deleted, origRow
        /// becomes null and null is returned, so callers must check origRow afterwards. Only a
        /// changed row is repainted.
        /// </summary>
        internal IDictationProperty refreshRow(FileListGrid grid, ref DSFILELIST.DICTATIONRow origRow, UltraGridRow gridRowOfDataRow)
        {
            Trace.LogEnter("FileListController", "refreshRow");

            IDictationProperty dictInfo = null;
            try
            {
                if (!this.isDictationAvailable(origRow))
                {
                    origRow.Delete();
                    origRow = null;
                    return null;
                }

                dictInfo = DictContWrapper.getDictationPropertyObject(origRow.FILESPEC);
                if (dictInfo == null)
                {
                    origRow.Delete();
                    origRow = null;
                    return null;
                }
                
                bool isRowChanged = refreshRowFields(dictInfo, ref origRow);
                // Accepting at once keeps the row Unchanged, so refreshes don't show up as pending
                // edits.
                origRow.AcceptChanges();
                if (isRowChanged)
                {
                    if (gridRowOfDataRow == null)
                        gridRowOfDataRow = grid.getGridRowOfDataRow(origRow);
                    grid.UpdateRowAppearance(gridRowOfDataRow, origRow, false);
                }
            }
            catch (RowNotInTableException rte)
            {
                Trace.LogError(rte);
            }

            return dictInfo;
        }

        /// <summary>
        /// Writes each key and value pair as a custom property of the dictation, then saves once.
        /// It throws when the dictation can't be loaded or is locked, and then nothing is written.
        /// </summary>
        internal void setDictationProperties(string sDictFileName, Hashtable hshChangedProps)
        {
            Trace.LogEnter("FileListController", "setDictationProperties", "{0}", sDictFileName);

            IDictationProperty dictObj = null;

            DictContWrapper.DictPropController.GetDictationProperty(sDictFileName, ref dictObj);
            if (dictObj == null)
            {
                throw new Exception("Can't get dictation object!");
            }
            if (dictObj.Locked)
            {
                throw new Exception("Dictation is locked!");
            }

            foreach (DictionaryEntry entry in hshChangedProps)
            {
                // Keys that are not strings are passed on as null.
                dictObj.SetCustomProperty(entry.Key as string, entry.Value);
            }

            dictObj.SaveDictationProperties();
        }

        /// <summary>
        /// Makes a new, unattached row for one dictation, or returns null. Entries without a
        /// dictation file name are named by their XML file. Outside a web drive folder, such an
        /// entry is dropped when it ends in the notification extension and its directory lacks
        /// either notification tag. The caller must add the returned row to the table.
        /// </summary>
        internal DSFILELIST.DICTATIONRow createDictationRow(IDictationProperty dictInfo, ref DSFILELIST dsNewFileDS)
        {
            Trace.LogEnter("FileListController", "createDictationRow");

            if (dictInfo == null)
            {
                return null;
            }

            bool isNotificationRowWithLinksNull = false;
            if ((dictInfo.DictationFileName == null) || (dictInfo.DictationFileName.Trim() == ""))
            {
                isNotificationRowWithLinksNull = true;
            }
            string parsedFileName = (isNotificationRowWithLinksNull) ? dictInfo.XMLFileName : dictInfo.DictationFileName;
            string sDirName = DirectoryHelper.getDirectory(parsedFileName);
            string sFileName = DirectoryHelper.getFileName(parsedFileName);

            bool isInWebDriveFolder = new WebDriveHelper().IsDictationOnWebDrive(dictInfo);

            // Only XML-only entries ending in the notification extension are tested here. Entries
            // that have a dictation file name always pass this check.
            if (isNotificationRowWithLinksNull
                && sFileName.EndsWith(NOTIFICATION_EXTENSION_LOWERCASE)
                && ((sDirName.IndexOf(NOTIFICATION_OPENING_TAG_LOWERCASE) == -1) || (sDirName.IndexOf(NOTIFICATION_CLOSING_TAG_LOWERCASE) == -1)))
            {
                if (isInWebDriveFolder == false)
                {
                    return null;
                }
            }

            string nameWOExtension = sFileName;
            // For a web drive XML-only entry, the row name is the XML file name without extension.
            // Example: "C:\Cache\abc.xml" is cut at the last dot to "C:\Cache\abc", and
            // GetFileName then gives "abc".
            if (string.IsNullOrEmpty(dictInfo.DictationFileName) && isInWebDriveFolder)
            {
                nameWOExtension = Path.GetFileName(dictInfo.XMLFileName.Substring(0, dictInfo.XMLFileName.LastIndexOf("."))); //remove xml extension
            }

            DSFILELIST.DICTATIONRow newFileRow = dsNewFileDS.DICTATION.NewDICTATIONRow(sDirName, nameWOExtension);
            refreshRowFields(dictInfo, ref newFileRow);

            // Web drive rows carry their current upload queue state, which the menu logic in
            // updateRowRelatedFunctionality reads.
            if (isInWebDriveFolder)
            {
                newFileRow.UPLOAD_STATE = WebDriveQueueUploader.I.GetUploadState(dictInfo.XMLFileName);
            }

            return newFileRow;
        }

        #endregion

        #region grid's event handlers

        /// <summary>
        /// The menus are recomputed only when the updated row is the one and only selected row.
        /// Updates to other rows don't affect them.
        /// </summary>
        void onGridDictationRowUpdated(UltraGridRow gridRow)
        {
            Trace.LogEnter("FileListController", "onGridDictationRowUpdated");

            if (gridRow.Selected && m_myGrid.Selected.Rows.Count == 1)
            {
                updateRowRelatedFunctionality();
            }
        }

        /// <summary>
        /// Fired when the grid completes initialization of its
        /// layout and is about to be rendered.
        /// Handler is to be initialized by DataGridController objects
        /// to be controllers of a particular DS-s grid.
        /// </summary>
        /// <param name="sender">object caused the event (so it is a DataGrid object)</param>
        /// <param name="e">details of the event (not used)</param>
        protected void onGridAfterInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            Trace.LogEnter("FileListController", "onGridAfterInitializeLayout");

            // Falls back to the main grid when the sender is not a FileListGrid.
            FileListGrid grid = sender as FileListGrid;
            if (grid == null)
            {
                grid = m_myGrid;
            }

            // Value lists are rebuilt first, so that columns can be bound to them by key in the
            // loop below.
            fillValueLists(grid, DictContWrapper.AllDictPropInfos);

            UltraGridColumn column;
            string sKey = "";
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                column = grid.Columns[i];
                // Every cell is made non-editable. Property changes go through
                // setDictationProperties instead.
                column.CellActivation = Activation.Disabled;
                sKey = column.Key;
                if (AlwaysHiddenColumnIDs.Contains(sKey))
                {
                    column.Hidden = true;
                }
                if (grid.ValueLists.Exists(sKey))
                {
                    column.ValueList = grid.ValueLists[sKey];
                }
                if (GridColumnKeyIconEnumAssignments.ContainsKey(sKey))
                {
                    applyColumnIcons(column);
                }

                applySpecialColumnSettings(column);
            }

            // The loop locks the width of icon columns. This column is released again so that it
            // can be resized.
            if (grid.GridColQueuedForSrBy != null)
            {
                grid.GridColQueuedForSrBy.LockedWidth = false;
            }
        }

        /// <summary>
        /// Picks display formats. A DateTime column whose key matches a DATETIME property
        /// definition (case-insensitive) shows only the short date. Any other DateTime column shows
        /// the short date with the long time. TimeSpan columns show the long time.
        /// </summary>
        protected virtual void applySpecialColumnSettings(UltraGridColumn griCol)
        {
            // error handling added for exception: DateTime member of null object!
            try
            {
                if (griCol.DataType == typeof(DateTime))
                {
                    if (DictContWrapper.AllDictPropInfos.Where(dictPropInfo => String.Compare(dictPropInfo.PropertyIdentifier, griCol.Key, true) == 0 && dictPropInfo.Type == enBasicTypes.DATETIME).FirstOrDefault() == null)
                    {
                        griCol.Format = DateHelper.SystemShortDateLongTimeFormat;
                    }
                    else
                    {
                        griCol.Format = DateHelper.SystemShortDateFormat;
                    }
                }
                else if (griCol.DataType == typeof(TimeSpan))
                {
                    griCol.Format = DateHelper.SystemLongTimeFormat;
                }
            }
            catch (Exception exDate)
            {
                Trace.LogError("FileListController.applySpecialColumnSettings: " + exDate.ToString());
            }
        }

        /// <summary>
        /// Replaces the header text with the column's icon, centred, and makes the text
        /// transparent. Width is set from the icon: a 16-pixel image gives (int)(16 × 2.3) + 10 =
        /// 36 + 10 = 46.
        /// </summary>
        protected virtual void applyColumnIcons(UltraGridColumn griCol)
        {
            try
            {
                AppearanceBase headerAppearance = griCol.Header.Appearance;
                headerAppearance.Image = GridColumnKeyIconEnumAssignments[griCol.Key];
                headerAppearance.ImageHAlign = HAlign.Center;
                headerAppearance.ForeColor = Color.Transparent;

                griCol.Width = (int)(((Image)headerAppearance.Image).Width * 2.3F) + 10;
                griCol.MinWidth = (int)(((Image)headerAppearance.Image).Width * 2.3F) + 10;
            }
            catch (Exception exIcon)
            {
                Trace.LogError("FileListController.applyColumnIcons: " + exIcon.ToString());
            }

            // The width is locked even when setting the icon failed.
            griCol.LockedWidth = true;
        }

        #region grid's settings for each column

        /// <summary>
        /// Maps column keys to header icons. onGridAfterInitializeLayout calls applyColumnIcons for
        /// each key found here.
        /// </summary>
        protected virtual void initColumnIconAssignments()
        {
            Trace.LogEnter("FileListController", "initColumnIconAssignments");

            GridColumnKeyIconEnumAssignments.Add("Priority", WLResources.ColumnPriority);
            GridColumnKeyIconEnumAssignments.Add("WL_HASSPECINSTR", WLResources.ColumnSpecialInstructions);
            GridColumnKeyIconEnumAssignments.Add("Encrypted", WLResources.ColumnDictationEncrypted);
            GridColumnKeyIconEnumAssignments.Add("WL_LOCKED", WLResources.ColumnDictationLocked);
            GridColumnKeyIconEnumAssignments.Add("WL_HASDELIVERYINFO", WLResources.ColumnDelivery);
            GridColumnKeyIconEnumAssignments.Add("WL_MAIN_DOCUMENT_EXTENSION", WLResources.ColumnMainDocument);
            GridColumnKeyIconEnumAssignments.Add("WL_RESTRICTION", WLResources.ColumnRestriction);
            GridColumnKeyIconEnumAssignments.Add("IsQueuedForRecognition", WLResources.ColumnQueuedForSR);
            GridColumnKeyIconEnumAssignments.Add("QueuedForRecognitionBy", WLResources.ColumnQueuedForSRBy);
            GridColumnKeyIconEnumAssignments.Add("IsSrDictation", WLResources.ColumnSRDictation);
        }

        /// <summary>
        /// Columns left out of the row tooltip, in addition to the always hidden ones.
        /// </summary>
        protected virtual void initHiddenTooltipColumns()
        {
            Trace.LogEnter("FileListController", "initHiddenTooltipColumns");

            HiddenTooltipColumnIDs.Add("Delivery");
            HiddenTooltipColumnIDs.Add("WL_HASDELIVERYINFO");
        }

        /// <summary>
        /// Keys run from 0 to 17 in the listed order, because the counter starts at -1 and is
        /// pre-incremented.
        /// </summary>
        protected virtual void initDefaultVisibleColumnIDs()
        {
            Trace.LogEnter("FileListController", "initDefaultVisibleColumnIDs");

            int iCounter = -1;
            DefaultVisibleColumnIDs.Add(++iCounter, "Priority");
            DefaultVisibleColumnIDs.Add(++iCounter, "IsSrDictation");
            DefaultVisibleColumnIDs.Add(++iCounter, "WL_MAIN_DOCUMENT_EXTENSION");
            DefaultVisibleColumnIDs.Add(++iCounter, "WL_LOCKED");
            DefaultVisibleColumnIDs.Add(++iCounter, "WL_FILENAME");
            DefaultVisibleColumnIDs.Add(++iCounter, "DictationLength");
            DefaultVisibleColumnIDs.Add(++iCounter, "Title");
            DefaultVisibleColumnIDs.Add(++iCounter, "Author");
            DefaultVisibleColumnIDs.Add(++iCounter, "Worktype");
            DefaultVisibleColumnIDs.Add(++iCounter, "CreationDateTime");
            DefaultVisibleColumnIDs.Add(++iCounter, "Status");
            DefaultVisibleColumnIDs.Add(++iCounter, "Custom1");
            DefaultVisibleColumnIDs.Add(++iCounter, "Custom2");
            DefaultVisibleColumnIDs.Add(++iCounter, "Custom3");
            DefaultVisibleColumnIDs.Add(++iCounter, "Custom4");
            DefaultVisibleColumnIDs.Add(++iCounter, "Custom5");
            DefaultVisibleColumnIDs.Add(++iCounter, "Department");
            DefaultVisibleColumnIDs.Add(++iCounter, "Comments");
        }

        #endregion

        #region grid's DS filling

        /// <summary>
        /// Adds one row per property record that createDictationRow accepts, then accepts all
        /// changes. A null or empty array leaves the dataset untouched.
        /// </summary>
        private void fillFileListDS(IDictationProperty[] arrDictInfo, ref DSFILELIST dsNewFileDS)
        {
            Trace.LogEnter("FileListController", "fillFileListDS");

            if (arrDictInfo == null || arrDictInfo.Length == 0)
            {
                return;
            }

            foreach (IDictationProperty dictProps in arrDictInfo)
            {
                DSFILELIST.DICTATIONRow newRow = createDictationRow(dictProps, ref dsNewFileDS);
                if (newRow != null)
                {                    
                    dsNewFileDS.DICTATION.AddDICTATIONRow(newRow);
                }
            }

            dsNewFileDS.AcceptChanges();
        }


        /// <summary>
        /// Like fillFileListDS, but a dictation is listed only if the local cache mapping for this
        /// subscription and folder holds its XML file. BeginLoadData and EndLoadData bracket the
        /// bulk add.
        /// </summary>
        private void fillFileListDSForWebDriveFolder(IDictationProperty[] arrDictInfo, ref DSFILELIST dsNewFileDS, Guid webDriveFolderId)
        {
            Trace.LogEnter("FileListController", "fillFileListDSForWebDriveFolder");

            if (arrDictInfo == null || arrDictInfo.Length == 0)
            {
                return;
            }

            // The mapping is filled once for the folder and then queried for each dictation.
            int subscriptionId = new WebDriveViewBase().SubscriptionId;
            LocalCacheMapping cacheMapping = new LocalCacheMapping();
            cacheMapping.FillMapping(subscriptionId, webDriveFolderId);

            dsNewFileDS.DICTATION.BeginLoadData();

            Trace.Log("foreach arrDictInfo START");
            foreach (IDictationProperty dictProps in arrDictInfo)
            {
                // dictations without a local cache mapping are not listed
                if (cacheMapping.GetItem(subscriptionId, webDriveFolderId, dictProps.XMLFileName) != null)
                {
                    DSFILELIST.DICTATIONRow newRow = createDictationRow(dictProps, ref dsNewFileDS);

                    if (newRow != null)
                    {
                        dsNewFileDS.DICTATION.AddDICTATIONRow(newRow);
                    }
                }
            }
            Trace.Log("foreach arrDictInfo END");

            dsNewFileDS.DICTATION.EndLoadData();
            dsNewFileDS.AcceptChanges();
        }
        
        /// <summary>
        /// Copies the dictation's length, special-instruction flag, every known property, lock
        /// state and main-document extension into the row, inside BeginEdit and EndEdit. It returns
        /// true if any property value differed from the row's current value.
        /// </summary>
        private bool refreshRowFields(IDictationProperty dictInfo, ref DSFILELIST.DICTATIONRow row)
        {
            Trace.LogEnter("FileListController", "refreshRowFields");

            bool isModified = false;

            try
            {
                row.BeginEdit();

                row.DICTLENGTHSECONDS = (int)DateHelper.intMillisecToDoubleSecondRounded(dictInfo.DictationLength);

                bool specInstrExists = false;

                try
                {
                    // A failure to check for special instructions counts as having none.
                    specInstrExists = DictContWrapper.isSpecialInstructionExistsForDictation(dictInfo);
                }
                catch
                {
                }

                row.HASSPECINSTR = specInstrExists;

                string sProp;

                for (int i = 0; i < DictContWrapper.AllDictPropIDs.Length; i++)
                {
                    sProp = DictContWrapper.AllDictPropIDs[i];

                    object oFieldValue = null;
                    try
                    {
                        oFieldValue = getPropValue(dictInfo, sProp);
                    }
                    catch (Exception exPropVal)
                    {
                        Trace.LogWarning("FileListController.refreshRowFields: error getting value of:" + sProp);
                        Trace.LogWarning(exPropVal.Message);
                    }

                    // Missing values are stored as DBNull, so they compare equal to an empty cell
                    // on the next refresh.
                    if (oFieldValue == null)
                    {
                        oFieldValue = DBNull.Value;
                    }

                    // isModified is set before the assignment, so a value the column rejects still
                    // counts as a change.
                    if (!row[sProp].Equals(oFieldValue))
                    {
                        isModified = true;
                        try
                        {
                            row[sProp] = oFieldValue;
                        }
                        catch
                        {
                        }
                    }
                }

                row.LOCKED_BY_STATE = dictInfo.Locked;

                try
                {
                    string sMainDocumentFileName = row["MainDocumentFileName"] as string;
                    // Example: a main document named "Report.DOCX" gives ".docx". No name, or a
                    // failure, gives "".
                    row.MAIN_DOCUMENT_EXTENSION = (sMainDocumentFileName == null || sMainDocumentFileName == string.Empty) ? "" : Path.GetExtension(sMainDocumentFileName).ToLower();
                }
                catch
                {
                    row.MAIN_DOCUMENT_EXTENSION = "";
                }

                FillSpeechLiveSRLanguageDisplayedName(row);
            }
            finally
            {
                // EndEdit runs even when a step above threw, and its own errors are ignored.
                try
                {
                    row.EndEdit();
                }
                catch
                {
                }
            }

            return isModified;
        }

        /// <summary>
        /// Replaces the SpeechLive language code stored in the row with its display text, or with
        /// "" when there is no code. Errors are logged.
        /// </summary>
        private void FillSpeechLiveSRLanguageDisplayedName(DSFILELIST.DICTATIONRow row)
        {
            Trace.LogEnter("FileListController", "FillSpeechLiveSRLanguageDisplayedName");
            try
            {
                SELiveVoiceRecognitionLanguageHelper helper = new SELiveVoiceRecognitionLanguageHelper();
                if (row["SELiveSpeechRecLanguageCode6Char"] != DBNull.Value)
                {
                    row["SELiveSpeechRecLanguageCode6Char"] = helper.GetLanguageDisplayedValue((string)row["SELiveSpeechRecLanguageCode6Char"]);
                }
                else
                {
                    row["SELiveSpeechRecLanguageCode6Char"] = "";
                }
            }
            catch (Exception exSpeechRecognitionLanguageHelper)
            {
                Trace.LogError(exSpeechRecognitionLanguageHelper);
            }
        }

        /// <summary>
        /// Reads one custom property and converts it for the grid. Multi-enum strings become their
        /// integer value, both length properties become TimeSpans, a missing Status becomes -1, and
        /// empty dates become DBNull.
        /// </summary>
        private object getPropValue(IDictationProperty dictInfo, string sPropertyID)
        {
            object oPropValue = null;

            dictInfo.GetCustomProperty(sPropertyID, ref oPropValue);

            if (DictContWrapper.isMultiEnum(sPropertyID))
            {
                oPropValue = DictContWrapper.getMultiEnumIntValue((string)oPropValue);
            }
            else
            {
                switch (sPropertyID)
                {
                    case "SpecialInstructionsLength":
                    case "DictationLength":
                        oPropValue = DateHelper.intMillisecToTimeSpanSecondRounded(oPropValue);
                        break;
                    case "Status":
                        if (oPropValue == null)
                        {
                            oPropValue = -1;
                        }
                        break;
                }
                if (oPropValue is DateTime)
                {
                    try
                    {
                        if (DateHelper.isEmptyDate((DateTime)oPropValue))
                        {
                            oPropValue = DBNull.Value;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return oPropValue;
        }

        #endregion

        #region grid selection reload

        /// <summary>
        /// Selects again, in one assignment, every row whose FILESPEC is in the given list. The
        /// match is exact and case-sensitive, not trimmed like FindDSRow. Selection events are
        /// muted during the assignment, and the handler is then run once, so menus update exactly
        /// once.
        /// </summary>
        internal override void reselectSelectedDictations(List<string> collPreviouslySelectedFileSpecs)
        {
            Trace.LogEnter("FileListController", "reselectSelectedDictations");
            if (collPreviouslySelectedFileSpecs == null || collPreviouslySelectedFileSpecs.Count == 0)
            {
                return;
            }

            disableGridAfterSelectChangeEventhandler();

            try
            {
                List<UltraGridRow> grirowsToSelect = new List<UltraGridRow>();

                UltraGridRow griRow = null;
                for (int iCounter = 0; iCounter < m_myGrid.Rows.Count; iCounter++)
                {
                    griRow = m_myGrid.Rows[iCounter];
                    DSFILELIST.DICTATIONRow dictRow = null;
                    if ((griRow != null))
                    {
                        dictRow = m_myGrid.getDataRowOfGridRow(griRow) as DSFILELIST.DICTATIONRow;
                        if ((dictRow != null) &&
                            (dictRow.RowState != DataRowState.Deleted))
                        {
                            if (collPreviouslySelectedFileSpecs.Contains(dictRow.FILESPEC))
                            {
                                grirowsToSelect.Add(griRow);
                            }
                        }
                    }
                }

                // Assigning the whole array replaces the selection. Rows from the list that are
                // missing now are simply not selected.
                m_myGrid.SelectedRows.All = grirowsToSelect.ToArray();
            }
            finally
            {
                enableGridAfterSelectChangeEventhandler();
                onGridAfterSelectChange();
            }
        }

        /// <summary>
        /// Takes a snapshot of the selected FILESPECs, which reselectSelectedDictations can later
        /// use to restore the selection.
        /// </summary>
        protected void storeSelectedDictationsInfo()
        {
            Trace.LogEnter("FileListController", "storeSelectedDictationsInfo");
            clearSelectedDictationsInfo();
            m_collSelectedDictationNames = SelectedDictationFileSpecsAsColl;
        }

        protected override void clearSelectedDictationsInfo()
        {
            Trace.LogEnter("FileListController", "clearSelectedDictationsInfo");
            m_collSelectedDictationNames = new List<string>();
        }

        #endregion

        private void onGridAfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            Trace.LogEnter("FileListController", "onGridAfterSelectChange");

            onGridAfterSelectChange();
        }

        /// <summary>
        /// On each selection change it records the selection, stops playback unless the player
        /// window is visible, and recomputes the menus.
        /// </summary>
        private void onGridAfterSelectChange()
        {
            Trace.LogEnter("FileListController", "onGridAfterSelectChange");

            storeSelectedDictationsInfo();

            if (!PlayRecController.I.IsPlayerVisible)
            {
                PlayRecController.I.stop();
                PlayStopToggleHelper.stop();
            }

            updateRowRelatedFunctionality();
        }

        /// <summary>
        /// The Delete key without modifiers runs the delete command, but only while it is enabled
        /// for the current selection.
        /// </summary>
        private void onGridKeyUp(object sender, KeyEventArgs e)
        {
            Trace.LogEnter("FileListController", "onGridKeyUp");

            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None && FunctionalityController.isFunctionalityEnabled(FunctionalityID.MNU_EDIT_DELETE_DICT))
            {
                e.Handled = true;
                FunctionalityController.executeFunctionality(FunctionalityID.MNU_EDIT_DELETE_DICT);
            }
        }

        /// <summary>
        /// Hides and clears the row tooltip whenever the mouse leaves any grid element.
        /// </summary>
        private void onGridMouseLeaveElement(object sender, UIElementEventArgs e)
        {
            m_ttRowToolTip.Active = false;
            m_ttRowToolTip.RemoveAll();
            m_ttRowToolTip.SetToolTip(m_griMain, "");
        }

        /// <summary>
        /// Builds a tooltip listing "Caption : value" lines for each visible, non-excluded column
        /// of the row under the mouse. It does so only when the tooltip setting is on and the
        /// entered element is still the one under the cursor.
        /// </summary>
        private void onGridMouseEnterElement(object sender, UIElementEventArgs e)
        {
            if (m_ttRowToolTip.Active)
            {
                m_ttRowToolTip.Active = false;
                m_ttRowToolTip.RemoveAll();
                m_ttRowToolTip.SetToolTip(m_griMain, "");
            }
            if (m_griMain == null || !UserSettController.QuickAccess.List_DictationInfoTooltipEnabled)
            {
                return;
            }

            RowUIElement rowElement = e.Element.GetAncestor(typeof(RowUIElement)) as RowUIElement;
            if (rowElement != null)
            {
                Point pt = Cursor.Position;
                pt = m_griMain.PointToClient(pt);
                if (e.Element == m_griMain.DisplayLayout.UIElement.ElementFromPoint(pt))
                {
                    UltraGridRow griRow = rowElement.Row;
                    StringBuilder sbRowTooltip = new StringBuilder("");
                    bool showInBaseForm = true;
                    foreach (UltraGridColumn currentColumn in griRow.Band.Columns)
                    {
                        if (!AlwaysHiddenColumnIDs.Contains(currentColumn.Key) &&
                            !HiddenTooltipColumnIDs.Contains(currentColumn.Key) &&
                            !currentColumn.Hidden)
                        {
                            if (sbRowTooltip.Length != 0)
                            {
                                sbRowTooltip.Append(Environment.NewLine);
                            }

                            sbRowTooltip.Append(currentColumn.Header.Caption);
                            sbRowTooltip.Append(" : ");

                            showInBaseForm = true;

                            // The locked column shows a localized yes or no instead of its cell
                            // value.
                            if (currentColumn.Key == "WL_LOCKED")
                            {
                                DSFILELIST.DICTATIONRow dictRow = null;
                                try
                                {
                                    dictRow = m_griMain.getDataRowOfGridRow(griRow) as DSFILELIST.DICTATIONRow;
                                    sbRowTooltip.Append(dictRow.LOCKED ? EnumHelper.getYesLocalized() : EnumHelper.getNoLocalized());
                                    showInBaseForm = false;
                                }
                                catch
                                {
                                }
                            }

                            if (currentColumn.Key == "WL_RESTRICTION")
                            {
                                try
                                {
                                    DSFILELIST.DICTATIONRow dictRow = m_griMain.getDataRowOfGridRow(griRow) as DSFILELIST.DICTATIONRow;
                                    int restAsInt = 0;
                                    // A restriction that doesn't parse becomes 0 before it is
                                    // turned into text.
                                    int.TryParse(dictRow.RESTRICTION, out restAsInt);
                                    enRestriction currentRestriction = (enRestriction)restAsInt;
                                    sbRowTooltip.Append(DictContWrapper.getRestrictionText(currentRestriction));
                                }
                                catch
                                {
                                }
                            }

                            if (showInBaseForm)
                            {
                                sbRowTooltip.Append(getToolTipValue(griRow.Cells[currentColumn]));
                            }
                        }
                    }

                    // displaying tooltip
                    m_ttRowToolTip.AutoPopDelay = UserSettController.QuickAccess.List_DictationInfoTooltipDisplaySeconds * 1000;
                    m_ttRowToolTip.SetToolTip(m_griMain, sbRowTooltip.ToString());
                    m_ttRowToolTip.Active = true;
                }
            }
        }

        /// <summary>
        /// Acts on the workflow decision for a double-clicked file. With no action, any warning is
        /// shown and nothing opens. Otherwise a warning lets the user cancel. The simple player is
        /// opened through its menu command, when that command can run now. The online recognizer
        /// and the correction window are opened directly with the workflow's read-only flag.
        /// </summary>
        private void onFileListDoubleClick(DSFILELIST.DICTATIONRow dictRow, IDictationProperty dictPropObj)
        {
            Trace.LogEnter("FileListController", "onFileListDoubleClick");

            WorkflowDetails workflowDetails = WorkflowHelper.GetWorkflowDetails(dictPropObj);

            if ((workflowDetails.Action == WorkflowAction.None) ||
                (workflowDetails.Action == WorkflowAction.None_DictationUsedBySomeoneElse))
            {
                if (workflowDetails.HasWarningMessage)
                {
                    FormManager.MsgBox(workflowDetails.WarningMessage, WLStrings.MESSAGE_TITLE_LOCKED_DICT, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }

            if (dictRow != null)
            {
                if (workflowDetails.HasWarningMessage &&
                    (DialogResult.Cancel == FormManager.MsgBox(workflowDetails.WarningMessage, CommonStrings.WARNING, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)))
                {
                    return;
                }

                FunctionalityID executedActionByDoubleClick = null;

                switch (workflowDetails.Action)
                {
                    case WorkflowAction.SimplePlayer:
                        executedActionByDoubleClick = FunctionalityID.MNU_FILE_OPEN_DICTATION;
                        break;
                    case WorkflowAction.OnlineRecognizer:
                        WorkflowManager.openOnlineRecognizer(dictRow.FILESPEC, workflowDetails.IsReadOnly);
                        break;
                    case WorkflowAction.CorrectionWindow:
                        WorkflowManager.openCorrectionWindow(dictRow.FILESPEC, workflowDetails.IsReadOnly);
                        break;
                }

                if ((executedActionByDoubleClick != null) &&
                    (FunctionalityController.isFunctionalityExecutableNow(executedActionByDoubleClick)))
                {
                    FunctionalityController.executeFunctionality(executedActionByDoubleClick);
                }
            }
        }

        /// <summary>
        /// In mail folders a double click shows the delivery information instead of opening the
        /// dictation.
        /// </summary>
        private void onMailListDoubleClick(DSFILELIST.DICTATIONRow dictRow)
        {
            Trace.LogEnter("FileListController", "onMailListDoubleClick");

            FunctionalityController.executeFunctionality(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO);
        }

        /// <summary>
        /// A left click on a delivery-info cell opens the delivery dialog at once. Clicks outside a
        /// row do nothing.
        /// </summary>
        private void onGridMouseDown(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FileListController", "onGridMouseDown");

            CellUIElement cellRef = Grid.getCellUIElementFromPoint(e);
            if (cellRef == null || cellRef.Row == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left && cellRef.Column.Key == "WL_HASDELIVERYINFO")
            {
                FunctionalityHandlers.showDeliveryInfoDialog();
            }
        }

        /// <summary>
        /// Refreshes the selected row before acting, so the workflow sees the file's current state.
        /// If the file has vanished, the row is gone and nothing happens.
        /// </summary>
        private void onGridValidDoubleClick(object sender, EventArgs e)
        {
            Trace.LogEnter("FileListController", "onGridValidDoubleClick");

            DSFILELIST.DICTATIONRow selRow = m_myGrid.SelectedDictationRow;
            if (selRow == null)
            {
                return;
            }
            IDictationProperty dictObj = refreshRow(ref selRow, m_myGrid.SelectedRow);
            if (selRow == null)
            {
                return;
            }

            if (!FolderTreeController.IsMailFolderSelected)
            {
                onFileListDoubleClick(selRow, dictObj);
            }
            else
            {
                onMailListDoubleClick(selRow);
            }
        }

        #endregion

        #region value list filling

        /// <summary>
        /// Rebuilds the grid's value lists, one for each MULTIENUM property, keyed by the property
        /// identifier. A failure on one property is logged and skipped.
        /// </summary>
        private void fillValueLists(FileListGrid grid, IDictationPropertyInformation[] dictPropInfos)
        {
            Trace.LogEnter("FileListController", "fillValueLists");

            grid.ValueLists.Clear();

            foreach (IDictationPropertyInformation dictPropInfo in dictPropInfos)
            {
                if (dictPropInfo.Type == enBasicTypes.MULTIENUM)
                {
                    try
                    {
                        grid.ValueLists.Add(createValueList(dictPropInfo));
                    }
                    catch (Exception exValList)
                    {
                        Trace.Log("Error in fillValueLists.add" + (dictPropInfo == null ? "" : dictPropInfo.PropertyIdentifier));
                        Trace.LogError(exValList);
                    }
                }
            }
        }

        /// <summary>
        /// Each item maps an enum value to its identifier, which the cell then shows. The list key
        /// equals the property identifier, so onGridAfterInitializeLayout can bind it to the column
        /// with that key.
        /// </summary>
        private ValueList createValueList(IDictationPropertyInformation dictPropInfo)
        {
            Trace.LogEnter("FileListController", "createValueList");

            ValueList valList = new ValueList();
            valList.Key = dictPropInfo.PropertyIdentifier;
            if (dictPropInfo.EnumValues != null)
            {
                foreach (IEnumDescription enumVal in dictPropInfo.EnumValues)
                {
                    valList.ValueListItems.Add(enumVal.Value, enumVal.Identifier);
                }
            }
            return valList;
        }

        #endregion
    }
}
