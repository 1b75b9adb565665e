using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinStatusBar;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using SpeechExec.Core.UI.WinForms.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using SpeechExec.Core.UI.WinForms.Styling;
using Zentevik.GALNENIA.SpeechExec.Recognition.Data;
using Zentevik.GALNENIA.SpeechExec.Recognition.Offline.Adaptation;
using Zentevik.GALNENIA.SpeechExec.Recognition.Offline.UI.Adaptation.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.Adaptation;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions;
using static Zentevik.GALNENIA.SpeechExec.Trace;
using SpeechExec.Core.UI.Help;
using SpExec.Core.UI.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms
{
  public partial class FrmRecognition : FrmSpecialRestorable
  {
    /// <summary>
    /// True if the adaptation is enabled by the user
    /// </summary>
    public bool IsAdaptationEnabled {get; set;}

    /// <summary>
    /// The reason why the Recognition form was finished. Cancel, finish... if current dra document must be 
    /// saved before document is finished. It's not necessary to ask for saving here, when the document must be
    /// saved we get the Finish reason from the EditForm
    /// </summary>
    private FormFinishReason _finishReason;

    /// <summary>
    /// property for keeping the cursor position when the user first cancels the 
    /// document saving question (in FrmEdit) something than saves and finishes the document
    /// we have to place the cursor to the same position as user canceled it
    /// </summary>
    private int _cursorPosition = 0;

    /// <summary>
    /// User defined option for export. 
    /// </summary>
    private SRFinishExportMode _exportOption;

    /// <summary>
    /// Path used for exporting the document.
    /// </summary>
    private string _exportPath;

    /// <summary>
    /// User decision, whether he decides to see next time this dialog at all
    /// </summary>
    private bool _doNotShowExportOptionAgain;

    /// <summary>
    /// True if the simple recognition UI is used
    /// </summary>
    private bool _isSimple;

    /// <summary>
    /// Dialog for stopping the recognition
    /// </summary>
    private FrmStoppingRecognition _frmStopping = null;

    /// <summary>
    /// Dialog for handling the SpeechMike out of range problem
    /// </summary>
    private FrmSpeechMikeOutOfRange _frmSpMikeOutOfRange = null;

    /// <summary>
    /// Manager for offline recognition incl. adaptation
    /// </summary>
    private AdaptationManager _adaptationManager;

    /// <summary>
    /// Selected unknown words
    /// </summary>
    private DSUnknownWords.UnknownWordsRow[] SelectedUnknownWords;

    /// <summary>
    /// Helper for Recognition dialog
    /// </summary>
    private FrmRecognitionHelper _frmRecognitionHelper;

    /// <summary>
    /// Constructor of the Recognition frame.
    /// </summary>
    public FrmRecognition(string profileLanguage)
    {
      LogEnter("FrmRecognition", "FrmRecognition");
      InitializeComponent();
      customControlInitialize();
             
      _adaptationManager = AdaptationManager.I;
      _onlineVM.FormFinish += new FormFinished(OnlineVM_FormFinish);
      _onlineVM.PreviewCancel += new System.ComponentModel.CancelEventHandler(_onlineVM_PreviewCancel);
      _onlineVM.Stopped += new EventHandler(_onlineVM_Stopped);
      _onlineVM.SMAOutOfRange += new EventHandler(_onlineVM_SMAOutOfRange);
      _onlineVM.SMAOutOfRangeHandled += new EventHandler(_onlineVM_SMAOutOfRangeHandled);

      this.Shown += RecognitionFrm_Shown;

      string manualPath = string.Empty;
      if (StringHelper.compare(profileLanguage, "it", true))
      {
        manualPath = GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.getSpeechExecAppDirectoryForActualLanguage();
      }
      else
      {
        manualPath = GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.getSpeechExecAppDirectoryForCurrentDragonProfile(profileLanguage);
      }

      this.HelpWrapperObject = new HelpWrapper(manualPath, "SpeechExecRecognizer.chm");
      this.HelpID = 3;

      _onlineVM.EnableSpeechMikeSupport += (sender, args) =>
      {
                EnableSpeechMikeSupport?.Invoke(this, null);
      };

      _onlineVM.DisableSpeechMikeSupport += (sender, args) =>
      {
                DisableSpeechMikeSupport?.Invoke(this, null);
      };

      _frmRecognitionHelper = ObjectFactory.GetInstance<FrmRecognitionHelper>();
    }

    public event EventHandler EnableSpeechMikeSupport;

    public event EventHandler DisableSpeechMikeSupport;

    public event CancelEventHandler PreviewCancelDialog;
    public event Func<Form> ProvideTopMostFormInApplication;

    /// <summary>
    /// Initialize UI items
    /// </summary>
    private void customControlInitialize()
    {
      LogEnter("FrmRecognition", "customControlInitialize");
      _statusBar.StyleLibraryName = StyleConstants.NEWSTYLESET;
      _statusBar.StyleSetName = "ULTRASTATUSBAR";

      MinimumSize = new Size(785, 440);
    }

    private void _onlineVM_SMAOutOfRangeHandled(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "_onlineVM_SMAOutOfRangeHandled");
      try
      {
        if(!(_frmSpMikeOutOfRange == null))
        {
          _frmSpMikeOutOfRange.Close();
          _frmSpMikeOutOfRange = null;
        }
      }
      catch
      {
      }
    }

    private void _onlineVM_SMAOutOfRange(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "_onlineVM_SMAOutOfRange");
      try
      {
        if (_frmSpMikeOutOfRange == null)
        {
          var frmOutOfRange = _frmSpMikeOutOfRange = new FrmSpeechMikeOutOfRange();
          _frmSpMikeOutOfRange.TopMost = true; // don't love it, but it's the easiest way for it to work correctly 
          _frmSpMikeOutOfRange.ShowDialog(this);
          _frmSpMikeOutOfRange = null;
          frmOutOfRange.Dispose();
        }
      }
      catch
      {
      }
    }

    private void RecognitionFrm_Shown(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "RecognitionFrm_Shown");

      // The form is shown - bring it to focus
      this.BringToFront();
      this.Activate();

      _recControl.SetFocus();

      OnEnableSpeechMikeSupport();
    }

    /// <summary>
    /// We save all a document as Pause and finish form (if something is done in the document)
    /// </summary>
    private void _onlineVM_PreviewCancel(object sender, CancelEventArgs e)
    {
      LogEnter("FrmRecognition", "_onlineVM_PreviewCancel");
      PreviewCancelDialog?.Invoke(this, e);
    }

    /// <summary>
    /// Shows message box during stop task run
    /// </summary>
    void _onlineVM_PreviewStop(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "_onlineVM_PreviewStop");

      Point pLocation = _statusBar.PointToScreen(new Point(0, 0));
      var frmStopping = _frmStopping = new FrmStoppingRecognition(pLocation, _statusBar.Width, _statusBar.Height);

      _frmStopping.Shown += _frmStopping_Shown;
      _frmStopping.ShowDialog(this);
      frmStopping.Dispose();
    }

    private void _frmStopping_Shown(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "_frmStopping_Shown");

      try
      {
        _frmStopping.Shown -= _frmStopping_Shown;
      }
      catch
      {
      }

      //the form will not paint itself until all the code in the event has ended, so we have to use this, in order 
      //the message on the label in the _frmStopping to be presented to the user (otherwise it will be shown after 
      //the message was shown and closed automaticaly)
      _frmStopping.Update();

      _onlineVM.StopAsync();
    }

    private void _onlineVM_Stopped(object sender, EventArgs e)
    {
      LogEnter("FrmRecognition", "_onlineVM_Stopped");

      if(!(_frmStopping == null))
      {
        _frmStopping.Close();
        _frmStopping = null;
      }
    }

    /// <summary>
    /// Handling closing.
    /// </summary>
    private void RecognitionFrm_FormClosing(object sender, FormClosingEventArgs e)
    {
      LogEnter("FrmRecognition", "RecognitionFrm_FormClosing");
      bool canceled = _onlineVM.PerformCancel();

      e.Cancel = canceled;
    }

    /// <summary>
    /// Window procedure to handle shutdown message
    /// </summary>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
      // Normally, intercepting Windows messages is not the way to handle Form/Control/TextBox/etc.
      // Normally you use the event handlers that are provided for you. In this case, Microsoft has
      // provided a QueryEndSession event but failed to provide an EndSession event. The only documetation
      // I have found relies on WM_QUERYENDSESSION/WM_ENDSESSION to implement this functionality
      if (m.Msg == (int)Zentevik.GALNENIA.SpeechExec.Recognition.WinAPI.Message.QueryEndSession)
      {
        LogDebug("FrmRecognition.WndProc({0})", m.Msg);

        // we have received a shutdown message - ask the user whether they want to proceed or not
        if (CanProceedShutdown())
        {
          m.Result = (System.IntPtr)1; // false = don't cancel - proceed with shutdown
          DragonWrapper.KillDragon(0, false);
          this.Close(); // close and allow Windows to exit normally
        }
        else
        {
          m.Result = System.IntPtr.Zero; // halt the shutdown
        }
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    private bool CanProceedShutdown()
    {
      LogEnter("FrmRecognition", "CanProceedShutdown");
      bool canProceed = false;

      if (MessageBox.Show(SpExec.Core.UI.Resources.Strings.MESSAGE_CONFIRM_SYSTEM_SHUTDOWN,
                          SpExec.Core.UI.Resources.Strings.MESSAGE_TITLE_CONFIRM_SYSTEM_SHUTDOWN,
                          MessageBoxButtons.OKCancel,
                          MessageBoxIcon.Warning) == DialogResult.OK)
      {
        OnlineViewModel.Shutdown();
        canProceed = true;
      }

      return canProceed;
    }

    /// <summary>
    /// Called when event from online VM was raised. Form was closed because user
    /// clicked the Festsigen button.
    /// </summary>
    private void OnlineVM_FormFinish(FormFinishReason reason)
    {
      LogEnter("FrmRecognition", "OnlineVM_FormFinish");
      FinishReason = reason;

      if (FinishReason == FormFinishReason.Finish)
      {
        bool wordsAdded = false;

        //we show finish dialog only if the user selected not to do the export 
        //automatically and if the option of doing export is available.
        if (_exportOption == SRFinishExportMode.ShowDialog)
        {
          var viewModel = new FinishDialogViewModel();
          using (var finishRecognitionDlg = new FrmSrDictFinish(viewModel))
          {
            viewModel.ExportPath = _recControl.DocumentFilePath;
            finishRecognitionDlg.ShowInTaskbar = false;
            if (DialogResult.Cancel == finishRecognitionDlg.ShowDialog(this))
            {
              _finishReason = FormFinishReason.Cancel;
              OnEnableSpeechMikeSupport();
              return;
            }
            else
            {
              //retrieve the values from the finish dialog
              _doNotShowExportOptionAgain = viewModel.DoNotShowAgain;
              _exportOption = viewModel.SelectedExportOption.ID;
              _exportPath = viewModel.ExportPath;
            }
          }
        }

        string[] lstUnknownWords = null;

        if (IsAdaptationEnabled)
        {
          try
          {
            lstUnknownWords = _adaptationManager.GetUnknownWordsForCurrentProfile(_recControl.Text);
          }

          catch (AdaptationBaseException ex)
          {
            MessageBox.Show(ex.LocalizedMessage, RecognitionUIErrorStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          if (!(lstUnknownWords == null || lstUnknownWords.Length == 0))
          {
            DSUnknownWords dsUnknownWords = new DSUnknownWords();
            dsUnknownWords.UnknownWords.AddWords(lstUnknownWords);

            using (var addUnknownWordsDlg = VocabularyExtension = new FrmAddUnknownWords(dsUnknownWords))
            {
              if (VocabularyExtension.ShowDialog(this) == DialogResult.OK)
              {
                wordsAdded = true;
                SelectedUnknownWords = VocabularyExtension.SelectedUnknownWords;
              }
            }
            VocabularyExtension = null;
          }

          PerformAfterFinishSteps(wordsAdded);
        }
      }

      _recControl.StoreText();

      FormClose();
    }

    /// <summary>
    /// Add unknown words to the current Dragon profile
    /// </summary>
    private void AddUnknownWords()
    {
      LogEnter("FrmRecognition", "AddUnknownWords");

      //make sure that the name of the current user is up to date before we do something with the profile
      SingletonManager.DragonWrapper.CheckDragonProfileChanged();

      DSUnknownWords.UnknownWordsRow[] filteredWords = SelectedUnknownWords;

      //convert the words to vocabulary entries
      List<VocabularyEntry> wordsToBeAdded = new List<VocabularyEntry>();
      foreach (var word in filteredWords)
      {
        wordsToBeAdded.Add(new VocabularyEntry(word.WrittenForm, word.SpokenForm));
      }

      _adaptationManager.AddUnknownWordsToCurrentProfile(wordsToBeAdded.ToArray());
    }

    private void PerformAfterFinishSteps(bool addUnknownWords)
    {
      LogEnter("FrmRecognition", "PerformAfterFinishSteps", "{0}", addUnknownWords);
      //First make the form to draw itself completely, so the content of the rtf text box is 
      //up to date (when opened via FrmEdit, paint event not yet happened and the rtf text box 
      //was empty when the finish code is used). That is the reason why the rest of the code 
      //runs after the pain event.
      this.Refresh();

      using (VocabularyExtensionProgress = new FrmProgress())
      {
        VocabularyExtensionProgress.IsProgressVisible = false;
        VocabularyExtensionProgress.IsCancelVisible = false;

        if (addUnknownWords)
        {
          _frmRecognitionHelper.UpdateProgressTextToVocabularyExtension(VocabularyExtensionProgress);
        }
        else
        {
          _frmRecognitionHelper.UpdateProgressTextToLMAdaptation(VocabularyExtensionProgress);
        }

        // Finish logic runs in the event SecondPaint so that logic will run after progress form is shown.
        VocabularyExtensionProgress.SecondPaint += (a, b) =>
        {
          bool bErrorOccured = false;
          try
          {
            bool backupCompleted = false;

            if (addUnknownWords)
            {
              try
              {
                _frmRecognitionHelper.PerformBackupCurrentProfile(VocabularyExtensionProgress);
                backupCompleted = true;
              }
              catch
              {
                backupCompleted = false;
                //Vocabulary extension failure is a critical entity
                throw;
              }

              _frmRecognitionHelper.UpdateProgressTextToVocabularyExtension(VocabularyExtensionProgress);

              //Possible exceptions are handled in block for Language model adaptation
              AddUnknownWords();
            }

            //if VE did not occurred or did not need, the backup should be done
            if (!backupCompleted)
            {
              try
              {
                _frmRecognitionHelper.PerformBackupCurrentProfile(VocabularyExtensionProgress);
                backupCompleted = true;
              }
              catch
              {
                backupCompleted = false;
                //Backup failure is a critical entity
                throw;
              }
            }

            _frmRecognitionHelper.UpdateProgressTextToLMAdaptation(VocabularyExtensionProgress);

            //throws LanguageModelAdaptationException, ProfileBackupException
            _frmRecognitionHelper.StartLMAdaptation(_onlineVM);
            
            //if backup done, we should clean the backup files in Dragon directories
            if (backupCompleted)
            {
              _frmRecognitionHelper.PerformBackupCleanup();
            }
          }

          catch (ProfileBackupException bex)
          {
            Zentevik.GALNENIA.SpeechExec.Trace.LogError(bex);
            VocabularyExtensionProgress.Visible = false;
            MessageBox.Show(this, bex.LocalizedMessage, SRUIStrings.TITLE_PROFILE_BACKUP_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          catch (CurrentUserBackupImportFailedException bclex)
          {
            Zentevik.GALNENIA.SpeechExec.Trace.LogError(bclex);
            VocabularyExtensionProgress.Visible = false;
            MessageBox.Show(this, bclex.LocalizedMessage, SRUIStrings.TITLE_PROFILE_BACKUP_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          catch (ProfileCleanupException cex)
          {
            Zentevik.GALNENIA.SpeechExec.Trace.LogError(cex);
            VocabularyExtensionProgress.Visible = false;
            MessageBox.Show(this, cex.LocalizedMessage, SRUIStrings.TITLE_PROFILE_CLEANUP_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          catch (AdaptationAddWordsException awex)
          {
            Zentevik.GALNENIA.SpeechExec.Trace.LogError(awex);
            bErrorOccured = true;

            string message = awex.LocalizedMessage;
            if (awex.InnerException != null && !string.IsNullOrEmpty(awex.InnerException.Message))
            {
              message = string.Format("{0}\n\n({1})", message, awex.InnerException.Message);
            }

            VocabularyExtensionProgress.Visible = false;
            MessageBox.Show(this, message, SRUIStrings.TITLE_VOCABULARY_EXTENSION_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          //Generic exception of LMA, DGSDKException has InnerException
          catch (Exception ex)
          {
            Zentevik.GALNENIA.SpeechExec.Trace.LogError(ex);
            bErrorOccured = true;
            VocabularyExtensionProgress.Visible = false;

            LanguageModelAdaptationException lmaex = ex as LanguageModelAdaptationException;

            string message = SRUIStrings.TEXT_LM_ADAPT_FAILED_GENERIC;

            if (lmaex != null)
            {
              message = lmaex.LocalizedMessage;
            }

            if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
              message = string.Format("{0}\n\n({1})", message, ex.InnerException.Message);
            }

            MessageBox.Show(this, message, SRUIStrings.TITLE_LM_ADAPT_FAILED, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          }

          finally
          {
            /*
              if error occured during the LMA, we should try to restore
              the backup file and ping Dragon to resync datadir 
              and make dialog instance of Dragon run well after this.

              Business case was that LMA try to adapt new profile.
              We found the issue that Dragon was corrupted during updating 
              the user's data after LMA fails. (So we changed the bug with the data adaptation 
              under Windows 10 to bug in Dragon SDK. It is still failm)
              The fix supposes that when LMA adaptation ends with exception, user
              profile should be restored to make him able to continue.
              Of cause, restored profile does not contain phrase entered during the session.

              The fix require also some corrections of Dictate, but it was done
              in Phase 2.
            */
            if (bErrorOccured)
            {
              new DragonPinger().PingDragon();

              if (DragonInitializeMarker.DragonSubSytemCrashed)
              {
                // Dragon has crashed. Need to restore the profile backup.
                try
                {
                  SingletonManager.DragonProfileManager.RestoreCurrentProfile();
                }
                catch (ProfileRestoreException pex)
                {
                  MessageBox.Show(pex.LocalizedMessage, RecognitionUIErrorStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                catch (CurrentUserBackupImportFailedException bclex)
                {
                  MessageBox.Show(bclex.LocalizedMessage, RecognitionUIErrorStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

              }
            }

            VocabularyExtensionProgress.Close();
          }
        };

        VocabularyExtensionProgress.ShowDialog(this);
        VocabularyExtensionProgress = null;
      }
    }

    /// <summary>
    /// Save Quick Commands Panel Info to the local preferences. This only happens if the
    /// quick commands panel is enabled
    /// </summary>
    private void StoreQuickCommandsPanelInfoInLocalPreferences()
    {
      LogEnter("FrmRecognition", "StoreQuickCommandsPanelInfoInLocalPreferences");

      if (_recControl.IsQuickCommandsPanelEnabled)
      {
        SplitterUIItem item = _recControl.QuickCommandsPanelInfo;
        LocalPreferencesManager.I.storeUIItemInfo((int)fromSRDialogSection.crdSRWindow, "SR_QUICK_COMMANDS_PANEL", item.Visible);
        LocalPreferencesManager.I.storeUIItemInfoWithWidth((int)fromSRDialogSection.crdSRWindow, "SR_QUICK_COMMANDS_PANEL", item.Width);
      }
    }

    /// <summary>
    /// Load Quick Commands Panel Info from the local preferences. This only happens if the
    /// quick commands panel is enabled
    /// </summary>
    private void LoadQuickCommandsPanelInfoFromLocalPreferences()
    {
      LogEnter("FrmRecognition", "LoadQuickCommandsPanelInfoFromLocalPreferences");

      if (_recControl.IsQuickCommandsPanelEnabled)
      {
        UIItemInfo item = LocalPreferencesManager.I.loadUIItemInfo((int)fromSRDialogSection.crdSRWindow, "SR_QUICK_COMMANDS_PANEL");
        UIItemInfoWithWidth itemWithWidth = LocalPreferencesManager.I.loadUIItemInfoWithWidth((int)fromSRDialogSection.crdSRWindow, "SR_QUICK_COMMANDS_PANEL");
        if (item != null && itemWithWidth != null)
          _recControl.QuickCommandsPanelInfo = new SplitterUIItem(item.Visible, itemWithWidth.Width);
      }
    }

    /// <summary>
    /// Returns the online view model of the recognition
    /// </summary>
    public OnlineViewModel OnlineViewModel
    {
      get { return _onlineVM; }
    }
    /// <summary>
    /// The reason why the Recognition form was finished.
    /// </summary>
    public FormFinishReason FinishReason
    {
      get { return _finishReason; }
      private set { _finishReason = value; }
    }

    /// <summary>
    /// The current cursor position in the rtf text box
    /// </summary>
    public int CursorPosition
    {
      get{ return _cursorPosition; }
      set
      {
        _cursorPosition = value;
        _recControl.CursorPosition = value;
      }
    }

    /// <summary>
    /// Gives as the rtf text from the Rich document
    /// </summary>
    public string RTF
    {
      get { return _recControl.RTFText; }
    }

    /// <summary>
    /// Gives as the plain text from the Rich document
    /// </summary>
    public string PlainText
    {
      get { return _recControl.PlainText; }
    }

    /// <summary>
    /// The flag "do not show dialog again" from the finish Document dialog
    /// </summary>
    public bool DoNotShowExportOptionAgain
    {
      get { return _doNotShowExportOptionAgain; }
    }

    /// <summary>
    /// User selected export option
    /// </summary>
    public SRFinishExportMode ExportOption
    {
      get { return _exportOption; }
      set { _exportOption = value; }
    }

    /// <summary>
    /// Path used for exporting the selected document
    /// </summary>
    public string ExportPath
    {
      get { return _exportPath; }
    }

    public FrmAddUnknownWords VocabularyExtension { get; private set; }
    public FrmProgress VocabularyExtensionProgress { get; private set; }

    internal Form RaiseProvideTopMostFormInApplication()
    {
        return ProvideTopMostFormInApplication?.Invoke();
    }

    /// <summary>
    /// Applies hotkeys for commands.
    /// </summary>
    public void ApplyHotkeys(HotkeyItem[] hotkeys)
    {
      LogEnter("FrmRecognition", "ApplyHotkeys");
      _recControl.ApplyHotkeys(hotkeys);
    }

    /// <summary>
    /// Refresh data for SpeechMike visible scope
    /// </summary>
    private void OnEnableSpeechMikeSupport()
    {
      LogEnter("FrmRecognition", "OnEnableSpeechMikeSupport");
      this.EnableSpeechMikeSupport?.Invoke(this, null);

      _onlineVM.StartActionTimer();
    }

    /// <summary>
    /// Form closing - support iteself and commit what viewmodel wants
    /// </summary>
    private void FormClose()
    {
      LogEnter("FrmRecognition", "FormClose");
      _cursorPosition = _recControl.CursorPosition;

      UnregisterEvents();

      StoreQuickCommandsPanelInfoInLocalPreferences();

      this.Hide();
    }

    /// <summary>
    /// Initializes UI based on the parameter passed to the dialog
    /// </summary>
    public void InitializeUI(bool simple)
    {
      LogEnter("FrmRecognition", "InitializeUI", "{0}", simple);
		
      _onlineVM.PreviewStopRecord += new EventHandler(_onlineVM_PreviewStop);

      _isSimple = simple;
      _recControl.InitUI(_isSimple);

      LoadQuickCommandsPanelInfoFromLocalPreferences();

      _finishReason = FormFinishReason.Cancel;
    }

    /// <summary>
    /// Unregister events
    /// </summary>
    public void UnregisterEvents()
    {
      LogEnter("FrmRecognition", "UnregisterEvents");

      try
      {
        _onlineVM.PreviewStopRecord -= new EventHandler(_onlineVM_PreviewStop);
      }
      catch
      {
      }

      try
      {
        this.FormClosing -= new FormClosingEventHandler(RecognitionFrm_FormClosing);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Sets the form title
    /// </summary>
    /// <param name="draFilePath"></param>
    /// <param name="documentFilePath"></param>
    public void SetFormTitle(string draFilePath, string documentFilePath)
    {
      LogEnter("FrmRecognition", "SetFormTitle", "{0}, {1}", draFilePath, documentFilePath);
      string draFileName = Path.GetFileName(draFilePath);
      string documentFileName = Path.GetFileName(documentFilePath);

      Text = String.Format(SRUIStrings.TEXT_SPEECHEXEC_RECOGNITION_FILENAMES, draFileName, documentFileName);
    }

    /// <summary>
    /// Sets the text to the status bar
    /// </summary>
    /// <param name="text"></param>
    public void SetStatusbarText(string text)
    {
      LogEnter("FrmRecognition", "SetStatusbarText", "{0}", text);
      if (this.InvokeRequired)
      {
        this.Invoke(new TemplatedVoidDelegate<System.String>(SetStatusbarText), text);
        return;
      }
      _statusBar.Panels["Status"].Text = text;

      _statusBar.Update();
    }

    /// <summary>
    /// Sets the text to the status bar
    /// </summary>
    /// <param name="text"></param>
    public void SetAuthorText(string text)
    {
      LogEnter("FrmRecognition", "SetAuthorText", "{0}", text);
      if (this.InvokeRequired)
      {
        this.Invoke(new TemplatedVoidDelegate<System.String>(SetAuthorText), text);
        return;
      }
      _statusBar.Panels["Author"].Text = text;

      _statusBar.Update();
    }

    /// <summary>
    /// Help for automation testing.
    /// </summary>
    /// <returns> Status bar's text</returns>
    public string GetStatusbarText()
    {
      LogEnter("FrmRecognition", "GetStatusbarText");
      if (this.InvokeRequired)
      {
        return (string)this.Invoke(new TemplatedEmptyDelegate<System.String>(GetStatusbarText));
      }
      return _statusBar.Panels["Status"].Text;
    }

    /// <summary>
    /// Overrides the ShowDialog to inject event to handle dialog closing
    /// </summary>
    /// <param name="owner"></param>
    /// <returns></returns>
    public override DialogResult ShowDialog(IWin32Window owner)
    {
      LogEnter("FrmRecognition", "ShowDialog");
      this.FormClosing += new FormClosingEventHandler(RecognitionFrm_FormClosing);
      return base.ShowDialog(owner);
    }
  }
}
