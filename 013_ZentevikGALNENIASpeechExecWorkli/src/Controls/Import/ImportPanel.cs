/*
 * A WinForms control that lists dictation files for import in a grid bound to the DPMFILES table
 * of a typed dataset, with a playback panel for the selected row. The browse button opens a
 * multi-select file dialog. The chosen paths then go to a thread-pool worker, which reads each
 * file's dictation properties while a modal progress window blocks the UI thread. The finished
 * rows are marshalled back to the UI thread and added to the table, and duplicates rejected by a
 * constraint are dropped. Every row deletion or change on the table raises FileListCountChanged,
 * and SelectedFiles reads the file paths back out of the table.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpeechExec.Core.UI.WinForms.Dialogs;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Import
{
    /// <summary>
    /// Summary description for ImportPanel.
    /// </summary>
    public class ImportPanel : UserControl
    {
        #region private members
        /// <summary>
        /// The grid's data source is this dataset's DPMFILES table, set in InitializeComponent. The
        /// constructor hooks its row events, and the import worker builds its rows.
        /// </summary>
        private DSDPMDL m_dsFiles;
        /// <summary>
        /// Static, so it is shared by every ImportPanel in the process. It is null until the first
        /// successful browse, and Directory.Exists(null) returns false, so the first dialog gets no
        /// preset folder.
        /// </summary>
        private static string m_lastSourcePath;
        // import stuff
        private Infragistics.Win.Misc.UltraButton btnBrowse;
        private ExecUltraGrid griFiles;
        private GroupBox grpFiles;
        // playback
        private System.ComponentModel.Container components = null;
        private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback.PlaybackPanel playbackPanel;
        /// <summary>
        /// Raised through OnFileListCountChanged for each row deleted from or changed in DPMFILES.
        /// </summary>
        internal event EventHandler FileListCountChanged;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportPanel()
        {
            Trace.LogEnter("ImportPanel", "ImportPanel");
            InitializeComponent();

            // do not execute following method if the component is in a design mode
            if (DesignMode == true)
            {
                // Skips the runtime grid, dataset and playback setup below, which needs resources
                // and helpers outside the designer.
                return;
            }

            // init UI
            TemplateFormWrapper.I.CopyGridTemplate(griFiles);
            TemplateFormWrapper.I.InitLinkButtonAppearance(btnBrowse);
            btnBrowse.Appearance.Image = WLResources.AddNewFiles;
            // Aligns the browse button's right edge with the group box's right edge.
            btnBrowse.Left = grpFiles.Right - btnBrowse.Width;

            GridHelper.setGridDBColumnCaptions(griFiles, UICommonStrings.ResourceManager);

            // step 1: layout
            UltraGridLayout layoutFiles = griFiles.DisplayLayout;
            layoutFiles.Override.TipStyleCell = TipStyle.Hide;

            // step 2: dataset
            DSDPMDL.DPMFILESDataTable dtFiles = m_dsFiles.DPMFILES;
            dtFiles.RowDeleted += new DataRowChangeEventHandler(IMPORTFILE_RowDeleted);
            // RowChanged also fires when a row is added, so adding rows notifies listeners just as
            // deleting them does.
            dtFiles.RowChanged += new DataRowChangeEventHandler(IMPORTFILE_RowDeleted); // for the case if a new file record is merged

            // step 3: columns layout
            // Encrypted
            UltraGridColumn columnEncrypted = layoutFiles.Bands[0].Columns[dtFiles.DPMDL_ISENCRYPTEDColumn.ColumnName];
            columnEncrypted.Hidden = false;
            columnEncrypted.CellActivation = Activation.Disabled;
            columnEncrypted.Header.Caption = WLStrings.SR_EXCL_REASON_ENCRYPTED_FILE;
            columnEncrypted.Header.Appearance.Image = WLResources.ColumnDictationEncrypted;
            columnEncrypted.Header.Appearance.ImageHAlign = HAlign.Center;
            columnEncrypted.Header.Appearance.ForeColor = System.Drawing.Color.Transparent;

            try
            {
                // Pins the column to one width derived from the header icon: a 16-pixel image
                // gives (int)(16 × 2.3) + 10 = 36 + 10 = 46. Any exception, such as a missing
                // image, leaves the designer width in place.
                columnEncrypted.MinWidth = columnEncrypted.MaxWidth = columnEncrypted.Width =
                    (int)(((System.Drawing.Image)columnEncrypted.Header.Appearance.Image).Width * 2.3F) + 10;
            }
            catch
            {
            }

            // create value list displaying encrypted icon
            ValueList valueListEncrypted = new ValueList();
            // Maps the boolean cell value to a picture: false shows no image and true shows the
            // encrypted icon.
            ValueListItem item = valueListEncrypted.ValueListItems.Add(false);
            item.Appearance.Image = null;

            item = valueListEncrypted.ValueListItems.Add(true);
            // If the icon cannot be loaded, the true item simply has no image.
            try
            {
                item.Appearance.Image = WLResources.ColumnDictationEncrypted;
                item.Appearance.ImageHAlign = HAlign.Center;
            }
            catch
            {
            }

            valueListEncrypted.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            columnEncrypted.ValueList = valueListEncrypted;

            // columns with autoresize
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_FILENAMEColumn.ColumnName].PerformAutoResize(
                PerformAutoSizeType.AllRowsInBand, true);
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_DICTLENGTHColumn.ColumnName].PerformAutoResize(
                PerformAutoSizeType.AllRowsInBand, true);

            // column with ellipsis
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_FILEDIRECTORYColumn.ColumnName].CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;

            // columns to hide
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_TODOWNLOADColumn.ColumnName].Hidden = true;
            // These columns carry data the import needs but are not shown to the user.
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_FILESPECColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_SPECINSTR_FILENAMEColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_AUTOINCREMENTColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_ISFILELONGERTHANMAXColumn.ColumnName].Hidden = true;

            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_SENDTOEMAILColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_SENDTOSRColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_DESTINATIONFOLDERColumn.ColumnName].Hidden = true;

            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_ISWEBDRIVEColumn.ColumnName].Hidden = true;
            layoutFiles.Bands[0].Columns[dtFiles.DPMDL_QUEUEFORSPEECHLIVETSORSRColumn.ColumnName].Hidden = true;
            
            // playback panel
            playbackPanel.CommonPlayButtonClick += new TemplatedVoidDelegate<bool>(OnCommonPlayBtnClick);
            // Stopping goes through the shared PlayStopToggleHelper rather than through this
            // control.
            playbackPanel.StopPlayback += new VoidDelegate(PlayStopToggleHelper.stop);
            playbackPanel.Initialize(false);
        }

        /// <summary>
        /// Returns the DPMDL_FILESPEC of every row in the table, not only the rows selected in the
        /// grid. Select() with no filter leaves out deleted rows, and an empty table gives an empty
        /// array.
        /// </summary>
        internal string[] SelectedFiles
        {
            get
            {
                DataRow[] arrRows = m_dsFiles.DPMFILES.Select();
                string[] arrFiles = new string[arrRows.Length];
                DSDPMDL.DPMFILESRow rowFile = null;
                for (int i = 0; i < arrRows.Length; i++)
                {
                    rowFile = arrRows[i] as DSDPMDL.DPMFILESRow;
                    arrFiles[i] = rowFile.DPMDL_FILESPEC;
                }
                return arrFiles;
            }
        }

        #region import stuff
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("ImportPanel", "btnBrowse_Click");
            browseForFiles();
        }

        private void griFiles_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            Trace.LogEnter("ImportPanel", "griFiles_BeforeRowsDeleted");
            // Deletes rows without the grid's own confirmation prompt.
            e.DisplayPromptMsg = false; // get rid of the native dialog
        }
        #endregion

        #region Playback
        void griFiles_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            Trace.LogEnter("ImportPanel", "griFiles_AfterSelectChange");
            // display green bar if there is a selected import file
            if (e.Type == typeof(UltraGridRow) && griFiles.SelectedRows.Count == 1)
            {
                playbackPanel.PlaybackGroupEnabled = true;

                bool fPlayDictation = false;
                bool fPlayInstruction = false;

                // check if there is a file on the selected row
                DSDPMDL.DPMFILESRow rowFile = griFiles.SelectedDataRow as DSDPMDL.DPMFILESRow;
                // Both play buttons stay disabled if the row's file no longer exists on disk.
                if (rowFile != null &&
                    DirectoryHelper.CommonFastFileExists(rowFile.DPMDL_FILESPEC))
                {
                    // check if the selected file is a Dragon dictation
                    if (DirectoryHelper.IsDragonDictation(rowFile.DPMDL_FILESPEC) == true)
                    {
                        // For Dragon dictations the helper decides whether dictation playback is
                        // allowed, and instruction playback stays off.
                        fPlayDictation = PlayStopToggleHelper.IsDraPlayEnabled();
                    }
                    else
                    {
                        fPlayDictation = true;
                        // An instruction file with an empty name, stored when the dictation had
                        // none, leaves instruction playback disabled as long as the existence
                        // check fails for it.
                        fPlayInstruction = DirectoryHelper.CommonFastFileExists(rowFile.DPMDL_SPECINSTR_FILENAME);
                    }
                }

                playbackPanel.PlayDictationEnabled = fPlayDictation;
                playbackPanel.PlayInstructionEnabled = fPlayInstruction;
            }
            else
            {
                playbackPanel.PlaybackGroupEnabled = false;
            }
        }

        private void OnCommonPlayBtnClick(bool specialInst)
        {
            Trace.LogEnter("ImportPanel", "OnCommonPlayBtnClick", "{0}", specialInst);
            // handle the grid selection
            DSDPMDL.DPMFILESRow rowFile = griFiles.SelectedDataRow as DSDPMDL.DPMFILESRow;
            // Nothing plays when no data row is selected.
            if (rowFile != null)
            {
                PlayStopToggleHelper.playSelectedDictation(rowFile.DPMDL_FILESPEC, specialInst);
            }
        }
        #endregion

        private void btnBrowse_SizeChanged(Object sender, EventArgs e)
        {
            Trace.LogEnter("ImportPanel", "btnBrowse_SizeChanged");
            // Places the button 10 pixels past the grid's right edge minus its own width.
            btnBrowse.Left = griFiles.Width - btnBrowse.Width + 10;
        }

        private void addBrowsedFilesToDS(string[] arrFiles)
        {
            Trace.LogEnter("ImportPanel", "addBrowsedFilesToDS");
            ImportBrowsedFilesThreadParam threadParam = new ImportBrowsedFilesThreadParam();
            threadParam.FileSpecs = arrFiles;

            // The worker is queued before ShowDialog, and ShowDialog blocks until the worker's
            // finally block calls End. The using block then disposes the form.
            using (FrmProgressWindow frmProgress = new FrmProgressWindow())
            {
                // set the callbakc for the progress form to the thread param object
                threadParam.CallbackObject = frmProgress;

                // set progress form title
                frmProgress.Text = WLStrings.PROGRESS_TITLE_PROCESSING_FOR_IMPORT;

                // add the files to DS and display the progress form
                ThreadPool.QueueUserWorkItem(new WaitCallback(addBrowsedFilesToDSinThread), threadParam);

                // The dialog is modal to the form that contains this panel.
                frmProgress.ShowDialog(FindForm());
            }
        }

        #region addBrowsedFilesToDSinThread
        /// <summary>
        /// Adds no members of its own. It only gives the base parameter object a distinct type for
        /// this operation.
        /// </summary>
        class ImportBrowsedFilesThreadParam : ProgressOpThreadParamBase
        {
        }

        private void addBrowsedFilesToDSinThread(object oThreadParam)
        {
            Trace.LogEnter("ImportPanel", "addBrowsedFilesToDSinThread");
            // The 'as' cast followed by member access assumes the caller always passes an
            // ImportBrowsedFilesThreadParam.
            ImportBrowsedFilesThreadParam threadParam = oThreadParam as ImportBrowsedFilesThreadParam;

            // start the progress form and init it with the file count
            threadParam.ProgressCallback.Begin(0, threadParam.FileSpecs.Length);
            try
            {
                // fill a DSDPMDL datarow for each file
                IDictationProperty dictationProperty = null;
                DSDPMDL.DPMFILESRow rowNew = null;
                ArrayList alNewRows = new ArrayList(threadParam.FileSpecs.Length);

                // A file is skipped if it is a special instruction file, if no dictation property
                // object is returned for it, or if its state is Done or TranscriptionFinished.
                foreach (string strFileSpec in threadParam.FileSpecs)
                {
                    // don't make datarows for special instruction files
                    if (DictContWrapper.isSpecInstrFile(strFileSpec) == false)
                    {
                        // update progress form label with file name
                        threadParam.ProgressCallback.SetProgressLabel(strFileSpec);

                        dictationProperty = DictContWrapper.getDictationPropertyObject(strFileSpec);
                        if (dictationProperty != null)
                        {
                            // skip final and edited dictations
                            if (dictationProperty.State != enDictationState.Done &&
                                dictationProperty.State != enDictationState.TranscriptionFinished)
                            {

                                // create a new datarow for the file
                                rowNew = m_dsFiles.DPMFILES.NewDPMFILESRow();
                                // The stored path comes from the dictation property object, not
                                // from the path the dialog returned.
                                rowNew.DPMDL_FILESPEC = dictationProperty.DictationFileName;
                                // A null instruction file name is stored as an empty string.
                                rowNew.DPMDL_SPECINSTR_FILENAME = dictationProperty.SpecialInstructionFileName == null ? "" : dictationProperty.SpecialInstructionFileName;
                                rowNew.DPMDL_FILENAME = DirectoryHelper.getFileName(dictationProperty.DictationFileName);
                                rowNew.DPMDL_FILEDIRECTORY = DirectoryHelper.getDirectory(dictationProperty.DictationFileName);
                                rowNew.DPMDL_ISENCRYPTED = dictationProperty.Encrypted;

                                try
                                {
                                    // If reading the length throws, the row is kept with its
                                    // length column left unset.
                                    rowNew.DPMDL_DICTLENGTH = DateHelper.intMillisecToTimeSpanSecondRounded(dictationProperty.DictationLength);
                                }
                                catch // sometimes the file length reading doesn't work
                                {
                                }

                                // add the datarow to the collection
                                alNewRows.Add(rowNew);

                                // update progress bar by 1 for each file
                                threadParam.ProgressCallback.Increment(1);
                            }
                        }
                    }
                }
                // fill the new rows in an array and add them to the dataset
                DSDPMDL.DPMFILESRow[] arrRows = new DSDPMDL.DPMFILESRow[alNewRows.Count];
                // Copies the collected rows into the typed array that addNewRowsToDS expects.
                alNewRows.CopyTo(arrRows);

                // The rows are created on this worker thread but are attached to the table only on
                // the UI thread, through addNewRowsToDS.
                addNewRowsToDS(arrRows);

            }
            finally
            {
                // hide the progress form
                threadParam.BeginEndCallback.End();
            }
        }

        /// <summary>
        /// Delegate used to call addNewRowsToDS on the UI thread.
        /// </summary>
        private delegate void DelAddNewRowsToDS(DSDPMDL.DPMFILESRow[] arrNewRows);
        private void addNewRowsToDS(DSDPMDL.DPMFILESRow[] arrNewRows)
        {
            // Invoke is synchronous, so the worker waits until the UI thread has added all rows to
            // the bound table before it reaches End.
            if (InvokeRequired == true)
            {
                Invoke(new DelAddNewRowsToDS(addNewRowsToDS), new object[] { arrNewRows });
            }
            else
            {
                foreach (DSDPMDL.DPMFILESRow rowNew in arrNewRows)
                {
                    try
                    {
                        // A row that breaks a table constraint, such as a duplicate key, throws
                        // ConstraintException. That row is skipped and the remaining rows are
                        // still added.
                        m_dsFiles.DPMFILES.AddDPMFILESRow(rowNew);
                    }
                    catch (ConstraintException)
                    {
                        // escape adding duplicated file rows to imported files
                        continue;
                    }
                }
            }
        }
        #endregion

        #region browse for files
        internal void browseForFiles()
        {
            Trace.LogEnter("ImportPanel", "browseForFiles");
            using (OpenFileDialog dialog = FileDialogHelper.getOpenFileDialogMultiSelect())
            {
                // Sets the file filter from the resource string WLStrings.IMPORT_FILE_FILTERS.
                dialog.Filter = WLStrings.IMPORT_FILE_FILTERS;

                // preset folder
                if (Directory.Exists(m_lastSourcePath) == true)
                {
                    dialog.InitialDirectory = m_lastSourcePath;
                }

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // remember folder
                        if (dialog.FileNames != null && dialog.FileNames.Length > 0)
                        {
                            // Remembers the folder of the first chosen file, with a trailing
                            // backslash, for the next browse from any instance.
                            m_lastSourcePath = DirectoryHelper.addMissingBackslash(Path.GetDirectoryName(dialog.FileNames[0]));
                        }

                        // Returns only after the progress window has closed, so the rows are
                        // already in the table when the next step runs.
                        addBrowsedFilesToDS(dialog.FileNames);

                        // make selection to the first row - displaying green bar
                        if (griFiles.Rows.Count > 0)
                        {
                            // Selecting the first row raises AfterSelectChange, which enables the
                            // playback controls for it.
                            griFiles.Rows[0].Selected = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An import error is only logged; the user gets no message.
                        Trace.LogError(ex.Message);
                    }
                    finally
                    {
                        // we must call accept changes to allow multi import !!
                        m_dsFiles.AcceptChanges();
                        griFiles.Focus();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the file list count changed event
        /// </summary>
        protected virtual void OnFileListCountChanged()
        {
            Trace.LogEnter("ImportPanel", "OnFileListCountChanged");
            // With no subscribers the event is null and nothing is raised.
            if (FileListCountChanged != null)
            {
                FileListCountChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Handles both RowDeleted and RowChanged, despite its name.
        /// </summary>
        private void IMPORTFILE_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            Trace.LogEnter("ImportPanel", "IMPORTFILE_RowDeleted");
            OnFileListCountChanged();
        }

        private void griFiles_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            Trace.LogEnter("ImportBrowsedFilesThreadParam", "griFiles_AfterColPosChanged");
            // keep the encrypted column in the first position
            DSDPMDL.DPMFILESDataTable dtFiles = m_dsFiles.DPMFILES;
            UltraGridColumn columnEncrypted = griFiles.DisplayLayout.Bands[0].Columns[dtFiles.DPMDL_ISENCRYPTEDColumn.ColumnName];
            // Writes the position only when the column has actually moved away from the first
            // place.
            if (columnEncrypted.Header.VisiblePosition != 0)
            {
                columnEncrypted.Header.VisiblePosition = 0;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter("ImportPanel", "Dispose", "{0}", disposing);
            // Releases the designer's component container only on explicit disposal, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPanel));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("DPMFILES", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_TODOWNLOAD");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_ISENCRYPTED");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILESPEC");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILENAME");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_DICTLENGTH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_SPECINSTR_FILENAME");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_AUTOINCREMENT");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_ISFILELONGERTHANMAX");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DPMDL_FILEDIRECTORY");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.m_dsFiles = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DSDPMDL();
            this.btnBrowse = new Infragistics.Win.Misc.UltraButton();
            this.grpFiles = new System.Windows.Forms.GroupBox();
            this.playbackPanel = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Playback.PlaybackPanel();
            this.griFiles = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.m_dsFiles)).BeginInit();
            this.grpFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dsFiles
            // 
            this.m_dsFiles.DataSetName = "DSIMPORT";
            this.m_dsFiles.Locale = new System.Globalization.CultureInfo("en-US");
            this.m_dsFiles.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnBrowse.SizeChanged += new System.EventHandler(this.btnBrowse_SizeChanged);
            // 
            // grpFiles
            // 
            this.grpFiles.Controls.Add(this.playbackPanel);
            this.grpFiles.Controls.Add(this.griFiles);
            this.grpFiles.Controls.Add(this.btnBrowse);
            resources.ApplyResources(this.grpFiles, "grpFiles");
            this.grpFiles.Name = "grpFiles";
            this.grpFiles.TabStop = false;
            // 
            // playbackPanel
            // 
            resources.ApplyResources(this.playbackPanel, "playbackPanel");
            this.playbackPanel.Name = "playbackPanel";
            // 
            // griFiles
            // 
            resources.ApplyResources(this.griFiles, "griFiles");
            this.griFiles.AutoApplySorting = true;
            this.griFiles.DataSource = this.m_dsFiles.DPMFILES;
            this.griFiles.GridLinesVisible = false;
            this.griFiles.Name = "griFiles";
            this.griFiles.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.griFiles_AfterSelectChange);
            this.griFiles.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.griFiles_BeforeRowsDeleted);
            this.griFiles.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.griFiles_AfterColPosChanged);
            // 
            // DSDPMDL.DPMFILESDataTable
            // 
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 17;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 17;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Width = 8;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Width = 8;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Width = 12;
            ultraGridColumn7.Header.VisiblePosition = 5;
            ultraGridColumn7.Width = 20;
            ultraGridColumn8.Header.VisiblePosition = 6;
            ultraGridColumn8.Width = 17;
            ultraGridColumn9.Header.VisiblePosition = 7;
            ultraGridColumn9.Width = 21;
            ultraGridColumn10.Header.VisiblePosition = 8;
            ultraGridColumn10.Width = 89;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10});
            resources.ApplyResources(ultraGridBand1, "ultraGridBand1");
            this.griFiles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.griFiles.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.griFiles.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.None;
            appearance1.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            this.griFiles.DisplayLayout.Override.CellAppearance = appearance1;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.griFiles.DisplayLayout.Override.RowAppearance = appearance2;
            this.griFiles.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.griFiles.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.griFiles.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            // 
            // ImportPanel
            // 
            this.Controls.Add(this.grpFiles);
            this.Name = "ImportPanel";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ((System.ComponentModel.ISupportInitialize)(this.m_dsFiles)).EndInit();
            this.grpFiles.ResumeLayout(false);
            this.grpFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.griFiles)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
