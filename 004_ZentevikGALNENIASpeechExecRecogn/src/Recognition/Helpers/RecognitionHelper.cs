/*
 * Starts the speech engine, opens Dragon profiles and dictations, and handles audio for the
 * recognition UI. Each long operation creates one shared progress dialog, attaches a SecondPaint
 * handler that does the slow work once the dialog is painted, shows it modally, then disposes and
 * clears it in a finally block. Handlers or completion events close the dialog with OK or Cancel,
 * and the public method turns that DialogResult into its return value. Failures caught while
 * opening a profile are kept in LastException for ErrorLocalizedMessage. A stored AudioManager
 * backs the SmAudio calls that detect spoken instructions and split them out of a dictation.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Zentevik.GALNENIA.SpeechExec.AudioManager;
    using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Offline;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Offline.Adaptation;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
    using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;

    public sealed class RecognitionHelper
    {
        /// <summary>
        /// Set when the profile in use differs from the requested one. When true,
        /// OnlineModel_Initialized leaves the dialog open so that OnlineModel_UserChanged closes it
        /// after the profile has been opened.
        /// </summary>
        static bool _requiresDragonUserChange;
        /// <summary>
        /// Captured after the stop pass from the model's IsInitialized; OpenUser subscribes to the
        /// Initialized event only when this is true.
        /// </summary>
        static bool _requiresDragonInitializing;
        /// <summary>
        /// Written by CloseProgressForm (or the setter) and read by ErrorLocalizedMessage; stays
        /// null until a profile-opening failure is recorded.
        /// </summary>
        static Exception _lastException;
        /// <summary>
        /// Set by Initialize and cleared by DeinitSmAudio; while null, SmAudio returns null and the
        /// spoken-instruction methods do nothing.
        /// </summary>
        static AudioManager _audioManager;
        /// <summary>
        /// Holds the path for OpenDraFile, because a SecondPaint handler receives only sender and
        /// event args.
        /// </summary>
        static string _draPath = string.Empty;

        /// <summary>
        /// Shared by the public methods and every handler; it is null outside an operation, and the
        /// handlers that dereference it without a check rely on being called while a dialog exists.
        /// </summary>
        static FrmInitSREngine _frmProgress;

        /// <summary>
        /// Only selects the dialog title in InitializeDragonWithProgress; any value outside these
        /// four makes that method throw NotImplementedException.
        /// </summary>
        public enum InitializingFor
        {
            Recognition = 0,
            Playback = 1,
            DictStateChange = 2,
            TrainProfile = 3,
        }

        public static Exception LastException
        {
            get
            {
                return _lastException;
            }

            set
            {
                _lastException = value;
            }
        }

        public static string ErrorLocalizedMessage
        {
            get
            {
                // With no recorded failure, the message is an empty string rather than null.
                if (_lastException == null)
                {
                    return "";
                }

                // Priority order: a non-empty localized message first, then the generic
                // invalid-profile text for DragonUserOpenException, then the plain exception
                // message.
                if (_lastException is SpeechExecLocalizedException && !string.IsNullOrEmpty((_lastException as SpeechExecLocalizedException).LocalizedMessage))
                {
                    return (_lastException as SpeechExecLocalizedException).LocalizedMessage;
                }
                else if (_lastException is DragonUserOpenException)
                {
                    return SRUIStrings.MESSAGE_ERROR_DRAGON_PROFILE_INVALID_CHECK_GENERAL_SETTINGS;
                }

                return _lastException.Message;
            }
        }

        public static SmAudioClass SmAudio
        {
            get
            {
                // Null until Initialize has supplied an AudioManager.
                if (_audioManager != null)
                {
                    return _audioManager.SmAudio;
                }

                return null;
            }
        }

        public static bool IsRecognitionCorrectionVisible { get; set; }

        public static bool IsOnlineRecognitionVisible { get; set; }

        static void OnlineModel_PreviewUserChanged(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionHelper", "OnlineModel_PreviewUserChanged");

            // Changes only the dialog label and assumes the dialog currently exists.
            _frmProgress.LabelText = SRUIStrings.TEXT_OPENING_DRAGON_PROFILE;
        }

        private static void OnlineModel_UserChanged(object sender, EventArgs e)
        {
            // The event can arrive on a non-UI thread; the call is re-sent through Invoke and the
            // handler runs again on the dialog's thread.
            if (_frmProgress != null && _frmProgress.InvokeRequired)
            {
                _frmProgress.Invoke(new TemplatedVoidTwoParamsDelegate<object, EventArgs>(RecognitionHelper.OnlineModel_UserChanged), sender, e);
                return;
            }

            Trace.LogEnter("RecognitionHelper", "OnlineModel_UserChanged");

            try
            {
                // Unsubscribing here means one OpenUser pass closes the dialog at most once.
                // Removal is best effort, so errors are ignored.
                OnlineRecognizerModel.I.UserChanged -= OnlineModel_UserChanged;
            }
            catch { }

            if (_frmProgress != null)
            {
                try
                {
                    _frmProgress.SecondPaint -= OpenUser;
                }
                catch { }

                // OK is what InitializeDragonWithProgress reads as success after the
                // profile-opening pass.
                _frmProgress.DialogResult = DialogResult.OK;
                _frmProgress.Close();
            }
        }

        private static void DragonStopper_Stopped()
        {
            // Reached either from the DragonRecordingStopped event, possibly on another thread, or
            // directly from StopDragon when stopping fails. Either way the stop pass ends with OK
            // and the caller continues.
            if (_frmProgress != null && _frmProgress.InvokeRequired)
            {
                _frmProgress.Invoke(new Action(RecognitionHelper.DragonStopper_Stopped));
                return;
            }

            Trace.LogEnter("RecognitionHelper", "DragonStopper_Stopped");

            try
            {
                SingletonManager.DragonWrapper.DragonStopper.DragonRecordingStopped -= DragonStopper_Stopped;
            }
            catch { }

            if (_frmProgress != null)
            {
                try
                {
                    _frmProgress.SecondPaint -= StopDragon;
                }
                catch { }

                _frmProgress.DialogResult = DialogResult.OK;
                _frmProgress.Close();
            }
        }

        private static void OnlineModel_Initialized(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionHelper", "OnlineModel_Initialized");

            try
            {
                // This handler is not marshalled to the UI thread; it detaches itself so it runs
                // once per subscription.
                OnlineRecognizerModel.I.Initialized -= OnlineModel_Initialized;
            }
            catch { }

            // When a profile change is pending, the dialog stays open until
            // OnlineModel_UserChanged closes it after the new profile has been opened.
            if ((!_requiresDragonUserChange) && null != _frmProgress)
            {
                _frmProgress.DialogResult = DialogResult.OK;
                _frmProgress.Close();
            }
        }

        private static void StopDragon(object sender, EventArgs e)
        {
            // Detached first so a later repaint of the same dialog does not start another stop.
            try
            {
                _frmProgress.SecondPaint -= StopDragon;
            }
            catch { }

            try
            {
                // Subscribing before Stop ensures a stopped event raised during the Stop call
                // still closes the dialog. Update repaints the label before the blocking call.
                SingletonManager.DragonWrapper.DragonStopper.DragonRecordingStopped += DragonStopper_Stopped;
                _frmProgress.Update();
                SingletonManager.DragonWrapper.DragonStopper.Stop();
            }
            catch (Exception ex)
            {
                // On failure the completion handler is called directly, so the modal dialog still
                // closes with OK.
                Trace.LogError(ex);
                DragonStopper_Stopped();
            }
        }

        private static void OpenUser(object sender, EventArgs e)
        {
            // Second-pass SecondPaint handler. It initializes the engine, restores the current
            // profile and opens the user, in that order. Completion events are wired before those
            // calls so that none is missed.
            Trace.LogEnter("RecognitionHelper", "OnlineProgressForm_SecondPaint");

            try
            {
                _frmProgress.SecondPaint -= OpenUser;
            }
            catch { }

            _frmProgress.Update();

            try
            {
                // The profile-change flag is re-read only while the Dragon subsystem is not marked
                // initialized; otherwise the value computed in InitializeDragonWithProgress
                // stands.
                if (!DragonInitializeMarker.IsInitialized)
                {
                    _requiresDragonUserChange = OnlineRecognizerModel.I.IsUsedDragonProfileChanged;
                }

                if (_requiresDragonInitializing)
                {
                    OnlineRecognizerModel.I.Initialized += OnlineModel_Initialized;
                }

                if (_requiresDragonUserChange)
                {
                    OnlineRecognizerModel.I.UserChanged += OnlineModel_UserChanged;
                }

                // 1. initialize Dragon
                OnlineRecognizerModel.I.Initialize();

                // 2. restore profile
                try
                {
                    SingletonManager.DragonProfileManager.RestoreCurrentProfile();
                }
                catch (ProfileRestoreException prex)
                {
                    // A non-fatal restore problem only shows a warning over the dialog and the
                    // user is still opened. Fatal ones go to the outer handler.
                    if (prex.IsFatalError)
                    {
                        throw;
                    }

                    MessageBox.Show(_frmProgress, prex.LocalizedMessage, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (CurrentUserBackupImportFailedException ex)
                {
                    throw ex;
                }

                // 3. open user
                OnlineRecognizerModel.I.OpenUser();
            }
            catch (ProfileRestoreException prex)
            {
                // Each of these failures closes the dialog with Cancel and records the exception.
                // Exception types not listed here are not caught in this method.
                CloseProgressForm(prex);
            }
            catch (CurrentUserBackupImportFailedException cubx)
            {
                CloseProgressForm(cubx);
            }
            catch (DragonUserOpenException duox)
            {
                CloseProgressForm(duox);
            }
            catch (DragonBaseException de)
            {
                CloseProgressForm(de);
            }
        }

        /// <summary>
        /// Detaches both completion handlers so a later engine event does not act on this dialog.
        /// It then closes with Cancel, which makes the caller return false, and stores the
        /// exception for ErrorLocalizedMessage.
        /// </summary>
        private static void CloseProgressForm(SpeechExecLocalizedException ex)
        {
            try
            {
                OnlineRecognizerModel.I.Initialized -= OnlineModel_Initialized;
            }
            catch { }

            try
            {
                OnlineRecognizerModel.I.UserChanged -= OnlineModel_UserChanged;
            }
            catch { }

            _frmProgress.DialogResult = DialogResult.Cancel;
            _frmProgress.Close();
            _lastException = ex;
        }

        /// <summary>
        /// Open dictation.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args">   The args. </param>
        internal static void OpenDraFile(object sender, EventArgs args)
        {
            // Detaches itself before working so a repaint cannot open the dictation twice. Any
            // exception is logged and turns into Cancel, and the finally block closes the dialog
            // in every case so ShowDialog returns.
            Trace.LogEnter("RecognitionHelper", "OpenDraFile");

            try
            {
                _frmProgress.SecondPaint -= OpenDraFile;
                _frmProgress.Update();
                OnlineRecognizerModel.I.OpenDictation(_draPath);
                _frmProgress.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                _frmProgress.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                _frmProgress.Close();
            }
        }

        /// <summary>
        /// Opens the specified Dragon dictation with a progress form.
        /// </summary>
        /// <param name="draPath">Path to the Dragon dictation to be opened.</param>
        public static bool OpenDraFileWithProgress(string draPath)
        {
            // The result is true only when OpenDictation completed without throwing. Exceptions
            // from setting up the dialog propagate after the finally block has disposed it.
            Trace.LogEnter("RecognitionHelper", "OpenDraFileWithProgress", "draPath: {0}", draPath);

            _draPath = draPath;
            bool initSuccess = false;

            try
            {
                if (_frmProgress == null)
                {
                    _frmProgress = new FrmInitSREngine();
                }

                // Change header
                _frmProgress.FormText = SRUIStrings.TEXT_OPENING_DRAGON_DICTATION;

                _frmProgress.LabelText = string.Format(SRUIStrings.TEXT_OPENING_SOMETHING, Path.GetFileName(draPath));

                // Set SecondPaint event
                _frmProgress.SecondPaint += OpenDraFile;
                // Blocks until OpenDraFile closes the dialog.
                _frmProgress.ShowDialog(Form.ActiveForm);
                initSuccess = _frmProgress.DialogResult == DialogResult.OK;
            }
            finally
            {
                // Disposing and clearing the field makes the next operation create a fresh dialog.
                if (_frmProgress != null)
                {
                    _frmProgress.Dispose();
                }

                _frmProgress = null;
            }

            return initSuccess;
        }

        /// <summary>
        /// Initializes and opens a Dragon profile with a progress form.
        /// </summary>
        /// <param name="profile">The Dragon profile to be initialized and opened.</param>
        /// <returns>True if the initialization succeeded, otherwise false.</returns>
        public static bool InitializeDragonWithProgress(DragonProfile profile, InitializingFor initializingFor)
        {
            // Runs up to two modal passes on one dialog: first StopDragon, then OpenUser when the
            // engine or the profile needs (re)opening. Exceptions thrown between the passes
            // propagate to the caller without going through LastException.
            Trace.LogEnter("RecognitionHelper", "InitializeDragon", "profile: {0}, initializingFor: {1}", profile, initializingFor);

            // A null profile is rejected before any dialog is created.
            if (profile == null)
            {
                throw new ArgumentException("null a profile", "profile");
            }

            bool initSuccess = true;

            try
            {
                if (_frmProgress == null)
                {
                    _frmProgress = new FrmInitSREngine();
                }

                // change header
                switch (initializingFor)
                {
                    case InitializingFor.Recognition:
                        _frmProgress.FormText = SRUIStrings.TEXT_INITIALIZING_ONLINE_RECORDER;
                        break;

                    case InitializingFor.Playback:
                        _frmProgress.FormText = SRUIStrings.TEXT_INITIALIZING_PLAYBACK;
                        break;

                    case InitializingFor.DictStateChange:
                        _frmProgress.FormText = SRUIStrings.TEXT_INITIALIZING_DICT_STATE_CHANGE;
                        break;

                    case InitializingFor.TrainProfile:
                        _frmProgress.FormText = SRUIStrings.TEXT_INITIALIZING_TRAIN_PROFILE;
                        break;

                    default:
                        throw new NotImplementedException("RecognitionHelper.InitializeDragonWithProgress: switch (initializingFor)");
                }

                // Called before each pass that relies on SecondPaint, here and before the second
                // pass.
                _frmProgress.ResetPaintings();

                // Invoked before profile management (open, unregister etc.)
                _frmProgress.LabelText = SRUIStrings.TEXT_STOPPING_DRAGON_OPERATION;

                // Set SecondPaint event
                _frmProgress.SecondPaint += StopDragon;
                // Blocks until the stop pass closes the dialog, which happens with OK whether or
                // not stopping succeeded.
                _frmProgress.ShowDialog(Form.ActiveForm);
                // Read after stopping so that OpenUser knows whether to wait for the Initialized
                // event.
                _requiresDragonInitializing = !OnlineRecognizerModel.I.IsInitialized;

                try
                {
                    // Unregistering a profile is required if the profile in use is changed
                    OnlineRecognizerModel.I.UsedDragonProfile = profile;
                }
                catch (DragonUserOpenException oex)
                {
                    // Wraps the failure with the localized invalid-profile message; the exception
                    // propagates to the caller.
                    throw new DragonUserOpenException("The specified Dragon profile is not valid.", SRUIStrings.MESSAGE_ERROR_DRAGON_PROFILE_INVALID_CHECK_GENERAL_SETTINGS, oex);
                }

                try
                {
                    // Any failure here marks the Dragon subsystem as crashed and becomes a
                    // DragonCallException that carries the restart message.
                    _requiresDragonUserChange = OnlineRecognizerModel.I.IsUsedDragonProfileChanged;
                }
                catch (Exception)
                {
                    DragonInitializeMarker.DragonSubSytemCrashed = true;
                    throw new DragonCallException("An error occured during accessing Dragon NaturallySpeaking.", global::Zentevik.GALNENIA.SpeechExec.Recognition.Resources.RecognitionErrorStrings.DRAGON_CALL_RESTART_SE);
                }

                // Example: same profile, model initialized and marker set means no second pass, so
                // the result comes from the stop pass's OK and is true.
                if (_requiresDragonUserChange || _requiresDragonInitializing || !DragonInitializeMarker.IsInitialized)
                {
                    _frmProgress.ResetPaintings();
                    _frmProgress.LabelText = SRUIStrings.TEXT_OPENING_DRAGON_PROFILE;

                    // Set SecondPaint event
                    _frmProgress.SecondPaint += OpenUser;
                    _frmProgress.ShowDialog(Form.ActiveForm);
                }

                // After a second pass, OK comes from the Initialized or UserChanged handlers and
                // Cancel from CloseProgressForm.
                initSuccess = _frmProgress.DialogResult == DialogResult.OK;
            }
            finally
            {
                if (_frmProgress != null)
                {
                    _frmProgress.Dispose();
                }

                _frmProgress = null;
            }

            return initSuccess;
        }

        public static void InitializeOfflineWithProgress()
        {
            // Runs only the stop pass with an offline-recognition title; it returns no result and
            // does not open a profile.
            Trace.LogEnter("RecognitionHelper", "InitializeOfflineWithProgress");

            try
            {
                if (_frmProgress == null)
                {
                    _frmProgress = new FrmInitSREngine();
                }

                // Change header
                _frmProgress.FormText = SRUIStrings.TITLE_INITIALIZING_OFFLINE_RECOGNITION;

                _frmProgress.ResetPaintings();

                // Invoked before profile management (open, unregister etc.)
                _frmProgress.LabelText = SRUIStrings.TEXT_STOPPING_DRAGON_OPERATION;

                // Set SecondPaint event
                _frmProgress.SecondPaint += StopDragon;
                _frmProgress.ShowDialog(Form.ActiveForm);
            }
            finally
            {
                if (_frmProgress != null)
                {
                    _frmProgress.Dispose();
                }

                _frmProgress = null;
            }
        }

        #region SmAudio handling

        public static void Initialize(AudioManager audioManager)
        {
            // Stores the manager for the SmAudio methods below and hands it to PlayManager.
            Trace.LogEnter("RecognitionHelper", "InitSmAudio");

            _audioManager = audioManager;

            PlayManager.I.Initialize(audioManager);
        }

        public static void DeinitSmAudio()
        {
            Trace.LogEnter("RecognitionHelper", "DeinitSmAudio");

            // PlayManager is released first, then the SmAudio instance, and only then is the
            // reference cleared.
            PlayManager.I.DeInitialize();

            if (_audioManager != null)
            {
                _audioManager.SmAudio.Deinitialize();
            }

            _audioManager = null;
        }

        public static void ReInitSmAudio()
        {
            // Restarts the SmAudio instance of the manager supplied to Initialize by
            // deinitializing it and initializing it again.
            Trace.LogEnter("RecognitionHelper", "ReInitSmAudio");

            _audioManager.SmAudio.Deinitialize();
            _audioManager.SmAudio.Initialize();
        }

        #endregion SmAudio handling

        #region Adaptation handling

        public static void InitAdaptationManager(string userName, string topic, int speaker, int offlineSpeaker, string roamingPath, bool useAllRoamingProfileForAdaptation)
        {
            Trace.LogEnter("RecognitionHelper", "InitAdaptationManager");

            DragonWrapper dw = null;

            // Failing to obtain the wrapper marks the Dragon subsystem as crashed and is logged.
            // Adaptation setup is then skipped instead of throwing.
            try
            {
                dw = SingletonManager.DragonWrapper;
            }
            catch (DragonCallException e)
            {
                DragonInitializeMarker.DragonSubSytemCrashed = true;
                Trace.LogError(e);
            }

            AdaptationManager am = AdaptationManager.I;
            // Setup happens only when the adaptation manager exists, Dragon is reported available
            // and the wrapper was obtained. Roaming settings are applied before the profile is
            // assigned.
            if (am != null && SingletonManager.DragonEnvironment != null &&
                SingletonManager.DragonEnvironment.IsDragonAvailable && dw != null)
            {
                am.IsRoamingUsed = SingletonManager.DragonWrapper.IsRoamingUsed;
                am.SetRoamingPath(roamingPath,null, useAllRoamingProfileForAdaptation);
                am.UsedProfile = new DragonProfile(userName, topic, speaker, offlineSpeaker, roamingPath);
            }
        }

        public static void DeInitialize()
        {
            Trace.LogEnter("RecognitionHelper", "DeInitialize");

            // Tears down the UI helpers in a fixed order. The Dragon model and wrapper are
            // released, model first, only when the Dragon subsystem is marked initialized.
            CorrectionSpeechMikeHelper.I.Deinitialize();
            TextManager.I.DeInitialize();
            PlayManager.I.DeInitializeSmAudio();
            PlayManager.I.DeInitialize();
            RecognitionSpeechMikeHelper.I.Deinitialize();
            FastRewindHelper.I.Deinitialize();

            if (DragonInitializeMarker.IsInitialized)
            {
                OnlineRecognizerModel.I.Deinitialize();
                SingletonManager.DragonWrapper.DeInitialize();
            }
        }

        #endregion Adaptation handling

        public static bool DoesDictationHaveSpokenInstruction(string audioFilePath)
        {
            // Returns false when no audio manager is set, when the file cannot be read, or when
            // every entry is empty. Any error is swallowed and the file is closed in finally.
            Trace.LogEnter("RecognitionHelper", "DoesDictationHaveSpokenInstruction", "{0}", audioFilePath);

            if (_audioManager != null)
            {
                try
                {
                    SmAudio.OpenReadOnly = true;
                    SmAudio.OpenFile(audioFilePath);
                    // The list has two rows per entry: row 0 is the start and row 1 the end of one
                    // instruction. Example: entries (100,100) and (200,450) give true at the
                    // second entry, because 200 differs from 450.
                    int[,] sil = (int[,])SmAudio.SpokenInstructionList;
                    for (int i = 0; i < sil.GetLength(1); i++)
                    {
                        if (sil[0, i] != sil[1, i])
                        {
                            return true;
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    try
                    {
                        SmAudio.CloseFile();
                    }
                    catch
                    {
                    }
                }
            }

            return false;
        }

        public static void SeparateSpokenInstructionsAsSpecialInstruction(OfflineRecognition.SpokenInstructionSeparationEventArgs args, string tempAudioFilePath, string tempSpokenInstructionFile)
        {
            Trace.LogEnter("RecognitionHelper", "SeparateSpokenInstructionsAsSpecialInstruction", "{0}, {1}", tempAudioFilePath, tempSpokenInstructionFile);

            // Does nothing without an audio manager. The file is opened writable because
            // instructions are cut out of it in place.
            if (_audioManager != null)
            {
                try
                {
                    SmAudio.OpenReadOnly = false;
                    SmAudio.OpenFile(tempAudioFilePath);
                    int[,] sil = (int[,])SmAudio.SpokenInstructionList;

                    int lastSpokenInstructionIndex = sil.GetLength(1) - 1;
                    if (lastSpokenInstructionIndex > -1)
                    {
                        // The untouched copy becomes the special-instruction file before any
                        // deletion from the dictation.
                        DirectoryHelper.copyFileWithReadOnlyClear(tempAudioFilePath, tempSpokenInstructionFile);

                        // Deleting from the last entry backwards keeps the earlier start and end
                        // positions valid after each cut. Entries with equal start and end are
                        // skipped.
                        for (int i = lastSpokenInstructionIndex; i >= 0; i--)
                        {
                            if (sil[0, i] != sil[1, i])
                            {
                                SmAudio.DeleteFromTo(sil[0, i], sil[1, i]);
                            }
                        }

                        int newDictationLength = SmAudio.SoundLength;
                        // A zero length means the dictation held only instructions. The flag is
                        // set and the method returns without saving; the finally block still
                        // closes the file.
                        if (newDictationLength == 0)
                        {
                            args.IsDictationLengthNullAfterSeparation = true;
                            return;
                        }
                        else
                        {
                            args.NewDictationLength = newDictationLength;
                        }

                        SmAudio.SaveFile();

                        SmAudio.CloseFile();
                        SmAudio.OpenFile(tempSpokenInstructionFile);

                        // Index of the nearest later non-empty instruction already processed, or
                        // -1 while none has been found.
                        int lastNotSilIndex = -1;
                        // Keeps only the instruction ranges in the copy by cutting the audio after
                        // each one up to the next kept instruction (or the end), then the audio
                        // before the first one. Example: entries (100,200) and (500,700) in 1000
                        // units cut 700–1000, then 200–500, then 0–100, leaving 300.
                        for (int i = lastSpokenInstructionIndex; i >= 0; i--)
                        {
                            if (sil[0, i] == sil[1, i])
                            {
                                // An empty first entry still removes everything before the first
                                // kept instruction, or the whole sound when no instruction was
                                // kept.
                                if (i == 0)
                                {
                                    SmAudio.DeleteFromTo(0, lastNotSilIndex == -1 ? SmAudio.SoundLength : sil[0, lastNotSilIndex]);
                                }
                            }
                            else
                            {
                                if (lastNotSilIndex == -1)
                                {
                                    SmAudio.DeleteFromTo(sil[1, i], SmAudio.SoundLength);
                                }
                                else
                                {
                                    SmAudio.DeleteFromTo(sil[1, i], sil[0, lastNotSilIndex]);
                                }

                                if (i == 0)
                                {
                                    SmAudio.DeleteFromTo(0, sil[0, 0]);
                                }

                                lastNotSilIndex = i;
                            }
                        }

                        // Records the length of the saved special-instruction file.
                        args.NewSpecialInstructionLength = SmAudio.SoundLength;

                        SmAudio.SaveFile();
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    try
                    {
                        // Closing errors are ignored so that they do not replace an earlier
                        // exception or the normal return.
                        SmAudio.CloseFile();
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
