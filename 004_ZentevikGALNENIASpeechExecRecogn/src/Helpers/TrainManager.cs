/*
 * Runs Dragon profile training and microphone audio setup from a single shared instance. Both
 * flows subscribe to the wrapper's DialogClosed event, start the wrapper's dialog, and then show a
 * modal progress box held in _trainingForm; the handler unsubscribes itself and closes that box,
 * which ends ShowDialog, after which the user profile is saved. Closing goes through one method
 * that tolerates repeat calls and marshals to the box's UI thread, so the handler and each finally
 * block can all call it. Training runs only after an optional cancelable preview, a successful
 * engine initialization and, for dictation sources other than 8 and 12, a confirmed calibration.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using SpExec.Core.UI;
using SpExec.Core.UI.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers
{
  public class TrainManager
  {
    /// <summary>
    /// Singleton instance.
    /// </summary>
    private static TrainManager _instance;

    #region Private fields

    /// <summary>
    /// Profile from the latest TrainUser call, handed to the engine initialization; it is not
    /// cleared afterwards.
    /// </summary>
    private DragonProfile _dragonProfile;

    /// <summary>
    /// Modal progress box of the flow now running; null when none is shown, which is what makes
    /// closing it twice harmless.
    /// </summary>
    private FrmCloseMessageBox _trainingForm;

    #endregion

    #region Public Event

    /// <summary>
    /// Event for notifying starting point of Train user application.
    /// </summary>
    public event Action<CancelEventArgs> TrainUserStartingPreview;

    #endregion

    #region Protected constructors

    /// <summary>
    /// Private so the only instance is the one built by the static constructor and exposed by I.
    /// </summary>
    private TrainManager()
    {
    }

    static TrainManager()
    {
      _instance = new TrainManager();
    }

    #endregion

    #region Types and constants

    private static bool _requiresDragonUserChange = false;
    private static string _errorLocalizedMessage = string.Empty;

    #endregion

    #region Public Operational Methods

    public void TrainUser(IWindow parent, DragonProfile profile)
    {
      TrainUser(parent, profile, null);
    }

    public void TrainUser(IWindow parent, DragonProfile profile, VoidDelegate linkClickedCallback)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(TrainUser), "profile: {0}", profile);

      try
      {
        // A subscriber that sets Cancel stops training before the profile is stored or the engine
        // is touched.
        if (TrainUserStartingPreview != null)
        {
          var cancelEventArgs = new CancelEventArgs();
          TrainUserStartingPreview.Invoke(cancelEventArgs);
          if (cancelEventArgs.Cancel) return;
        }

        // Set _dragonProfile for later use.
        _dragonProfile = profile;

        // Check if Dragon engine is initialized.

        if (RecognitionHelper.InitializeDragonWithProgress(_dragonProfile, RecognitionHelper.InitializingFor.TrainProfile))
        {
          // These dictation sources skip the microphone calibration check.
          bool cancel = false;
          if (profile.DictationSource == 8 || profile.DictationSource == 12)
          {
            // Despite its name, cancel true means training proceeds; it is false only when
            // calibration is still missing after the prompt.
            cancel = true;
          }
          else
          {
            cancel = IsAudioSetupForOpenedProfile(parent);
          }

          if (cancel)
          {
            // Attach to dragonwrapper.dialogclosed and close up the audio setup dialog once that fires.
            SingletonManager.DragonWrapper.DialogClosed += DragonWrapper_DialogClosed;

            _trainingForm = new FrmCloseMessageBox();
            _trainingForm.Title = RecognitionErrorStrings.DRAGON_DIALOG_GENERAL_TRAINING;
            _trainingForm.Message = RecognitionErrorStrings.DRAGON_GENERAL_TRAINING_IN_PROGRESS;
            _trainingForm.ButtonText = CommonStrings.CLOSE;

            //Call DLL to train user
            SingletonManager.DragonWrapper.TrainUser(parent);

            // ShowDialog blocks until the box is closed, by its own button or by
            // DragonWrapper_DialogClosed, so saving and marking the profile trained come only
            // after that.
            _trainingForm.ShowDialog(parent);

            //After train user finished, will call save user to save contents to disk.
            SingletonManager.DragonWrapper.SaveUser();

            // Mark the profile as trained.
            SingletonManager.DragonProfileManager.UpdateIsTrained(profile.RoamingFolderPath, profile.UserName, profile.DictationSource);
          }
        }
        else
        {
          // A failed restore gets a plain error box; any other initialization failure gets the
          // dialog with a troubleshooting link.
          if (RecognitionHelper.LastException is ProfileRestoreException)
          {
            MessageBox.Show(parent, RecognitionHelper.ErrorLocalizedMessage, Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
          {
            FrmMessageWithLink.ShowErrorWithTroubleshootingLink(RecognitionHelper.ErrorLocalizedMessage, parent, linkClickedCallback);
          }
          // Cleared so a later failure check does not see this exception.
          RecognitionHelper.LastException = null;
        }
      }
      finally
      {
        // Close training-audio-setup form if still active.
        CloseTrainingAudioSetupForm();
      }
    }

    /// <summary>
    /// Detaching first means each subscription made by TrainUser or RunAudioSetupForOpenedUser
    /// fires once; an exception while detaching is ignored so the box still gets closed.
    /// </summary>
    private void DragonWrapper_DialogClosed(RecognitionState state)
    {
      try
      {
        SingletonManager.DragonWrapper.DialogClosed -= DragonWrapper_DialogClosed;
      }
      catch
      {
      }

      CloseTrainingAudioSetupForm();
    }

    private void CloseTrainingAudioSetupForm()
    {
      Trace.LogEnter(nameof(TrainManager), nameof(CloseTrainingAudioSetupForm));
      // Close training-audio-setup form if still active.
      if (_trainingForm != null)
      {
        // When called off the box's UI thread, the method re-enters itself through Invoke on that
        // thread and returns.
        if (_trainingForm.InvokeRequired)
        {
          _trainingForm.Invoke(new VoidDelegate(CloseTrainingAudioSetupForm), (object[])null);
          return;
        }
        // else...
        _trainingForm.Close();
        // Clearing the field makes later calls, such as the one in each finally block, do nothing.
        _trainingForm = null;
      }
    }

    /// <summary>
    /// Same subscribe, start, show-modal, close order as training; the profile is saved only if the
    /// wrapper reports it calibrated once the box is closed, so nothing is saved while calibration
    /// is still missing.
    /// </summary>
    public virtual void RunAudioSetupForOpenedUser(IWindow parent)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(RunAudioSetupForOpenedUser));
      try
      {
        SingletonManager.DragonWrapper.DialogClosed += DragonWrapper_DialogClosed;
        _trainingForm = new FrmCloseMessageBox();
        _trainingForm.Title = RecognitionErrorStrings.DRAGON_DIALOG_AUDIO_SETUP;
        _trainingForm.Message = RecognitionErrorStrings.DRAGON_AUDIO_SETUP_IN_PROGRESS;
        _trainingForm.ButtonText = CommonStrings.CLOSE;

        //Call DLL to setup Audio
        SingletonManager.DragonWrapper.RunAudioSetupForOpenedUser(parent);

        _trainingForm.ShowDialog(parent);

        //After run audio setup finished, will call save user to save contents to disk.
        if (SingletonManager.DragonWrapper.IsAudioSetUpForOpenedProfile())
        {
          SingletonManager.DragonWrapper.SaveUser();
        }
      }
      finally
      {
        CloseTrainingAudioSetupForm();
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Each of these handlers only detaches itself from OnlineRecognizerModel.I, so it acts at most
    /// once per subscription, and ignores any failure while detaching.
    /// </summary>
    void OnlineModel_Initialized(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(OnlineModel_Initialized));

      try
      {
        OnlineRecognizerModel.I.Initialized -= OnlineModel_Initialized;
      }
      catch
      {
      }
    }

    void OnlineModel_PreviewUserChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(OnlineModel_PreviewUserChanged));

      try
      {
        OnlineRecognizerModel.I.PreviewUserChanged -= OnlineModel_PreviewUserChanged;
      }
      catch
      {
      }
    }

    void OnlineModel_UserChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(OnlineModel_UserChanged));

      try
      {
        OnlineRecognizerModel.I.UserChanged -= OnlineModel_UserChanged;
      }
      catch
      {
      }
    }
    #endregion

    #region other public functions

    /// <summary>
    /// Asks the wrapper directly; nothing is cached here.
    /// </summary>
    public bool IsProfileTrained(string userPath, string user, int dictationSource)
    {
      Trace.LogEnter(nameof(TrainManager), nameof(IsProfileTrained));
      return SingletonManager.DragonWrapper.IsProfileTrained(userPath, user, dictationSource);
    }

    /// <summary>
    /// Checks if the profile is calibrated. The user will be sugesstted to run "setup microphone" automatically.
    /// User can decide whether to continue or run the wizard.
    /// </summary>
    /// <param name="parent">The parent form</param>
    /// <returns>Is the profile calibrated?</returns>
    public bool IsAudioSetupForOpenedProfile(IWindow parent)
    {
      Trace.LogEnter(nameof(TrainManager), "IsAudioSeUpForOpenedProfile");
      // Prompts only when the open profile is uncalibrated; Yes runs audio setup, No skips it. The
      // state is read again afterwards, so No, or a setup that does not calibrate, returns false
      // and TrainUser then skips training.
      if (!SingletonManager.DragonWrapper.IsAudioSetUpForOpenedProfile() 
          && DialogResult.Yes == MessageBox.Show(parent, RecognitionErrorStrings.DRAGON_USER_IS_NOT_CALIBRATED
                           , CommonStrings.WARNING, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
      {
        RunAudioSetupForOpenedUser(parent);
      }
      return SingletonManager.DragonWrapper.IsAudioSetUpForOpenedProfile();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Built eagerly in the static constructor, so every caller shares one instance and its
    /// _trainingForm.
    /// </summary>
    public static TrainManager I
    {
      get
      {
        return _instance;
      }
    }

    #endregion
  }
}
