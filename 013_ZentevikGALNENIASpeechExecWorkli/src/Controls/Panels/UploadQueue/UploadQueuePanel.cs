/*
 * Shows the upload queue as two grids bound to the same dataset table: one filtered to the single
 * item the queue reports as first, the other to every remaining row, both sorted by priority
 * descending and then queued time ascending. Initialize must run before anything else, because it
 * stores the dataset, builds both layouts, adds the unbound progress, message and button columns,
 * binds the data, subscribes to the uploader's events and applies the current item count. Progress
 * callbacks and uploader events write only into the first grid's one row: a progress bar, a status
 * or error text, and a resolve button. Each of these entry points re-invokes itself on the UI
 * thread when called from another thread. After every change the first grid's height is recomputed
 * from its row height, and the queue grid fills the space left below it; with zero items both
 * grids are hidden and an explanation fills the panel.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using Infragistics.Win;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinEditors;

using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using Infragistics.Win.UltraWinGrid;
using System.Drawing.Drawing2D;
using SpeechExec.Core.UI.WinForms.Styling;

#endregion

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue
{
    public partial class UploadQueuePanel : UserControl, IProgressCallback
    {
        /// <summary>
        /// Keys of the three unbound columns added to the first grid's band in
        /// InitializeGridFirstElementLayout; the conflict, progress and reset methods look cells up
        /// by these keys, so they work only after Initialize has added them.
        /// </summary>
        private const string ColIdUploadPercentage = "ColIdUploadPercentage";
        private const string ColIdAdditionalInformation = "ColIdAdditionalInformation";
        private const string ColIdResolveButton = "ColIdResolveButton";

        /// <summary>
        /// Fixed width in pixels of the state cell in the first grid; the queue grid instead pins
        /// its state column to 85 percent of ColWidthResolveButton.
        /// </summary>
        private const int ColWidthState = 100;
        /// <summary>
        /// Shared width for the progress cell and the resolve button in the first grid, and the
        /// base for the queue grid's state column width.
        /// </summary>
        private const int ColWidthResolveButton = 120;
        private const int ColHeightResolveButton = 24;

        /// <summary>
        /// Pixels added below the first row when the first grid's height is set, e.g. a 40 pixel
        /// row gives a 44 pixel grid; the conflict and tooltip paths add 10 more on top.
        /// </summary>
        private const int SpaceAfterFirstUploadItem = 4;

        #region Constructor and Initialization

        /// <summary>
        /// Constructor of panel
        /// </summary>
        public UploadQueuePanel()
        {
            Trace.LogEnter("UploadQueuePanel", "UploadQueuePanel");

            InitializeComponent();

            initExplanationLabel();
        }

        /// <summary>
        /// Initialize explanation label
        /// </summary>
        private void initExplanationLabel()
        {
        }

        /// <summary>
        /// The layout steps read column and table names from the dataset passed here, so it must be
        /// set first. The same dataset instance feeds both binding sources, so both grids always
        /// show rows of one table.
        /// </summary>
        public void Initialize(DSUploadQueue queue)
        {
            Trace.LogEnter("UploadQueuePanel", "Initialize");
            this.UploadQueue = queue;

            InitializeProgressBar();
            InitializeGridFirstElementLayout();
            InitializeGridQueueLayout();

            //BindingSource needs to be set after grid gets initialized, otherwise the second search pattern is hardcoded
            bindingSourceFirst.DataSource = this.UploadQueue;
            // Puts higher priority first and, within one priority, the earliest queued item first;
            // initGridBand gives the band the same two sort keys so grid and binding source agree.
            bindingSourceFirst.Sort = string.Format("{0} DESC, {1} ASC", this.UploadQueue.UploadQueue.PriorityColumn.ColumnName, this.UploadQueue.UploadQueue.QueuedTimeColumn.ColumnName);

            // The queue grid uses the same data and sort as the first grid; the two differ only by
            // the filters set in UploadQueueItemCountChanged.
            bindingSourceUploadQueue.DataSource = this.UploadQueue;
            bindingSourceUploadQueue.Sort = string.Format("{0} DESC, {1} ASC", this.UploadQueue.UploadQueue.PriorityColumn.ColumnName, this.UploadQueue.UploadQueue.QueuedTimeColumn.ColumnName);

            // Each of these handlers checks InvokeRequired, so the uploader may raise them on a
            // thread other than the UI thread.
            WebDriveQueueUploader.I.UploadQueueRestarted += UploadQueueRestarted;
            WebDriveQueueUploader.I.UploadQueueItemCountChanged += UploadQueueItemCountChanged;
            WebDriveQueueUploader.I.ErrorOccuredDuringUpload += ErrorOccuredDuringUpload;

            //Update Queue information including adapting the visibilty
            UploadQueueItemCountChanged(queue.UploadQueue.CountSynchronized);
        }

        /// <summary>
        /// Initialize ProgressBar styling
        /// </summary>
        private void InitializeProgressBar()
        {
            // This progress bar is the one that progressBarContainer renders inside the percentage
            // cell of the first grid.
            progressBar.StyleLibraryName = StyleConstants.NEWSTYLESET;
            progressBar.StyleSetName = "ULTRAPROGRESS_SPEECHLIVEUPLOAD_PROGRESS_2019";
        }

        /// <summary>
        /// Initialize grid layout (columns and merged columns)
        /// </summary>
        private void InitializeGridFirstElementLayout()
        {
            Trace.LogEnter("UploadQueuePanel", "InitializeGridLayout");

            // The first grid shows one row as a block of stacked cells instead of side-by-side
            // columns, so it gets its own layout on top of the shared setup.
            initGrid(griFirstUploadItem);
            UltraGridLayout layout = griFirstUploadItem.DisplayLayout;
            UltraGridBand band = layout.Bands[this.UploadQueue.UploadQueue.TableName];
            initGridLayout(layout);
            initGridBand(band);
            // ColumnLayout makes the origin and span values below take effect. Resulting map: rows
            // 0-1 hold filename (x 0-1), progress (x 2-3) and state (x 4-5, down to row 3); rows
            // 2-3 hold the message (x 0-3); rows 4-5 hold the resolve button at x 3 only.
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;
            // Caps auto-sizing at three text lines, so a long error message grows the row at most
            // that far and the message cell's trimming cuts the rest with an ellipsis.
            band.Override.RowSizingAutoMaxLines = 3;

            //Filename
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].CellActivation = Activation.ActivateOnly;
            // Filename sits top-left in a 2 by 2 block; its large preferred width asks for most of
            // the row so the fixed-width cells beside it keep their size.
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].RowLayoutColumnInfo.OriginX = 0;
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].RowLayoutColumnInfo.OriginY = 0;
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].RowLayoutColumnInfo.PreferredCellSize = new Size(2000, 0);
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].RowLayoutColumnInfo.SpanX = 2;
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].RowLayoutColumnInfo.SpanY = 2;

            //State
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].CellActivation = Activation.ActivateOnly;
            // State starts at column 4 and spans four layout rows, so it runs down the right edge
            // beside both the filename/progress band and the message band.
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.OriginX = 4;
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.OriginY = 0;
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.MinimumCellSize = new Size(ColWidthState, 0);
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.PreferredCellSize = new Size(ColWidthState, 0);
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.SpanX = 2;
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].RowLayoutColumnInfo.SpanY = 4;

            // Additional Information is visible in "NEW"-Mode and in "Conflict"-Mode
            UltraGridColumn additionalInformation = band.Columns.Add(ColIdAdditionalInformation);
            // Unbound column that holds either a progress label or the error text; multi-line and
            // top-aligned so a wrapped message reads from the top of its cell.
            additionalInformation.CellActivation = Activation.ActivateOnly;
            additionalInformation.CellMultiLine = DefaultableBoolean.True;
            additionalInformation.CellAppearance.TextVAlign = VAlign.Top;
            additionalInformation.CellAppearance.TextTrimming = TextTrimming.EllipsisWordWithLineLimit;
            additionalInformation.RowLayoutColumnInfo.OriginX = 0;
            additionalInformation.RowLayoutColumnInfo.OriginY = 2;
            additionalInformation.RowLayoutColumnInfo.PreferredCellSize = new Size(2000, 0);
            additionalInformation.RowLayoutColumnInfo.SpanX = 4;
            additionalInformation.RowLayoutColumnInfo.SpanY = 2;

            //Percentage is visible in "NEW"-Mode and Hidden in "Conflict"-Mode
            UltraGridColumn percentage = band.Columns.Add(ColIdUploadPercentage);
            percentage.CellActivation = Activation.ActivateOnly;
            percentage.RowLayoutColumnInfo.OriginX = 2;
            percentage.RowLayoutColumnInfo.OriginY = 0;
            percentage.RowLayoutColumnInfo.MinimumCellSize = new Size(ColWidthResolveButton, 0);
            percentage.RowLayoutColumnInfo.PreferredCellSize = new Size(ColWidthResolveButton, 0);
            percentage.RowLayoutColumnInfo.SpanX = 2;
            percentage.RowLayoutColumnInfo.SpanY = 2;
            // The cell value is drawn by progressBarContainer, which renders progressBar, so the
            // integer written by StepTo shows as a bar rather than as a number.
            percentage.EditorComponent = progressBarContainer;

            //ResolveButton is hidden in "NEW"-Mode and Visible in "Conflict"-Mode
            UltraGridColumn resolveButton = band.Columns.Add(ColIdResolveButton);
            // Fixed 120 by 24 size; the cell becomes a clickable button only when SetConflictInfo
            // gives it Button style.
            resolveButton.CellActivation = Activation.ActivateOnly;
            resolveButton.RowLayoutColumnInfo.OriginX = 3;
            resolveButton.RowLayoutColumnInfo.OriginY = 4;
            resolveButton.RowLayoutColumnInfo.MinimumCellSize = new Size(ColWidthResolveButton, ColHeightResolveButton);
            resolveButton.RowLayoutColumnInfo.PreferredCellSize = new Size(ColWidthResolveButton, ColHeightResolveButton);
            resolveButton.RowLayoutColumnInfo.SpanX = 1;
            resolveButton.RowLayoutColumnInfo.SpanY = 2;

            // Each grid gets its own ValueList instance, built the same way, to turn the stored
            // state into text and color.
            ValueList stateValueList = createStateColumnValueList();
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].ValueList = stateValueList;
        }
        private void initGridBand(UltraGridBand band)
        {
            // Clearing first drops any sort the band already has; priority is then added
            // descending (true) and queued time ascending (false), matching the binding source
            // sort string.
            band.SortedColumns.Clear();
            band.SortedColumns.Add(band.Columns[this.UploadQueue.UploadQueue.PriorityColumn.ColumnName], true);
            band.SortedColumns.Add(band.Columns[this.UploadQueue.UploadQueue.QueuedTimeColumn.ColumnName], false);

            band.ColHeadersVisible = false;

            //hide all technical fields
            band.Columns[this.UploadQueue.UploadQueue.DictationIdColumn.ColumnName].Hidden = true;
            // Priority and queued time only steer sorting, and DictationId the filters; they stay
            // in the band but are never shown.
            band.Columns[this.UploadQueue.UploadQueue.PriorityColumn.ColumnName].Hidden = true;
            band.Columns[this.UploadQueue.UploadQueue.QueuedTimeColumn.ColumnName].Hidden = true;
            band.Columns[this.UploadQueue.UploadQueue.WebFolderIdColumn.ColumnName].Hidden = true;
            band.Columns[this.UploadQueue.UploadQueue.HierarchyColumn.ColumnName].Hidden = true;
        }
        private void initGrid(WorklistGrid grid)
        {
            grid.DrawFilter = new InfragisticsControlNoFocusRectDrawFilter();

            grid.UseAppStyling = true;
            grid.StyleLibraryName = StyleConstants.NEWSTYLESET;
            grid.StyleSetName = "FILELISTGRID";
        }
        /// <summary>
        /// Initialize grid layout (columns and merged columns)
        /// </summary>
        private void InitializeGridQueueLayout()
        {
            Trace.LogEnter("UploadQueuePanel", "InitializeGridQueueLayout");

            // The queue grid keeps the plain one-line-per-row layout; only cell activation and a
            // fixed state width are added.
            initGrid(griUploadQueue);
            UltraGridLayout layout = griUploadQueue.DisplayLayout;
            UltraGridBand band = layout.Bands[this.UploadQueue.UploadQueue.TableName];
            initGridLayout(layout);
            layout.ScrollBounds = ScrollBounds.ScrollToFill;
            initGridBand(band);
            band.Columns[this.UploadQueue.UploadQueue.FilenameColumn.ColumnName].CellActivation = Activation.ActivateOnly;
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].CellActivation = Activation.ActivateOnly;
            // MinWidth equal to MaxWidth pins the state column, so with ResizeAllColumns all width
            // changes go to the filename column, the only other visible one.
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].MinWidth = (int)(ColWidthResolveButton * 0.85);         //equivalent to 102
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].MaxWidth = (int)(ColWidthResolveButton * 0.85);         //equivalent to 102

            ValueList stateValueList = createStateColumnValueList();
            band.Columns[this.UploadQueue.UploadQueue.StateColumn.ColumnName].ValueList = stateValueList;
        }

        private void initGridLayout(UltraGridLayout layout)
        {
            // For the first grid this replaces the designer's EditAndSelectText; together with
            // SelectType.None below, a click neither edits a cell nor marks a row as selected.
            layout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;

            // The active row keeps its normal look, so neither grid highlights a current item.
            layout.Override.ActiveAppearancesEnabled = DefaultableBoolean.False;

            layout.Override.SelectTypeRow = SelectType.None;
            layout.Override.SelectTypeCell = SelectType.None;
            layout.Override.SelectTypeCol = SelectType.None;

            // AutoFree lets rows take their content height, which the height calculations after
            // PerformAutoSize depend on.
            layout.Override.RowSizing = RowSizing.AutoFree;
            layout.Override.AllowColSizing = AllowColSizing.None;
            layout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;

            layout.BorderStyle = UIElementBorderStyle.None;
            // Columns are stretched or shrunk to the grid width, so neither grid scrolls sideways.
            layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }

        /// <summary>
        /// Data values are the state enum cast to byte. NotUploadedAndExistsOnlyLocally and NotUploadedAndExistsOnServer share one
        /// "not uploaded" text and the default fore color, so both look the same on screen.
        /// </summary>
        private ValueList createStateColumnValueList()
        {
            //state to color equation is derived from designs
            ValueList result = new ValueList();
            result.ValueListItems.Add((byte)UploadState.NotUploadedAndExistsOnlyLocally, WLStrings.UploadItemState_NotUploaded).Appearance.ForeColor = StyleConstants2019.ForeColor;
            result.ValueListItems.Add((byte)UploadState.NotUploadedAndExistsOnServer, WLStrings.UploadItemState_NotUploaded).Appearance.ForeColor = StyleConstants2019.ForeColor;

            // In-progress rows use one fixed RGB color in italic; conflicting rows below use
            // another fixed color in bold.
            ValueListItem uploadInProgress = result.ValueListItems.Add((byte)UploadState.UploadInProgress, WLStrings.UploadItemState_UploadInProgress);
            uploadInProgress.Appearance.ForeColor = System.Drawing.Color.FromArgb(233, 131, 0);
            uploadInProgress.Appearance.FontData.Italic = DefaultableBoolean.True;

            ValueListItem uploadConflicting = result.ValueListItems.Add((byte)UploadState.Conflicted, WLStrings.UploadItemState_Conflicted);
            uploadConflicting.Appearance.ForeColor = System.Drawing.Color.FromArgb(205, 32, 44);
            uploadConflicting.Appearance.FontData.Bold = DefaultableBoolean.True;
            return result;
        }

        #endregion Constructor and Initialization

        /// <summary>
        /// Retrieves the UploadQueue DatasSet
        /// </summary>
        public DSUploadQueue UploadQueue { get; private set; }
        public Guid CurrentlyProcessingDictationId { get; set; }

        /// <summary>
        /// Set Conflict Information
        /// </summary>
        /// <param name="errorMessage"></param>
        public void SetConflictInfo(string errorMessage, string buttonText = null)
        {
            // Called from ErrorOccuredDuringUpload and possibly off the UI thread; in that case it
            // re-invokes itself synchronously with the same arguments and returns.
            Trace.LogEnter("UploadQueuePanel", "SetConflictInfo", "{0}", errorMessage);

            if (InvokeRequired)
            {
                Invoke(new Action<string, string>(SetConflictInfo), errorMessage, buttonText);
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                // Only row 0 is touched because the first grid's filter leaves just the first
                // queued item; Hidden is a column property, which here affects only that one row.
                UltraGridRow currentRow = griFirstUploadItem.Rows[0];

                UltraGridCell resolveButtonCell = currentRow.Cells[ColIdResolveButton];
                resolveButtonCell.Column.Hidden = false;
                // A null buttonText falls back to the standard resolve-conflict label.
                resolveButtonCell.Value = buttonText ?? WLStrings.UploadQueueResolveConflict;
                // Button style is what makes griFirstUploadItem_ClickCellButton reachable; before
                // the first conflict this cell is plain text in a hidden column.
                resolveButtonCell.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Button;
                resolveButtonCell.Appearance.BackColor = StyleConstants2019.ErrorForeColorOnLightBackground;
                resolveButtonCell.Appearance.ForeColor = Color.White;
                resolveButtonCell.Appearance.FontData.Bold = DefaultableBoolean.True;
                resolveButtonCell.Appearance.TextHAlign = HAlign.Center;
                resolveButtonCell.Appearance.TextVAlign = VAlign.Middle;
                resolveButtonCell.ButtonAppearance = resolveButtonCell.Appearance;
                resolveButtonCell.Appearance.Cursor = Cursors.Hand;

                UltraGridCell subjectCell = currentRow.Cells[ColIdAdditionalInformation];
                // The error replaces whatever progress label the cell held and keeps the error
                // color until ResetAdditionalInformationValue restores the default.
                subjectCell.Value = errorMessage;
                subjectCell.Appearance.ForeColor = StyleConstants2019.ErrorForeColorOnLightBackground;

                // The progress bar is hidden while the conflict is shown; the next StepTo makes it
                // visible again.
                currentRow.Cells[ColIdUploadPercentage].Column.Hidden = true;

                // A non-empty tooltip also makes UploadQueuePanel_SizeChanged add the same 10
                // extra pixels used below, so a resize keeps the conflict height.
                currentRow.ToolTipText = errorMessage;
                // The row grows to fit up to three message lines, and the grid height is derived
                // from it, e.g. a 50 pixel row gives 50 + 4 + 10 = 64.
                currentRow.PerformAutoSize();

                //Set Explicit Height here, because first time 'height' was not yet adjusted
                griFirstUploadItem.Refresh();
                griFirstUploadItem.Height = currentRow.Height + SpaceAfterFirstUploadItem + 10;
            }
        }

        /// <summary>
        /// Clear Conflict Information
        /// </summary>
        public void ClearConflictInfo()
        {
            Trace.LogEnter("UploadQueuePanel", "ClearConflictInfo");

            //InvokeRequired
            if (InvokeRequired)
            {
                Invoke(new Action(ClearConflictInfo));
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                // Undoes SetConflictInfo: both extra columns are hidden, and the empty tooltip
                // makes later resizes drop the extra 10 pixels.
                UltraGridRow currentRow = griFirstUploadItem.Rows[0];
                currentRow.Cells[ColIdUploadPercentage].Column.Hidden = true;
                currentRow.Cells[ColIdResolveButton].Column.Hidden = true;
                currentRow.ToolTipText = string.Empty;

                // Empties the message and resets its color, so any caller that wants a new label,
                // such as CancelCurrentUpload, must write it after this call.
                ResetAdditionalInformationValue();

                //Re-Fresh Grid that row-height is shrunken
                this.Refresh();
                // Height is taken without the extra 10, e.g. a 30 pixel row gives 34.
                griFirstUploadItem.Height = currentRow.Height + SpaceAfterFirstUploadItem;
            }
        }

        /// <summary>
        /// Clears the custom color of the label
        /// </summary>
        public void ResetAdditionalInformationValue()
        {
            Trace.LogEnter("UploadQueuePanel", "ResetAdditionalInformationValue");

            //InvokeRequired
            if (InvokeRequired)
            {
                Invoke(new Action(ResetAdditionalInformationValue));
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                // Restores the default text color before emptying the cell, so the next label
                // written into it no longer appears in the error color.
                griFirstUploadItem.Rows[0].Cells[ColIdAdditionalInformation].Appearance.ResetForeColor();
                griFirstUploadItem.Rows[0].Cells[ColIdAdditionalInformation].Value = string.Empty;
            }
        }

        #region IProgressCallback implementations and related members

        /// <summary>
        /// Cancels the currently running upload
        /// </summary>
        public void CancelCurrentUpload()
        {
            Trace.LogEnter("UploadQueuePanel", "CancelCurrentUpload");

            // The flag stays true until ResetIsAborting is called. ClearConflictInfo empties the
            // message cell, so the canceling label is written only after it, or it would be wiped.
            IsAborting = true;
            ClearConflictInfo();
            SetProgressLabel(UICommonStrings.TEXT_CANCELING);
        }

        public void ResetIsAborting()
        {
            Trace.LogEnter("UploadQueuePanel", "ResetIsAborting");

            // The only place that clears IsAborting after CancelCurrentUpload has set it.
            IsAborting = false;
        }

        /// <summary>
        /// Initiate a progress start.
        /// Note: This is used when an upload starts
        /// </summary>
        public void Begin()
        {
            Trace.LogEnter("UploadQueuePanel", "Begin");

            // Starting an upload only clears the message; the progress column stays hidden until
            // the first StepTo.
            ResetAdditionalInformationValue();
        }

        /// <summary>
        /// Initiate a progress start.
        /// Note: This is used when a download starts
        /// </summary>
        public void Begin(int minimum, int maximum)
        {
            Trace.LogEnter("UploadQueuePanel", "Begin", "{0}, {1}", minimum, maximum);

            ResetAdditionalInformationValue();
        }

        public void SetRange(int minimum, int maximum)
        {
            Trace.LogEnter("UploadQueuePanel", "SetRange", "{0}, {1}", minimum, maximum);
        }

        public void SetProgressLabel(string progressLabel)
        {
            Trace.LogEnter("UploadQueuePanel", "SetProgressLabel", "{0}", progressLabel);

            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetProgressLabel), progressLabel);
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                // The cell's fore color is left as it is, so text written after SetConflictInfo
                // keeps the error color until ResetAdditionalInformationValue runs.
                griFirstUploadItem.Rows[0].Cells[ColIdAdditionalInformation].Value = progressLabel;
            }
        }

        public void StepTo(int val)
        {
            Trace.LogEnter("UploadQueuePanel", "StepTo", "{0}", val);

            if (InvokeRequired)
            {
                Invoke(new Action<int>(StepTo), val);
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                // Every step makes the progress column visible; it stays so until a conflict, a
                // clear or a restart hides it again. The value goes to the bar unchanged.
                griFirstUploadItem.Rows[0].Cells[ColIdUploadPercentage].Column.Hidden = false;
                griFirstUploadItem.Rows[0].Cells[ColIdUploadPercentage].Value = val;
            }
        }

        public void StepToMax()
        {
            Trace.LogEnter("UploadQueuePanel", "StepToMax");
        }

        public void Increment(int val)
        {
            Trace.LogEnter("UploadQueuePanel", "Increment", "{0}", val);
        }

        public int ProgressValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Set flag to initiate an abort
        /// </summary>
        public bool IsAborting { get; private set; }

        public void End()
        {
            Trace.LogEnter("UploadQueuePanel", "End");

            // Clears the message cell so the label of the finished upload does not stay on the
            // next item.
            ResetAdditionalInformationValue();
        } 
        #endregion

        #region Events

        #region Size Changed

        private void UploadQueuePanel_SizeChanged(object sender, EventArgs e)
        {
            // The row may rewrap when the panel width changes, so the height is recomputed on each
            // resize: with a tooltip a 50 pixel row gives 50 + 4 + 10 = 64, without one 54.
            if (griFirstUploadItem.Rows.Count >= 1)
            {
                UltraGridRow currentRow = griFirstUploadItem.Rows[0];
                int tooltipseed = string.IsNullOrEmpty(currentRow.ToolTipText) ? 0 : 10;    //For whatever reason, when ToolTip is set, than height is one pixel bigger, so then add another few pixels
                griFirstUploadItem.Height = currentRow.Height + SpaceAfterFirstUploadItem + tooltipseed;
            }
        }

        #endregion

        #region First Grid

        private void griFirstUploadItem_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // ReInitialize is true when an existing row is refreshed; returning here keeps such a
            // refresh from hiding the button and message set by SetConflictInfo.
            if (e.ReInitialize)
            {
                return;
            }

            // A newly created first row starts with progress and button hidden, and the grid is
            // sized to that row.
            e.Row.Cells[ColIdUploadPercentage].Column.Hidden = true;
            e.Row.Cells[ColIdResolveButton].Column.Hidden = true;
            griFirstUploadItem.Height = e.Row.Height + SpaceAfterFirstUploadItem;
        }

        private void griFirstUploadItem_ClickCellButton(object sender, CellEventArgs e)
        {
            Trace.LogEnter("UploadQueuePanel", "griFirstUploadItem_ClickCellButton");

            // Only the resolve cell is ever given Button style, so any button click in this grid
            // means resolve.
            FunctionalityHandlers.GoOnline();
        }
        #endregion

        #region Events from WebDriveQueueUploader

        private void UploadQueueRestarted()
        {
            Trace.LogEnter("UploadQueuePanel", "UploadQueueRestarted");

            if (InvokeRequired)
            {
                Invoke(new Action(UploadQueueRestarted));
                return;
            }

            //there always should be one item in the queue, but it did happen once, so give it a safety
            if (griFirstUploadItem.Rows.Count > 0)
            {
                UltraGridRow currentRow = griFirstUploadItem.Rows[0];

                // After a restart the first row returns to its plain state: no progress bar, no
                // button, an empty message in the default color.
                currentRow.Cells[ColIdUploadPercentage].Column.Hidden = true;
                currentRow.Cells[ColIdResolveButton].Column.Hidden = true;

                ResetAdditionalInformationValue();

                griFirstUploadItem.Height = currentRow.Height + SpaceAfterFirstUploadItem;
            }
        }

        private void UploadQueueItemCountChanged(int count)
        {
            // Also called once directly from Initialize, so the panel's visibility matches the
            // item count from the start.
            Trace.LogEnter("UploadQueuePanel", "UploadQueueItemCountChanged", "{0}", count);

            if (InvokeRequired)
            {
                Invoke(new Action<int>(UploadQueueItemCountChanged), count);
                return;
            }

            lblExplanationText.BeginUpdate(); //gui gets confused by the minor changes (BackColor), so we disable rendering until we've done our job here
            // With zero items the grids are hidden and the label fills the panel with larger
            // vertical padding; this branch never asks the queue for a first item.
            if (count == 0)
            {
                //Hide Grid and Show Explanation Label
                this.BackColor = Color.White;
                panGrid.Visible = false;
                lblExplanationText.Dock = DockStyle.Fill;
                lblExplanationText.Padding = new Size(6, 40);
                lblExplanationText.Text = WLStrings.UploadQueueNoItemExplanation;
            }
            else
            {
                //Show Grid and Hide Explanation Labely
                this.BackColor = Color.Transparent;
                // With items the label shrinks back to a strip at the top and the grid panel fills
                // the space below.
                lblExplanationText.Dock = DockStyle.Top;
                lblExplanationText.Padding = new Size(6, 5);
                lblExplanationText.Text = WLStrings.UploadQueueExplanation;

                panGrid.Visible = true;

                //Get First Item in Queue
                WebDrive.UploadQueue.QueuedItemInfo firstItem = this.UploadQueue.UploadQueue.GetFirstQueuedItemInfoSynchronized();

                //Set Filter for Binding Sources
                bindingSourceFirst.Filter = string.Format("{0} = '{1}'", UploadQueue.UploadQueue.DictationIdColumn.ColumnName, firstItem.DictationId);
                // Together with the filter above, this splits the table: the first grid keeps only
                // the row whose DictationId equals the first item's, the queue grid all other
                // rows, so each row appears in exactly one grid.
                bindingSourceUploadQueue.Filter = string.Format("{0} <> '{1}'", UploadQueue.UploadQueue.DictationIdColumn.ColumnName, firstItem.DictationId);
            }
            lblExplanationText.EndUpdate();
        }

        /// <summary>
        /// An error has occurred during the upload.
        /// </summary>
        /// <param name="errorMessage"></param>
        private void ErrorOccuredDuringUpload(string errorMessage, string buttonText)
        {
            Trace.LogEnter("UploadQueuePanel", "ErrorOccuredDuringUpload", "{0}", errorMessage);
            // SetConflictInfo does the switch to the UI thread; a null buttonText gives the
            // default resolve label.
            SetConflictInfo(errorMessage, buttonText);
        } 
        #endregion

        #endregion
    }
}
