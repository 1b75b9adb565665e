/*
 * Drives a correction editor where audio is played back while its RTF transcript is edited,
 * linking a CorrectionControl, the PlayManager.I playback engine and a host that listens to the
 * public events. Initialize must run first: it stores the control, subscribes to PlayManager.I
 * events and gets the helper. Open then loads audio and RTF, and Close or DeInitialize undoes the
 * wiring. Toolbar clicks reach ExecutePlayerFunctionality, which requests playback actions, moves
 * the cursor, saves or finishes the form. Audio state changes come back through
 * HandleAudioStateChanged, which updates buttons and makes the RTF read-only while audio moves,
 * which also pauses the auto-save timer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using SpeechExec.Recognition.Settings.UI.Enums;
using SpeechExec.Recognition.Settings.UI.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels
{
    /// <summary>
    /// ViewModel for CorrectionControl class.
    /// This class contains all non visual logic
    /// of CorrectionControl class
    /// </summary>
    public sealed class CorrectionViewModel : Component
    {
        #region members

        /// <summary>
        /// Helper obtained in Initialize that performs the save and starts or stops the auto-save
        /// timer; every timer and save path goes through it, so those paths need Initialize to have
        /// run.
        /// </summary>
        private CorrectionViewModelHelper _vmHelper;

        /// <summary>
        /// Control being driven; it is null before Initialize and after DeInitialize, and several
        /// members below use it without a null check.
        /// </summary>
        private CorrectionControl _correctionControl;

        /// <summary>
        /// True until the first timer tick, which switches the interval from the open delay to the
        /// regular period.
        /// </summary>
        private bool _firstAutoSave = true;

        /// <summary>
        /// Automatic save interval (seconds)
        /// </summary>
        private int _autoSaveTime = 60;

        /// <summary>
        /// Audio file path
        /// </summary>
        private string _audioFilePath;

        /// <summary>
        /// Playback started
        /// </summary>
        private bool _playbackStarted;

        /// <summary>
        /// RTF readonly state before playback started
        /// </summary>
        private bool _rtfReadOnlyStateBeforePlayback;

        /// <summary>
        /// Readonly
        /// </summary>
        private bool _isReadOnly = false;

        /// <summary>
        /// Automatic save timer
        /// </summary>
        private Timer _timerAutoSave;

        /// <summary>
        /// Shutting down flag
        /// </summary>
        private bool _isShuttingDown;

        /// <summary>
        /// Is automatic saving enabled
        /// </summary>
        private bool _isAutoSaveEnabled = true;

        /// <summary>
        /// Backing field for DictationPropertiesVM; ValidateDictationPropertyChanges reads it, so
        /// it must be set before Suspend, Finish or the properties dialog is used.
        /// </summary>
        private DictationPropertiesVM _dictationPropertiesVM;

        /// <summary>
        /// Starts true so the first OnSMAOutOfRange call raises SMAOutOfRange; while it is false,
        /// further out-of-range notices are blocked.
        /// </summary>
        private bool _isSMAOutOfRangeHandled = true;

        /// <summary>
        /// Gets PreviewCancel or Fires PreviewCancel event
        /// when a request to cancel a dictation is received.
        /// </summary>
        public event CancelEventHandler PreviewCancel;

        /// <summary>
        /// Event that gets or gets fired when recognition is finished
        /// </summary>
        public event FormFinished FormFinish;

        /// <summary>
        /// The Playback Manager has requested the state to change and
        /// it is waiting for the final response here.  
        /// </summary>
        public event TemplatedVoidDelegate<AudioState> PlaybackPrepareRequest;

        /// <summary>
        /// Event that gets fired when a toolbar button in RTF
        /// panel is clicked
        /// </summary>
        public event RTFToolClicked CorrectionRTFToolClicked;

        /// <summary>
        /// This event gets or fires event to sets SpeechMike button support
        /// </summary>
        public event EventHandler EnableSpeechMikeSupport;

        /// <summary>
        /// This event gets or gets fired to remove SpeechMike button support
        /// </summary>
        public event EventHandler DisableSpeechMikeSupport;

        /// <summary>
        /// Event that get or get fires when show Dictation
        /// Properties Dialog.
        /// </summary>
        public event Action<string> ShowDicationPropertiesDialog;

        /// <summary>
        /// Raised by OnSMAOutOfRange at most once per outstanding notice, as governed by
        /// _isSMAOutOfRangeHandled.
        /// </summary>
        public event EventHandler SMAOutOfRange;

        /// <summary>
        /// Raised by OnSMAOutOfRangeHandled after the flag has been set back to true.
        /// </summary>
        public event EventHandler SMAOutOfRangeHandled;

        /// <summary>
        /// Gets fired if auto backspace words 
        /// count is requested.
        /// </summary>
        public event Func<int> RequestAutoBackspaceWordsCount;

        #endregion members

        #region constructors

        public CorrectionViewModel()
        {
            // The timer is subscribed here but not started; it only runs after
            // InitializeAutoSaveTimer.
            Trace.LogEnter();
            _timerAutoSave = ObjectFactory.GetInstance<Timer>();
            _timerAutoSave.Tick += _timerAutoSave_Tick;
        }
        #endregion constructors

        #region public methods
        
        /// <summary>
        /// Initializes the ViewModel
        /// </summary>
        /// <param name="correctionControl">CorrectionControl instance</param>
        public void Initialize(CorrectionControl correctionControl)
        {
            // Calling Initialize twice without DeInitialize subscribes each PlayManager.I handler
            // twice, because += adds the delegate again.
            Trace.LogEnter();
            // Assigning through the property rather than the field also subscribes to the
            // control's ToolClicked event.
            CorrectionControl = correctionControl;
            PlayManager.I.AudioStateChange += AudioStateChange;
            PlayManager.I.PlaybackPrepareRequest += PlayManagerPlaybackPrepareRequest;
            PlayManager.I.VolumeLevelChanged += VolumeLevelChanged;
            PlayManager.I.RequestAutoBackspaceWordsCount += OnRequestAutoBackspaceWordsCount;
            // The helper must exist before InitializeAutoSaveTimer or any save, since both
            // delegate to it.
            _vmHelper = ObjectFactory.GetInstance<CorrectionViewModelHelper>(true);
        }

        /// <summary>
        /// Initialize auto save timer
        /// </summary>
        /// <param name="autoSaveIntervalAfterOpen">Auto save interval</param>
        /// <param name="autoSavePeriod">Auto save period</param>
        public void InitializeAutoSaveTimer(int autoSaveIntervalAfterOpen,int autoSavePeriod)
        {
            Trace.LogEnter("CorrectionViewModel", "InitializeAutoSaveTimer", autoSaveIntervalAfterOpen, autoSavePeriod);
            // The period is kept for later ticks; the first tick uses autoSaveIntervalAfterOpen
            // instead. Both are seconds converted to milliseconds, so 10 and 60 give a first save
            // after 10000 ms and then one every 60000 ms.
            _autoSaveTime = autoSavePeriod;
            // A value of 0 or less gives an Interval below 1, which the WinForms Timer.Interval
            // setter rejects with an exception.
            _timerAutoSave.Interval = (autoSaveIntervalAfterOpen * 1000);
            // Whether the timer really starts is decided by the helper, which receives
            // IsAutoSaveEnabled.
            _timerAutoSave_Start();
        }

        /// <summary>
        /// Autosave document
        /// </summary>
        public void AutoSaveDocument()
        {
            Trace.LogEnter();
            // Guards manual and timer-driven saves alike; while disabled the timer may keep
            // ticking but nothing is saved.
            if(!IsAutoSaveEnabled)
            {
                return;
            }

            Save();
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Automatic save timer handler
        /// </summary>
        /// <param name="sender">Object which fires event</param>
        /// <param name="e">Event data</param>
        void _timerAutoSave_Tick(object sender, EventArgs e)
        {
            Trace.LogEnter();
            // Runs only on the first tick after construction, because this class never sets
            // _firstAutoSave back to true.
            if (_firstAutoSave)
            {
                _firstAutoSave = false;
                // The timer is stopped before the interval changes; this method does not restart
                // it, and the following save hands the timer to the helper.
                _timerAutoSave_Stop();
                _timerAutoSave.Interval = _autoSaveTime * 1000;
            }
            // Every tick, the first included, attempts a save, subject to IsAutoSaveEnabled.
            AutoSaveDocument();
        }

        /// <summary>
        /// Starts automatic save timer.
        /// </summary>
        private void _timerAutoSave_Start()
        {
            Trace.LogEnter();
            // The helper gets the enabled flag so it can decide whether to start the timer.
            _vmHelper.AutoSaveTimer_Start(_timerAutoSave, IsAutoSaveEnabled);
        }

        private void _timerAutoSave_Stop()
        {
            Trace.LogEnter();
            _vmHelper.AutoSaveTimer_Stop(_timerAutoSave);
        }

        public void SimulateAutoSaveTimerTick()
        {
            // Calls the tick handler directly, so the first call also switches the timer from the
            // open delay to the regular period, as a real tick would.
            Trace.LogEnter();
            _timerAutoSave_Tick(_timerAutoSave, null);
        }

        private void PlayManagerPlaybackPrepareRequest(AudioState state)
        {
            // Forwards PlayManager.I requests unchanged to subscribers of PlaybackPrepareRequest.
            Trace.LogEnter("CorrectionViewModel", "PlayManagerPlaybackPrepareRequest", state);
            OnPlaybackPrepareRequest(state);
        }

        private void VolumeLevelChanged(int volumeLevel)
        {
            Trace.LogEnter("CorrectionViewModel", "VolumeLevelChanged", volumeLevel);
            // Volume updates may arrive when no control is attached or before a meter exists, so
            // both are checked before the value is pushed.
            if (_correctionControl != null && _correctionControl.VolumeMeterVM != null)
            {
                _correctionControl.VolumeMeterVM.VolumeVM.Value = volumeLevel;
            }
        }

        /// <summary>
        /// Gets the number of word to be deleted when 
        /// BACKSPACE or DELETE button is hold to delete
        /// words.
        /// </summary>
        /// <returns>Number of words</returns>
        private int OnRequestAutoBackspaceWordsCount()
        {
            // Returns 0 when nobody subscribes; with several subscribers a multicast Func returns
            // only the last handler's result.
            return RequestAutoBackspaceWordsCount == null ? 0 : RequestAutoBackspaceWordsCount.Invoke();
        }

        /// <summary>
        /// This function will be called by AudioManager when status
        /// of playing changed.
        /// </summary>
        private void AudioStateChange()
        {
            Trace.LogEnter();
            // HandleAudioStateChanged reads the new state from PlayManager.I rather than receiving
            // it as an argument.
            HandleAudioStateChanged();
        }

        /// <summary>
        /// Sets status bar text
        /// </summary>
        /// <param name="text">Text</param>
        private void SetStatusbarText(string text)
        {
            Trace.LogEnter("CorrectionViewModel", "SetStatusbarText", text);
            // Throws if called after DeInitialize, since _correctionControl is not checked here.
            _correctionControl.SetStatusbarText(text);
        }

        /// <summary>
        /// Sets status bar text
        /// </summary>
        /// <param name="state">Texts</param>
        private void SetStatusbarText(AudioState state)
        {
            Trace.LogEnter("CorrectionViewModel", "SetStatusbarText", state);
            string text;
            // Only the four states listed get text; any other AudioState clears the status bar.
            switch (state)
            {
                case AudioState.Stop:
                    text = ToolbarStrings.AUDIO_STATE_STOP;
                    break;
                case AudioState.Playback:
                    text = ToolbarStrings.AUDIO_STATE_PLAYBACK;
                    break;
                case AudioState.FastForwardControl:
                    text = ToolbarStrings.AUDIO_STATE_FASTFORWARD;
                    break;
                case AudioState.FastRewindControl:
                    text = ToolbarStrings.AUDIO_STATE_FASTREWIND;
                    break;
                default:
                    text = "";
                    break;
            }

            // Remove ampersand character from text because
            // StatusBarPanelMarquee internally replaces every
            // occurence of ampersand character with empty string.
            text = text.Replace("&", "");
            SetStatusbarText(text);
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Opens audio and RTF files
        /// </summary>
        /// <param name="audioFilePath">Audio file Path</param>
        /// <param name="rtfFilePath">RTF file path</param>
        /// <returns>True if dictation editor opened successfully</returns>
        public bool Open(string audioFilePath, string rtfFilePath)
        {
            Trace.LogEnter("CorrectionViewModel", "Open", audioFilePath, rtfFilePath);
            // Fails with NotInitializedException when Initialize was not called or DeInitialize
            // cleared the control.
            CheckInitialize();

            // Checks run in order: missing audio path, missing audio file, then missing RTF file
            // and wrong extension, each with its own exception, before anything is opened.
            if(string.IsNullOrEmpty(audioFilePath))
            {
                throw new DictationAudioNotFoundException(null);
            }

            IOOperation ioOperation = ObjectFactory.GetInstance<IOOperation>(true);
            if (!ioOperation.FileExists(audioFilePath))
            {
                throw new DictationAudioNotFoundException(audioFilePath);
            }

            // A null or empty RTF path returns false without opening the audio, so a transcript is
            // required to open the editor.
            if (!string.IsNullOrEmpty(rtfFilePath))
            {
                if (!ioOperation.FileExists(rtfFilePath))
                {
                    throw new RtfDocumentNotFoundException(rtfFilePath);
                }
                // The comparison is case-insensitive through ToLower, so "Report.RTF" passes while
                // "report.txt" or a path without an extension throws.
                if (Path.GetExtension(rtfFilePath).ToLower() != ".rtf")
                {
                    throw new RtfDocumentNotValidException(rtfFilePath);
                }
                // Audio is opened before the RTF, so it stays open and _audioFilePath is set even
                // if the RTF load then reports failure.
                PlayManager.I.Open(audioFilePath);
                _audioFilePath = audioFilePath;
                bool sucessfullyOpened = _correctionControl.Open(rtfFilePath);
                if (sucessfullyOpened)
                {
                    // SpeechMike support is enabled only after a successful load.
                    OnEnableSpeechMikeSupport();
                }
                // Reset after loading so the freshly opened document starts unmodified, whatever
                // the load result.
                _correctionControl.IsRTFModified = false;
                _correctionControl.IsDictationPropertiesPanelVisible = IsDictationPropertiesPanelVisible;
                return sucessfullyOpened;
            }
            else 
            {
                return false;
            }
        }

        /// <summary>
        /// Closes correctin editor
        /// </summary>
        public void Close()
        {
            Trace.LogEnter();
            // Each close step runs even if an earlier one throws, since failures are swallowed;
            // DeInitialize then stops the timer, disables SpeechMike support again and removes
            // subscriptions.
            OnDisableSpeechMikeSupport();

            try
            {
                PlayManager.I.Close();
            }
            catch
            {
                // Close may fail if subsequently called, disregard
            }

            try
            {
                if (_correctionControl != null)
                {
                    _correctionControl.Close();
                }
            }
            catch
            {
                // Close may fail if subsequently called, disregard
            }
            // After this the instance needs Initialize again before Open can succeed.
            DeInitialize();
        }

        public void PreparePlay()
        {
            Trace.LogEnter();
            // Only records the wanted action on PlayManager.I; nothing here starts audio.
            // HandleAudioStateChanged reads NextAction while the state is still Stop, so the
            // toolbar can show the pending action.
            PlayManager.I.NextAction = AudioState.Playback;
        }

        public void PrepareFastForward()
        {
            Trace.LogEnter();
            // Same as PreparePlay, recording fast forward as the next action.
            PlayManager.I.NextAction = AudioState.FastForwardControl;
        }

        public void PrepareFastRewind()
        {
            Trace.LogEnter();
            PlayManager.I.NextAction = AudioState.FastRewindControl;
        }

        public void Play()
        {
            Trace.LogEnter();
            // Unlike PreparePlay, this asks PlayManager.I to start playback directly; the
            // resulting state change comes back through AudioStateChange.
            PlayManager.I.StartPlay(true);
        }

        public void FastRewind()
        {
            Trace.LogEnter();
            PlayManager.I.StartFastRewind(true);
        }

        public void FastForward()
        {
            Trace.LogEnter();
            PlayManager.I.StartFastForward(true);
        }

        private void OnPlaybackPrepareRequest(AudioState state)
        {
            Trace.LogEnter("CorrectionViewModel", "OnPlaybackPrepareRequest", state);

            // Without a host subscriber the request goes no further.
            if (PlaybackPrepareRequest != null)
            {
                PlaybackPrepareRequest(state);
            }
        }

        public void Stop()
        {
            Trace.LogEnter();
            // Many actions below call this first; the read-only state set during playback is
            // restored by PlaybackFinished when HandleAudioStateChanged sees Stop.
            PlayManager.I.Stop(true);
        }

        #endregion public methods

        #region private methconds

        /// <summary>
        /// Makes sure that all buttons except pause button is unchecked.
        /// </summary>
        private void UncheckAllAudioStateButton()
        {
            Trace.LogEnter();
            // With no control attached nothing is unchecked.
            if (_correctionControl != null)
            {
                _correctionControl.SetChecked(RecorderToolbarItems.statePlayPause, false);
                _correctionControl.SetChecked(RecorderToolbarItems.ffwd, false);
                _correctionControl.SetChecked(RecorderToolbarItems.rwd, false);
            }
        }

        /// <summary>
        /// Handles audio state change and calls <c>PlaybackStarted</c> for playback starts,
        /// <c>PlaybackFinished</c> for playback stop.
        /// </summary>
        private void HandleAudioStateChanged()
        {
            Trace.LogEnter();
            // State changes that arrive while no control is attached are ignored.
            if (_correctionControl != null)
            {
                // Clearing all three first leaves at most one of play, fast forward and rewind
                // checked after the switch.
                UncheckAllAudioStateButton();
                // Uses the real state unless it is Stop, then the pending NextAction if there is
                // one. Example: after PreparePlay the state is Stop and NextAction is Playback, so
                // the play button is checked and PlaybackStarted(true) runs, while the status bar
                // and meter below still show Stop.
                AudioState state = (PlayManager.I.AudioState != AudioState.Stop) ?
                    PlayManager.I.AudioState :
                    (PlayManager.I.NextAction.HasValue ? PlayManager.I.NextAction.Value : PlayManager.I.AudioState);
                switch (state)
                {
                    case AudioState.Stop:
                        PlaybackFinished();
                        break;
                    case AudioState.Playback:
                        _correctionControl.SetChecked(RecorderToolbarItems.statePlayPause, true);
                        PlaybackStarted(true);
                        break;
                    case AudioState.FastForwardControl:
                        _correctionControl.SetChecked(RecorderToolbarItems.ffwd, true);
                        PlaybackStarted(false);
                        break;
                    case AudioState.FastRewindControl:
                        _correctionControl.SetChecked(RecorderToolbarItems.rwd, true);
                        PlaybackStarted(false);
                        break;
                }
                // Status bar, volume meter and toolbar always reflect the actual state, not the
                // pending action.
                AudioState audioState = PlayManager.I.AudioState;
                SetStatusbarText(audioState);
               
                _correctionControl.VolumeMeterVM.State = audioState;
                // _isReadOnly is the view model's own flag, updated by the IsReadOnly setter only
                // while a control is attached.
                _correctionControl.RefreshToolbarItems(_isReadOnly, audioState);
            }
        }

        /// <summary>
        /// Calls EnableSpeechMikeSupport event. If EnableSpeechMikeSupport event is not defined,
        /// Calls PlayManager.I.InitializeActionTimer()
        /// </summary>
        private void OnEnableSpeechMikeSupport()
        {
            Trace.LogEnter();
            // A host that handles SpeechMike support replaces the default:
            // PlayManager.I.InitializeActionTimer runs only when nobody subscribes.
            if (EnableSpeechMikeSupport != null)
            {
                EnableSpeechMikeSupport(this, null);
            }
            else
            {
                PlayManager.I.InitializeActionTimer();
            }
        }

        /// <summary>
        /// Calls DisableSpeechMikeSupport event. If DisableSpeechMikeSupport event is not defined,
        /// Calls PlayManager.I.DeinitializeActionTimer()
        /// </summary>
        private void OnDisableSpeechMikeSupport()
        {
            Trace.LogEnter();
            // Same fallback rule as OnEnableSpeechMikeSupport, using DeinitializeActionTimer.
            if (DisableSpeechMikeSupport != null)
            {
                DisableSpeechMikeSupport(this, null);
            }
            else
            {
                PlayManager.I.DeinitializeActionTimer();
            }
        }

        private void CorrectionControlToolClicked(RecorderToolbarItems item)
        {
            Trace.LogEnter();

            // Toolbar clicks from the control take the same path as calls made by a host.
            ExecutePlayerFunctionality(item);
        }

        private void OnRTFToolClicked(RTFToolbarItems item, bool value)
        {
            Trace.LogEnter("CorrectionViewModel", "OnRTFToolClicked", value);

            if (CorrectionRTFToolClicked != null)
            {
                CorrectionRTFToolClicked(item, value);
            }
        }

        public void ExecuteRTFFunctionality(RTFToolbarItems item, bool value)
        {
            // The view model does not act on RTF tools itself; it only raises
            // CorrectionRTFToolClicked, which does nothing without subscribers.
            Trace.LogEnter("CorrectionViewModel", "ExecuteRTFFunctionality", value);

            OnRTFToolClicked(item, value);
        }

        private void PlaybackStarted(bool isPlayback)
        {
            Trace.LogEnter("CorrectionViewModel", "PlaybackStarted", isPlayback);

            // The guard keeps the read-only state saved at the first movement; switching from
            // playback to fast forward does not overwrite it with the read-only value set here.
            if (!_playbackStarted)
            {
                _playbackStarted = true;
                _rtfReadOnlyStateBeforePlayback = IsRTFReadOnly;
                // Only plain playback in a writable editor can leave the text editable: the result
                // is then CorrectionEnableHighlight, so highlighting makes it read-only and no
                // highlighting keeps it writable. Fast forward, rewind, a read-only editor or an
                // already read-only RTF give true. The setter also sets the auto-save timer's
                // Enabled to the opposite.
                IsRTFReadOnly = (isPlayback && !_isReadOnly && !_rtfReadOnlyStateBeforePlayback)
                    ? PlayManager.I.CorrectionEnableHighlight
                    : true;
                // Resizing stays disabled for as long as any movement lasts.
                SetCorrectionSizeable(false);
            }
        }

        private void PlaybackFinished()
        {
            Trace.LogEnter();

            // Only undoes what PlaybackStarted did; a Stop with no prior movement changes nothing.
            if (_playbackStarted)
            {
                _playbackStarted = false;
                // Restoring a writable state also re-enables the auto-save timer through the
                // IsRTFReadOnly setter.
                IsRTFReadOnly = _rtfReadOnlyStateBeforePlayback;
                SetCorrectionSizeable(true);
            }
        }

        /// <summary>
        /// Executes OnFormFinish with FormFinishReason.Cancel parameter
        /// </summary>
        public void Shutdown()
        {
            Trace.LogEnter();
            // The flag makes any later PerformCancel skip PreviewCancel; this call goes straight
            // to OnFormFinish and bypasses that event as well.
            _isShuttingDown = true;
            OnFormFinish(FormFinishReason.Cancel);
        }

        public void ExecutePlayerFunctionality(RecorderToolbarItems item)
        {
            Trace.LogEnter();
            switch (item)
            {
                case RecorderToolbarItems.save:
                    {
                        Save();
                        break;
                    }
                case RecorderToolbarItems.stop:
                    {
                        Stop();
                        break;
                    }
                case RecorderToolbarItems.close:
                    {
                        PerformCancel();
                        break;
                    }
                case RecorderToolbarItems.statePlayPause:
                    {
                        // The play button toggles: when not playing it only records Playback as
                        // the next action, when playing it stops. Fast forward and rewind below
                        // follow the same rule.
                        if (PlayManager.I.AudioState != AudioState.Playback)
                        {
                            PreparePlay();
                        }
                        else
                        {
                            Stop();
                        }
                        break;
                    }
                case RecorderToolbarItems.ffwd:
                    {
                        if (PlayManager.I.AudioState != AudioState.FastForwardControl)
                        {
                            PrepareFastForward();
                        }
                        else
                        {
                            Stop();
                        }
                        break;
                    }
                case RecorderToolbarItems.rwd:
                    {
                        if (PlayManager.I.AudioState != AudioState.FastRewindControl)
                        {
                            PrepareFastRewind();
                        }
                        else
                        {
                            Stop();
                        }
                        break;
                    }
                case RecorderToolbarItems.home:
                    // Home and End both stop audio, clear the selection and move the cursor, to
                    // the document start or end respectively.
                    Stop();
                    TextManager.I.DeselectTextEx(true);
                    _correctionControl.SetAbsoluteCursorPosition(0, true);
                    break;
                case RecorderToolbarItems.end:
                    Stop();
                    TextManager.I.DeselectTextEx(false);
                    _correctionControl.SetCursorPositionAtDocEnd(true);
                    break;
                case RecorderToolbarItems.suspend:
                    // Suspend and Finish go through OnFormFinish, which ignores them while the
                    // editor is read-only.
                    OnFormFinish(FormFinishReason.Suspend);
                    break;
                case RecorderToolbarItems.finish:
                    OnFormFinish(FormFinishReason.Finish);
                    break;
                case RecorderToolbarItems.infodictation:
                    OnShowDictationPropertiesDialog();
                    break;
                case RecorderToolbarItems.speedIncrease:
                case RecorderToolbarItems.speedDecrease:
                case RecorderToolbarItems.volumeIncrease:
                case RecorderToolbarItems.volumeDecrease:
                case RecorderToolbarItems.toneIncrease:
                case RecorderToolbarItems.toneDecrease:
                    {
                        // All six speed, volume and tone items go to one control method, which
                        // receives the item to tell them apart.
                        _correctionControl.IncreaseDecreaseAudio(item);
                        break;
                    }
                case RecorderToolbarItems.help:
                    _correctionControl.ShowHelp();
                    break;
                case RecorderToolbarItems.MarkNextWord:
                    // Audio is stopped before the selection moves.
                    Stop();
                    MarkNextWord();
                    break;
                case RecorderToolbarItems.MarkPreviousWord:
                    Stop();
                    MarkPreviousWord();
                    break;
                default:
                    {
                        //Nothing to do
                        break;
                    }
            }
        }
        /// <summary>
        /// Sends Ctrl+Right key stroke
        /// </summary>
        private void SendCtrlRight()
        {
            Trace.LogEnter();
            _correctionControl.Focus();
            // In SendKeys syntax + is Shift and ^ is Ctrl, so this sends Shift+Ctrl+Right,
            // extending the selection; focus comes first because SendKeys types into the focused
            // window.
            SendKeys.SendWait(@"+^{RIGHT}");
        }

        /// <summary>
        /// Sends Ctrl+Left key stroke
        /// </summary>
        private void SendCtrlLeft()
        {
            Trace.LogEnter();
            _correctionControl.Focus();
            // Same as SendCtrlRight, with the Left arrow.
            SendKeys.SendWait(@"+^{LEFT}");
        }

        public void MarkNextWord()
        {
            Trace.LogEnter();
            try
            {
                // Refreshes the control's Pictures list, which the position mapping below depends
                // on.
                _correctionControl.GetPicturesFromText();
                string text = _correctionControl.GetSelectedText();
                int selectionStart;
                int wordLength;

                int oldPos = 0;

                // With a selection the search starts after it, so repeated calls step from word to
                // word; with none it starts at the cursor.
                if (!string.IsNullOrEmpty(text))
                {
                    oldPos = _correctionControl.GetSelectionStart() + text.Length;
                }
                else
                {
                    oldPos = _correctionControl.GetAbsoluteCursorPosition();
                }
                // Each CRLF pair becomes one CR so a line break counts as one position, and each
                // picture is padded with picture.Length spaces at its RealPos so positions here
                // count pictures. Example: a picture of length 1 at RealPos 3 turns "ab cd" into
                // "ab  cd".
                StringBuilder helper = new StringBuilder(_correctionControl.Text.Replace("\r\n", "\r"));
                foreach (var picture in _correctionControl.Pictures)
                {
                    helper.Insert(picture.RealPos, " ", picture.Length);
                }
                StringHelper.SelectNextWord(helper.ToString(), oldPos, out selectionStart, out wordLength);

                // Highlighting the found word depends on CorrectionEnableHighlight; the cursor
                // moves to the word's end either way.
                if (PlayManager.I.CorrectionEnableHighlight)
                {
                    _correctionControl.SelectText(selectionStart, selectionStart + wordLength, true);
                }
                _correctionControl.SetAbsoluteCursorPosition(selectionStart + wordLength,true);
            }
            catch (Exception exc)
            {
                // Any failure is only logged; selection and cursor may then be left as they were.
                Trace.LogError(exc);
            }
        }

        public void MarkPreviousWord()
        {
            Trace.LogEnter();
            try
            {
                _correctionControl.GetPicturesFromText();
                string text = _correctionControl.GetSelectedText();
                int selectionStart;
                int wordLength;

                int oldPos = 0;

                if (!string.IsNullOrEmpty(text))
                {
                    // Unlike MarkNextWord, the search starts from the selection's start rather
                    // than its end.
                    oldPos = _correctionControl.GetSelectionStart();
                }
                else
                {
                    oldPos = _correctionControl.GetAbsoluteCursorPosition();
                }
                StringBuilder helper = new StringBuilder(_correctionControl.Text.Replace("\r\n", "\r"));
                foreach (var picture in _correctionControl.Pictures)
                {
                    helper.Insert(picture.RealPos, " ", picture.Length);
                }
                StringHelper.SelectPreviousWord(helper.ToString(), oldPos, out selectionStart, out wordLength);

                if (PlayManager.I.CorrectionEnableHighlight)
                {
                    _correctionControl.SelectText(selectionStart, selectionStart + wordLength, true);
                }
                // The cursor goes to the word's start, mirroring MarkNextWord, which places it at
                // the end.
                _correctionControl.SetAbsoluteCursorPosition(selectionStart,true);
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
            }
        }

        #endregion private methconds

        #region protected methods

        /// <summary>
        /// Checks whether the component is initialized correctly.
        /// </summary>
        private void CheckInitialize()
        {
            Trace.LogEnter();
            // Open is the only caller here, so other members do not get this check.
            if (_correctionControl == null)
            {
                throw new NotInitializedException("The Correction control is null!", "The Correction control is null!");
            }
        }
        #endregion protected methods

        #region public  methods

        /// <summary>
        /// Deinitialize viewmodel
        /// </summary>
        public void DeInitialize()
        {
            Trace.LogEnter();
            // The timer is stopped before the helper registration is removed at the end of this
            // method.
            _timerAutoSave_Stop();
            OnDisableSpeechMikeSupport();
            // Each unsubscribe is wrapped separately so one failure does not leave the remaining
            // handlers attached.
            try
            {
                PlayManager.I.AudioStateChange -= AudioStateChange;
            }
            catch
            {
                // Unsubscribe may fail if subsequently called, disregard
            }

            try
            {
                PlayManager.I.PlaybackPrepareRequest -= PlayManagerPlaybackPrepareRequest;
            }
            catch
            {
                // Unsubscribe may fail if subsequently called, disregard
            }

            try
            {
                PlayManager.I.VolumeLevelChanged -= VolumeLevelChanged;
            }
            catch
            {
                // Unsubscribe may fail if subsequently called, disregard
            }

            try
            {
                PlayManager.I.RequestAutoBackspaceWordsCount -= OnRequestAutoBackspaceWordsCount;
            }
            catch
            {
                // Unsubscribe may fail if subsequently called, disregard
            }

            // Cleared directly rather than through the CorrectionControl property; afterwards Open
            // throws NotInitializedException and the null-checked members do nothing.
            _correctionControl = null;
            // The next Initialize obtains its helper again from ObjectFactory.
            ObjectFactory.UnregisterInstance(typeof(CorrectionViewModelHelper));
        }

        /// <summary>
        /// This function is intended to use only for WPF migration test.
        /// </summary>
        /// <param name="keys"></param>
        public void SimulateKeyDown(Keys keys)
        {
            Trace.LogEnter();
            // Throws if called after DeInitialize, since the control is not checked.
            _correctionControl.TestSimulateKeyDown(keys);
        }

        public bool PerformCancel()
        {
            Trace.LogEnter();
            // SpeechMike support is off while the host decides and is turned back on if the cancel
            // is vetoed.
            OnDisableSpeechMikeSupport();
            Stop();

            // A new CancelEventArgs starts with Cancel false, so without subscribers, or during
            // shutdown, the cancel always proceeds.
            CancelEventArgs cancelEventArgs = new CancelEventArgs();

            if (PreviewCancel != null && !_isShuttingDown)
            {
                try
                {
                    // A handler that throws is logged; any Cancel value it set before throwing is
                    // still honoured.
                    PreviewCancel(this, cancelEventArgs);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
            }

            if (!cancelEventArgs.Cancel)
            {
                OnFormFinish(FormFinishReason.Cancel);
            }
            else
            {
                OnEnableSpeechMikeSupport();
            }

            // Returns true when the cancel was vetoed and the editor stays open.
            return cancelEventArgs.Cancel;        
        }

        /// <summary>
        /// It is intended to validate the dictation properties before closing the correction.
        /// Actually, it validates the AudioFileName field only property when they have edited 
        /// free form text and Save - menu(or save button).
        /// </summary>
        /// <returns>Returns True if there is any error with dictation property changes</returns>
        internal bool ValidateDictationPropertyChanges()
        {
            Trace.LogEnter();

            // The result is inverted: true means an error was found and shown. Any message other
            // than the empty string counts as an error.
            string validationError = DictationPropertiesVM.ValidateDictationPropertyChanges();
            if (validationError != string.Empty)
            {
                MessageBox.Show(validationError, RecognitionUIErrorStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }
        #endregion public methods

        private void OnFormFinish(FormFinishReason formFinishReason)
        {
            Trace.LogEnter();
            // In read-only mode only Cancel gets through; Suspend and Finish return without
            // stopping or saving.
            if (_isReadOnly && formFinishReason != FormFinishReason.Cancel)
            {
                return;
            }

            OnDisableSpeechMikeSupport();
            Stop();

            // Suspend and Finish save before validation, so one that fails validation has still
            // saved the document.
            if (formFinishReason != FormFinishReason.Cancel)
            {
                Save();
            }

            // Without FormFinish subscribers the method ends after stopping and saving, and
            // SpeechMike support stays disabled.
            if (FormFinish != null)
            {
                // Cancel skips validation. When validation fails the message box has already been
                // shown, and the form stays open with SpeechMike support restored.
                if (formFinishReason != FormFinishReason.Cancel
                        && ValidateDictationPropertyChanges())
                {
                    OnEnableSpeechMikeSupport();
                }
                else
                {
                    // get the latest dictation property on correction close
                    // to update it on dictation status bar
                    FormFinish(formFinishReason);
                }
            }
        }

        private void Save()
        {
            Trace.LogEnter();
            // The helper receives the control, the timer and the enabled flag; what it does with
            // the timer during a save is up to the helper.
            _vmHelper.Save(CorrectionControl, _timerAutoSave, IsAutoSaveEnabled);
        }

        private void OnShowDictationPropertiesDialog()
        {
            Trace.LogEnter();
            // Once properties have been displayed the button only toggles the docked panel; before
            // that the button is unchecked and the dialog is requested.
            if (HasDisplayedDictationProperties)
            {
                _correctionControl.IsDictationPropertiesPanelVisible = !_correctionControl.IsDictationPropertiesPanelVisible;
            }
            else
            {
                _correctionControl.UncheckDictPropToolbarButton();
                RaiseShowDictationPropertiesEvent();
            }
        }

        private void RaiseShowDictationPropertiesEvent()
        {
            // Reached both from the toolbar and as the command action registered in the
            // DictationPropertiesVM setter; the handler gets the audio path stored by Open, which
            // stays null until Open has got that far.
            Trace.LogEnter();
            // validate the before we close the dictation properties panel.
            // so that the wrong data would not to be set to audio file and updated in xmp file
            if(ValidateDictationPropertyChanges())
            {
                return;
            }

            if (ShowDicationPropertiesDialog != null)
            {
                ShowDicationPropertiesDialog(_audioFilePath);
            }
        }

        #region Public Properities

        /// <summary>
        /// This is DictationPropertiesVM ViewModel, which is used to
        /// create DictationProperties WPF page.
        /// </summary>
        public DictationPropertiesVM DictationPropertiesVM
        {
            get
            {
                return _dictationPropertiesVM;
            }
            set
            {
                // Requires a non-null value and an attached control; each assignment registers the
                // show-dialog action on the new view model.
                _dictationPropertiesVM = value;
                _dictationPropertiesVM.RegisterCommandAction(RaiseShowDictationPropertiesEvent);
                _correctionControl.SetDictationPropertiesPanelVM(_dictationPropertiesVM);
            }
        }

        public void OnSMAOutOfRange()
        {
            Trace.LogEnter();
            // A notice that is still outstanding blocks new ones.
            if (!_isSMAOutOfRangeHandled)
            {
                return;
            }

            // Example: with a subscriber the event fires and the flag returns to true at once, so
            // the next call fires again; with none the flag stays false and later calls return
            // early until OnSMAOutOfRangeHandled runs.
            _isSMAOutOfRangeHandled = false;

            if (SMAOutOfRange != null)
            {
                SMAOutOfRange(this, EventArgs.Empty);
                _isSMAOutOfRangeHandled = true;
            }
        }

        /// <summary>
        /// Handles SMA recovered type even from the VoiceCommandManager by firing an event to the
        /// FrmCorrection and it in turn informs the Diction.cs.
        /// </summary>
        public void OnSMAOutOfRangeHandled()
        {
            Trace.LogEnter();
            // Because the flag is reset before the event fires, a handler may raise a new
            // out-of-range notice.
            _isSMAOutOfRangeHandled = true;

            // Fire the event to the FrmCorrection.
            if (SMAOutOfRangeHandled != null)
            {
                SMAOutOfRangeHandled(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Whether automatic save feature is enabled
        /// </summary>
        public bool IsAutoSaveEnabled
        {
            get
            {
                return _isAutoSaveEnabled;
            }
            set
            {
                // Changing this neither starts nor stops the timer; it is read on each save
                // attempt and when the timer is started.
                _isAutoSaveEnabled = value;
            }
        }

        /// <summary>
        /// Gets and sets correction control
        /// </summary>
        public CorrectionControl CorrectionControl
        {
            get
            {
                return _correctionControl;
            }
            private set
            {
                _correctionControl = value;
                if (_correctionControl != null)
                {
                    // The view model receives the control's toolbar clicks through this
                    // subscription.
                    _correctionControl.ToolClicked += CorrectionControlToolClicked;
                }
            }
        }

        /// <summary>
        /// Gets audio state
        /// </summary>
        public AudioState State
        {
            // Reports the actual PlayManager.I state, never the pending NextAction.
            get { return PlayManager.I.AudioState; }
        }

        /// <summary>
        /// Gets and set whether RTF is read-only
        /// </summary>
        public bool IsRTFReadOnly
        {
            get
            {
                bool isRTFReadOnly;
                try
                {
                    // Any exception, including a missing control after DeInitialize, reads as
                    // writable.
                    isRTFReadOnly = _correctionControl.IsRTFReadOnly;
                }
                catch
                {
                    isRTFReadOnly = false;
                }
                return isRTFReadOnly;
            }
            set
            {
                if (_correctionControl != null)
                {
                    _correctionControl.IsRTFReadOnly = value;
                }
                // The timer follows this value even without a control: read-only text pauses
                // auto-save and writable text resumes it, whatever IsAutoSaveEnabled says;
                // AutoSaveDocument still checks that flag on each tick.
                _timerAutoSave.Enabled = !value;
            }
        }
        

        /// <summary>
        /// This method is called to enable/disable sizing correction editor window.
        /// </summary>
        /// <param name="sizeable">True enable sizing, false disables sizing</param>
        public void SetCorrectionSizeable(bool sizeable)
        {
            Trace.LogEnter("CorrectionViewModel", "SetCorrectionSizeable", sizeable);

            // FindForm returns null when the control is not on a form, which is tolerated; a host
            // form of another type makes the cast throw InvalidCastException.
            FrmCorrection frmCorrection= (FrmCorrection)_correctionControl.FindForm();
            if (frmCorrection != null)
            {
                frmCorrection.SetSizable(sizeable);
            }
        }

        /// <summary>
        /// Gets aand sets whether control is readonly
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                bool isReadOnly;
                try
                {
                    // Same fallback as IsRTFReadOnly: any failure reads as not read-only.
                    isReadOnly = _correctionControl.IsReadOnly;
                }
                catch
                {
                    isReadOnly = false;
                }
                
                return isReadOnly;
            }
            set
            {
                // Without a control the value is dropped, including the _isReadOnly flag that
                // OnFormFinish and the playback handling read.
                if (_correctionControl != null)
                {
                    _isReadOnly = value;
                    _correctionControl.IsReadOnly = value;
                }
            }
        }

        /// <summary>
        /// Gets the flag whether the SMA recovery event is handled. It is
        /// required to set it to false by the Diction.cs when starting a dictation.
        /// </summary>
        public bool IsSMAOutOfRangeHandled
        {
            get
            {
                // Only OnSMAOutOfRange and OnSMAOutOfRangeHandled change the flag; there is no
                // setter.
                return _isSMAOutOfRangeHandled;
            }
        }

        /// <summary>
        /// Copied onto the control by Open; changing it later does not update an already opened
        /// control.
        /// </summary>
        public bool IsDictationPropertiesPanelVisible { get; set; } = false;

        /// <summary>
        /// Selects, in OnShowDictationPropertiesDialog, between toggling the docked panel and
        /// raising ShowDicationPropertiesDialog.
        /// </summary>
        public bool HasDisplayedDictationProperties { get; set; } = false;
        #endregion Properities

    }
}
