/*
 * Hosts the correction editor and its status bar, and turns view-model events into dialogs on the
 * UI thread. The constructor subscribes to the view model's events; when the view model raises
 * FormFinish, CorrectionVM_FormFinish records the finish reason. On Finish it also settles the
 * export choice, asking the user or checking for an existing target file, and captures the RTF and
 * plain text. FormClose then hides the window rather than closing it, and callers read RTF,
 * PlainText, ExportOption, ExportPath and DoNotShowExportOptionAgain afterwards. A user-initiated
 * close goes through FormClosing, which asks the view model whether to stay open. SpeechMike
 * support is toggled through two events together with the PlayManager action timer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using SpExec.Recorder.Types.Audio;

using Infragistics.Win.UltraWinStatusBar;

using SpeechExec.Core.UI.Help;
using SpeechExec.Core.UI.WinForms.Forms;
using SpeechExec.Core.UI.WinForms.Styling;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Styling;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms
{
    public partial class FrmCorrection : FrmSpecialRestorable
    {
        /// <summary>
        /// Stays Undefined until the view model raises FormFinish, and is reset to Cancel when the
        /// user cancels the export-options dialog.
        /// </summary>
        private FormFinishReason _finishReason = FormFinishReason.Undefined;

        /// <summary>
        /// Undefined makes the finish dialog appear; SaveAsRTFFile or SaveAsDocFile start the
        /// existing-file check; None is set when the user chooses not to export.
        /// </summary>
        private SRFinishExportMode _exportOption;

        /// <summary>
        /// Before finishing this is used as a folder (Path.Combine, InitialDirectory); in the
        /// RTF/DOC branch it is replaced by the full export file path.
        /// </summary>
        private string _exportPath;

        /// <summary>
        /// Both text snapshots are taken only on a Finish that is not cancelled, so they stay null
        /// until then.
        /// </summary>
        private string _RTFText;
        private string _plainText;

        /// <summary>
        /// Written only from the finish dialog; it is never reset here.
        /// </summary>
        private bool _doNotShowExportOptionAgain;

        /// <summary>
        /// Non-null only while the out-of-range dialog is shown modally; it also stops a second
        /// dialog from being opened on top.
        /// </summary>
        private FrmSpeechMikeOutOfRange _frmSpMikeOutOfRange = null;

        #region ctor

        /// <summary>
        /// Chains to the main constructor with event wiring on, so the trace entry is written after
        /// the whole initialisation has run.
        /// </summary>
        public FrmCorrection()
            : this(true) 
        {
            Trace.LogEnter("FrmCorrection", "FrmCorrection");
        }

        /// <summary>
        /// With attachEvent false, the view model is neither subscribed nor initialised against the
        /// control and no help is set; only the maximize refresh is attached.
        /// </summary>
        public FrmCorrection(bool attachEvent)
        {
            Trace.LogEnter("FrmCorrection", "FrmCorrection", "{0}", new object[] { attachEvent });

            // Must run first, because it creates the view model, the control and the status bar
            // that everything below uses.
            InitializeComponent();

            // Replaces the designer minimum size of 695x400 with 785x510.
            customControlInitialize();

            if (attachEvent)
            {
                _correctionViewModel.FormFinish += new FormFinished(CorrectionVM_FormFinish);
                _correctionViewModel.PreviewCancel += new System.ComponentModel.CancelEventHandler(CorrectionVM_PreviewCancel);
                _correctionViewModel.CorrectionRTFToolClicked += new RTFToolClicked(CorrectionVM_RTFToolClicked);
                _correctionViewModel.PlaybackPrepareRequest += new TemplatedVoidDelegate<AudioState>(CorrectionVM_PlaybackPrepareRequest);
                _correctionViewModel.SMAOutOfRange += new EventHandler(_correctionViewModel_SMAOutOfRange);
                _correctionViewModel.SMAOutOfRangeHandled += new EventHandler(_correctionViewModel_SMAOutOfRangeHandled);

                // Binds the view model to the hosted control; this only happens on the event-wired
                // path.
                CorrectionViewModel.Initialize(CorrectionControl);

                this.HelpWrapperObject = new HelpWrapper(DirectoryHelper.getSpeechExecAppDirectoryForActualLanguage(), "SpeechExecRecognizer.chm");
                this.HelpID = 2;

                // These anonymous handlers have no stored reference, so they cannot be
                // unsubscribed later.
                _correctionViewModel.EnableSpeechMikeSupport += delegate(object sender, EventArgs args) { OnEnableSpeechMikeSupport(); };
                _correctionViewModel.DisableSpeechMikeSupport += delegate(object sender, EventArgs args) { OnDisableSpeechMikeSupport(); };
            }

            // Only a transition into the maximized state triggers the refresh; ordinary resizes do
            // not.
            this.SizeChanged += delegate(object s, EventArgs e)
            {
                if (this.WindowState == FormWindowState.Maximized)
                {
                    _correctionControl.RefreshTernControl();
                }
            };
        }

        #endregion ctor


        private void customControlInitialize()
        {
            Trace.LogEnter("FrmCorrection", "customControlInitialize");

            _statusBar.StyleLibraryName = StyleConstants.NEWSTYLESET;
            _statusBar.StyleSetName = RecognitionUIStyleConstants.CORRED_ULTRASTATUSBAR;

            // set min size
            this.MinimumSize = new Size(785, 510);
        }

        /// <summary>
        /// Closing the dialog ends the ShowDialog call in the out-of-range handler, which then
        /// disposes it. Any exception from Close is swallowed.
        /// </summary>
        void _correctionViewModel_SMAOutOfRangeHandled(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmCorrection", "_correctionViewModel_SMAOutOfRangeHandled");
            try
            {
                if (_frmSpMikeOutOfRange != null)
                {
                    _frmSpMikeOutOfRange.Close();
                    _frmSpMikeOutOfRange = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// ShowDialog blocks until the dialog is closed by the user or by the Handled handler. The
        /// local copy is kept because that handler nulls the field, so Dispose must go through the
        /// local reference.
        /// </summary>
        void _correctionViewModel_SMAOutOfRange(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmCorrection", "_correctionViewModel_SMAOutOfRange");
            try
            {
                if (_frmSpMikeOutOfRange == null)
                {
                    _frmSpMikeOutOfRange = new FrmSpeechMikeOutOfRange();
                    FrmSpeechMikeOutOfRange frmOutOfRange = _frmSpMikeOutOfRange;
                    _frmSpMikeOutOfRange.TopMost = true;
                    _frmSpMikeOutOfRange.ShowDialog(this);
                    _frmSpMikeOutOfRange = null;
                    frmOutOfRange.Dispose();
                }                
            }
            catch { }
        }

        /// <summary>
        /// Asks the view model for a play, rewind or fast-forward action while a modal progress
        /// window is shown.
        /// </summary>
        void CorrectionVM_PlaybackPrepareRequest(AudioState state)
        {
            Trace.LogEnter("FrmCorrection", "CorrectionVM_PlaybackPrepareRequest", "{0}", new object[] { state });

            // Thread switch to correctionViewModel to write to textboxes (this is the UI thread)
            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread and returns, so the code below only runs
                // on the UI thread.
                Invoke(new TemplatedVoidDelegate<AudioState>(CorrectionVM_PlaybackPrepareRequest), state);
                return;
            }

            // ok we are back to UI thread
            _correctionControl.SetStatusbarText(SRUIStrings.CORRECTION_PROCESS_DOCUMENT);

            // The work runs inside this dialog's SecondPaint handler, so the status text set above
            // is painted before the possibly slow operation blocks the UI thread.
            FrmInitSREngine frmProgress = new FrmInitSREngine();
            frmProgress.Text = SRUIStrings.CORRECTION_PROCESS_DOCUMENT;
            frmProgress.LabelText = SRUIStrings.CORRECTION_PROCESS_DOCUMENT;

            // process on a second pulse of the UI Thread (important to paint previous SetStatusText, see #5057 )
            frmProgress.SecondPaint += delegate(object sender, EventArgs e)
            {
                try
                {
                    Application.DoEvents();     // Make sure we are still alive.

                    // Stop does nothing here, but the progress dialog is still closed below.
                    switch (state)
                    {
                        case AudioState.Playback:
                            _correctionViewModel.Play();
                            break;
                        case AudioState.FastRewindControl:
                            _correctionViewModel.FastRewind();
                            break;
                        case AudioState.FastForwardControl:
                            _correctionViewModel.FastForward();
                            break;
                        case AudioState.Stop:
                            break;
                    }
                }
                catch
                {
                    // Any failure is reported in a message box; the dialog is closed afterwards
                    // either way, so ShowDialog never stays stuck.
                    MessageBox.Show(SRUIStrings.ERROR_PROCESS_DOCUMENT, SRUIStrings.CORRECTION_PROCESS_DOCUMENT, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Done the long job, can close the Progress Dialog
                // PlayManager is continuing on the playback, stopped/fastforward etc..b
                frmProgress.Close();
            };

            // Start processing
            frmProgress.ShowDialog(this);
            // Reached only after the SecondPaint handler has closed the dialog and ShowDialog has
            // returned.
            frmProgress.Dispose();
        }

        /// <summary>
        /// Lets code outside the form trigger the same path as the view model's enable event.
        /// </summary>
        internal void EnableSMSupport()
        {
            Trace.LogEnter("FrmCorrection", "EnableSMSupport");
            OnEnableSpeechMikeSupport();
        }

        internal void DisableSMSupport()
        {
            Trace.LogEnter("FrmCorrection", "DisableSMSupport");
            OnDisableSpeechMikeSupport();
        }

        /// <summary>
        /// Enable order: first notify subscribers, then start the PlayManager action timer. Disable
        /// does the reverse.
        /// </summary>
        void OnEnableSpeechMikeSupport()
        {
            Trace.LogEnter("FrmCorrection", "OnEnableSpeechMikeSupport");

            if (EnableSpeechMikeSupport != null)
            {
                EnableSpeechMikeSupport(this, null);
            }             

            // PlayManager.I may be null; in that case only the event is raised.
            if (PlayManager.I != null)
            {
                PlayManager.I.InitializeActionTimer();
            }
        }

        /// <summary>
        /// Stops the action timer before notifying subscribers, the reverse of the enable order.
        /// </summary>
        void OnDisableSpeechMikeSupport()
        {
            Trace.LogEnter("FrmCorrection", "OnDisableSpeechMikeSupport");
            if (PlayManager.I != null)
            {
                PlayManager.I.DeinitializeActionTimer();
            }

            if (DisableSpeechMikeSupport != null)
            {
                DisableSpeechMikeSupport(this, null);
            }            
        }

        /// <summary>
        /// Forwards the toolbar action unchanged to the hosted control; item is not written to the
        /// trace.
        /// </summary>
        public void CorrectionVM_RTFToolClicked(RTFToolbarItems item, bool value)
        {
            Trace.LogEnter("FrmCorrection", "CorrectionVM_RTFToolClicked", "{0}", new object[] { value });

            _correctionControl.CorrectionVM_RTFToolClicked(item, value);
        }

        /// <summary>
        /// Any reason other than Finish skips the export logic and goes straight to hiding the
        /// form.
        /// </summary>
        private void CorrectionVM_FormFinish(Enums.FormFinishReason reason)
        {
            Trace.LogEnter("FrmCorrection", "CorrectionVM_FormFinish");

            FinishReason = reason;

            if (FinishReason == FormFinishReason.Finish)
            {
                //tasks 4746, 4746, 4746, 4747, 4748
                if (_exportOption == SRFinishExportMode.Undefined)    //ask to prompt
                {
                    // First-time path: the dialog is prefilled with the document file path, and
                    // the option, the "do not show again" flag and the path are taken from it on
                    // OK.
                    CorrectionFinishDialogViewModel correctionFinishDialogViewModel = new CorrectionFinishDialogViewModel();

                    using (FrmCorrectionDictFinish frmCorrectFinish = new FrmCorrectionDictFinish(correctionFinishDialogViewModel))
                    {
                        correctionFinishDialogViewModel.ExportPath = _correctionControl.DocumentFilePath;

                        frmCorrectFinish.ShowInTaskbar = false;

                        // On cancel the form stays visible, the reason becomes Cancel, SpeechMike
                        // support is turned back on, and no text is captured.
                        if (DialogResult.Cancel == frmCorrectFinish.ShowDialog(this))
                        {
                            _finishReason = FormFinishReason.Cancel;
                            OnEnableSpeechMikeSupport();
                            return;
                        }
                        else
                        {
                            Debug.WriteLine("Selected export option: " + correctionFinishDialogViewModel.SelectedExportOption.Name + ". Export path: " + correctionFinishDialogViewModel.ExportPath);
                            _exportOption = correctionFinishDialogViewModel.SelectedExportOption.ID;
                            _doNotShowExportOptionAgain = correctionFinishDialogViewModel.DoNotShowAgain;
                            _exportPath = correctionFinishDialogViewModel.ExportPath;
                        }
                    }
                }
                else if (_exportOption == SRFinishExportMode.SaveAsRTFFile || _exportOption == SRFinishExportMode.SaveAsDocFile)
                {
                    // Removes the last extension and adds the new one, e.g. document
                    // "D:\Work\letter.txt" with DOC and export folder "E:\Out" gives
                    // "E:\Out\letter.doc". A choice just made in the dialog above is not checked
                    // here in the same call.
                    string doc = Path.ChangeExtension(Path.ChangeExtension(_correctionControl.DocumentFilePath, null), _exportOption == SRFinishExportMode.SaveAsDocFile ? ".doc" : ".rtf");
                    string exportFilePath = Path.Combine(_exportPath, Path.GetFileName(doc));

                    if (DirectoryHelper.CommonFastFileExists(exportFilePath))
                    {
                        using (FrmTaskDialog dialog = new FrmTaskDialog())
                        {
                            // Builds a three-button conflict dialog; the results 6 and 7 given to
                            // buttons 0 and 2 are the numeric values of DialogResult.Yes and
                            // DialogResult.No.
                            dialog.Title = _exportOption == SRFinishExportMode.SaveAsDocFile ? SRUIStrings.TEXT_SAVE_AS_A_DOC_FILE : SRUIStrings.TEXT_SAVE_AS_AN_RTF_FILE;
                            dialog.Message = string.Format(SRUIStrings.MESSAGE_EXPORT_FILE_ALREADY_EXISTS, exportFilePath);
                            dialog.Icon = System.Drawing.SystemIcons.Question;
                            dialog.SetButtonOptions(0, SRUIStrings.TEXT_OVERWRITE_FILE, SRUIStrings.TEXT_OVERWRITE_FILE_DESCRIPTION, 6, null);
                            // On OK the chosen file replaces the captured exportFilePath and the
                            // task dialog closes with Yes, so the Yes case below stores it. If the
                            // save dialog is cancelled, the task dialog stays open.
                            dialog.SetButtonOptions(1, SRUIStrings.TEXT_CHANGE_EXPORT_PATH, SRUIStrings.TEXT_CHANGE_EXPORT_PATH_DESCRIPTION, delegate(Form d)
                            {
                                SaveFileDialog saveFileDialog = new SaveFileDialog();
                                saveFileDialog.Filter = _exportOption == SRFinishExportMode.SaveAsDocFile ? "*.doc|*.doc" : "*.rtf|*.rtf";
                                saveFileDialog.OverwritePrompt = true;
                                saveFileDialog.InitialDirectory = _exportPath;
                                saveFileDialog.FileName = Path.GetFileName(exportFilePath);
                                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                                {
                                    exportFilePath = saveFileDialog.FileName;
                                    d.DialogResult = DialogResult.Yes;
                                    d.Close();
                                }
                                saveFileDialog.Dispose();
                            }
                            );
                            dialog.SetButtonOptions(2, SRUIStrings.TEXT_DO_NOT_EXPORT, SRUIStrings.TEXT_DO_NOT_EXPORT_DESCRIPTION, 7, null);
                            dialog.SelectButton(0);
                            // Not cancelable, so the user has to pick one of the three buttons.
                            dialog.IsCancelable = false;

                            // Yes stores the full target path; No switches export off; any other
                            // result leaves _exportPath as the folder.
                            switch ((DialogResult)dialog.ShowDialog(this))
                            {
                                case DialogResult.Yes:
                                    _exportPath = exportFilePath;
                                    break;
                                case DialogResult.No:
                                    _exportOption = SRFinishExportMode.None;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // No conflict, so the full file path is stored directly.
                        _exportPath = exportFilePath;
                    }
                }

                // Captured after the export decision, so callers get the final text even though
                // the form is only hidden.
                _RTFText = _correctionControl.RTFText;
                _plainText = _correctionControl.Text;
            }

            // Reached for every reason except a cancelled export dialog.
            FormClose();
        }

        /// <summary>
        /// Only the file names, not the directories, go into the localized title format.
        /// </summary>
        public void SetFormTitle(string audioFilePath, string documentFilePath)
        {
            Trace.LogEnter("FrmCorrection", "SetFormTitle", "{0}, {1}", new object[] { audioFilePath, documentFilePath });

            string audioFileName = Path.GetFileName(audioFilePath);
            string documentFileName = Path.GetFileName(documentFilePath);
            // Setting Title
            this.Text = string.Format(SRUIStrings.TEXT_SPEECHEXEC_CORRECTION_FILENAMES, audioFileName, documentFileName);
        }

        /// <summary>
        /// A true result from PerformCancel keeps the form open; only on false is the view model
        /// closed, and exceptions from that close are swallowed.
        /// </summary>
        private void FrmCorrection_FormClosing(object sender, FormClosingEventArgs e)
        {
            Trace.LogEnter("FrmCorrection", "FrmCorrection_FormClosing");

            // Just cancel, we are not interested in letting the Form close, NOT TIME
            bool bCanCancel = _correctionViewModel.PerformCancel();
            e.Cancel = bCanCancel;
            try
            {
                if (bCanCancel == false)
                { // Ok free up things only when we can close
                    _correctionViewModel.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Handles the end-of-session query and title-bar double-clicks, and passes every other
        /// message to the base class.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch ((uint)m.Msg)
            {
                // A result of 1 allows the session to end, after Dragon is killed and the form is
                // closed; zero refuses it.
                case Common.WMMessages.WM_QUERYENDSESSION:
                    Trace.LogDebug("FrmRecognition.WndProc({0})", m.Msg);
                    if (CanProceedShutdown())
                    {
                        m.Result = new IntPtr(1);
                        DragonWrapper.KillDragon();
                        this.Close();
                    }
                    else
                    {
                        m.Result = IntPtr.Zero;
                    }
                    break;

                // Swallows a title-bar double-click on a maximized non-sizable window, so it
                // cannot be restored that way.
                case WMMessages.WM_NCLBUTTONDBLCLK:
                    // stop there, before this type #6202 was thrown not only in correction form, but also in dictation form, 
                    // when double clicked on the title bar.
                    if (_sizeable == false && this.WindowState == FormWindowState.Maximized)
                    {
                        return;
                    }
                    break;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns true only when the user confirms with OK, after the view model has been shut
        /// down; Cancel leaves everything running.
        /// </summary>
        private bool CanProceedShutdown()
        {
            Trace.LogEnter("FrmCorrection", "CanProceedShutdown");

            bool shutdown = false;
            if (shutdown == false && MessageBox.Show(SpExec.Core.UI.Resources.Strings.MESSAGE_CONFIRM_SYSTEM_SHUTDOWN, SpExec.Core.UI.Resources.Strings.MESSAGE_TITLE_CONFIRM_SYSTEM_SHUTDOWN, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                CorrectionViewModel.Shutdown();
                shutdown = true;
            }

            return shutdown;
        }

        /// <summary>
        /// Hides rather than closes the form, so the caller can still read the results.
        /// </summary>
        private void FormClose()
        {
            Trace.LogEnter("FrmCorrection", "FormClose");

            // Thread switching ? (e.g. called from SpeechmiKeyWrapper ? 
            if (this.InvokeRequired)
            {
                // Re-enters on the UI thread and returns.
                Invoke(new VoidDelegate(FormClose));
                return;
            }

            try 
            {
                // Detached so that a later real Close is not blocked by PerformCancel.
                this.FormClosing -= new FormClosingEventHandler(FrmCorrection_FormClosing);
            }
            catch { }

            // Saves the cursor position so that CorrectionPosition reflects where the user
            // stopped.
            CorrectionControl.CorrectionPosition = CorrectionControl.GetAbsoluteCursorPosition();

            this.Hide();
        }

        /// <summary>
        /// In read-only mode no confirmation is requested; otherwise subscribers get the same
        /// CancelEventArgs and can set Cancel.
        /// </summary>
        private void CorrectionVM_PreviewCancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Trace.LogEnter("FrmCorrection", "CorrectionVM_PreviewCancel");

            if (IsReadOnly)
                return;

            if (PreviewCancelDialog != null)
            {
                PreviewCancelDialog(this, e);
            }
        }

        private void FrmCorrection_Shown(object sender, EventArgs e)
        {
            Trace.LogEnter("FrmCorrection", "FrmCorrection_Shown");

            // Puts keyboard focus into the editor once the window is first shown.
            CorrectionControl.SetFocus();
        }

        public event EventHandler EnableSpeechMikeSupport;
        public event EventHandler DisableSpeechMikeSupport;
        public event CancelEventHandler PreviewCancelDialog;


        public string GetStatusbarText()
        {
            Trace.LogEnter("FrmCorrection", "GetStatusbarText");
            return _statusBar.Text;
        }

        public void SetStatusbarText(string text)
        {
            Trace.LogEnter("FrmCorrection", "SetStatusbarText", "{0}", new object[] { text });

            // Marshals to the UI thread, like the playback handler.
            if (this.InvokeRequired)
            {
                Invoke(new TemplatedVoidDelegate<string>(SetStatusbarText), text);
                return;
            }

            _statusBar.Text = text;
        }
        public override void SetSizable(bool sizeable)
        {
            Trace.LogEnter("FrmCorrection", "SetSizable", "{0}", new object[] { sizeable });

            // The status bar's size grip follows the sizable state before the base class applies
            // it.
            _statusBar.SizeGripVisible = sizeable ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
            base.SetSizable(sizeable);
        }

        public bool UseRibbon
        {
            // Write-only; the value goes straight to the hosted control.
            set { _correctionControl.UseRibbon = value; }
        }

        public int CorrectionPosition
        {
            // Maps directly to the control; FormClose refreshes it from the cursor before hiding.
            get { return CorrectionControl.CorrectionPosition; }
            set { CorrectionControl.CorrectionPosition = value; }
        }

        public CorrectionControl CorrectionControl
        {
            get { return _correctionControl; }
        }

        public CorrectionViewModel CorrectionViewModel
        {
            get { return _correctionViewModel; }
        }

        public FormFinishReason FinishReason
        {
            get { return _finishReason; }
            // Private setter: only the view model's FormFinish path changes the reason.
            private set { _finishReason = value; }
        }

        public bool IsReadOnly 
        {
            // Stored on the view model; while true, PreviewCancelDialog is not raised.
            get { return _correctionViewModel.IsReadOnly; }
            set { _correctionViewModel.IsReadOnly = value; }
        }
        
        public string RTF
        {
            // Null until a Finish has captured the text.
            get { return _RTFText; }
        }

        public string PlainText
        {
            get { return _plainText; }
        }

        //tasks 4746, 4747, 4748
        public SRFinishExportMode ExportOption
        {
            // A caller can preset this so the finish dialog is skipped; Undefined brings it back.
            get { return _exportOption; }
            set { _exportOption = value; }
        }

        public bool DoNotShowExportOptionAgain
        {
            // Only the finish dialog sets this; the form itself does not act on it.
            get { return _doNotShowExportOptionAgain; }
        }

        public string ExportPath
        {
            // When preset by the caller, this should be a folder; after a Finish in the RTF/DOC
            // branch it may hold a full file path.
            get { return _exportPath; }
            set { _exportPath = value; }
        }
    }
}
