/*
 * Turns SpeechMike device events from a SpeechExecDictation into playback requests and toolbar
 * actions on the correction view model. Initialize must run before any events arrive. It stores
 * the view model and dictation, builds a map from SpeechMike code to user hotkey, subscribes
 * HandleSpeechMikeEvents and wires the timer. Deinitialize unsubscribes and clears the dictation
 * so that Initialize can run again. Events either set PlayManager.I.NextAction directly or call
 * the view model, and F1 to F4 are resolved through the hotkey map to recorder or RTF toolbar
 * items. Fast-forward and rewind also start a one-shot timer that requests playback again when it
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Helpers
{
    /// <summary>
    /// All SpeechMike buble Correction Helper
    /// </summary>
    public sealed class CorrectionSpeechMikeHelper
    {
        /// <summary>
        /// Acts as a one-shot timer: StartDeviceEventTimer starts it, and the elapsed handler,
        /// every incoming device event and Deinitialize stop it.
        /// </summary>
        private Timer _deviceEventTimer = new Timer();
        private CorrectionViewModel _correctionVM;

        /// <summary>
        /// Single shared instance, created on the first read of I.
        /// </summary>
        private static CorrectionSpeechMikeHelper _i;

        #region Device Event Processing

        /// <summary>
        /// Keyed by each hotkey's SpeechMikeCode; HandleSpeechMikeFunctionEvents looks keys up as 1
        /// to 4 for F1 to F4.
        /// </summary>
        private Dictionary<int, HotkeyItem> _smFunctionHotkeys;

        /// <summary>
        /// Event that last started the timer, read by DeviceEventTimer_Elapsed to decide what to do
        /// when the timer fires.
        /// </summary>
        private enAudioControlDeviceEvent _deviceEventTimerEvent;

        /// <summary>
        /// Non-null while initialized with a dictation, which is what makes a repeated Initialize
        /// throw.
        /// </summary>
        private SpeechExecDictation _dictation;

        private CorrectionSpeechMikeHelper()
        {
            Trace.LogEnter("CorrectionSpeechMikeHelper", "CorrectionSpeechMikeHelper");
        }

        /// <summary>
        /// Initialize; uses a dependency injection to spectate device events
        /// </summary>
        public void Initialize(CorrectionViewModel model, HotkeyItem[] userHotkeys, SpeechExecDictation dictation)
        {
            Trace.LogEnter("CorrectionSpeechMikeHelper", "Initialize");

            // Stops a second Initialize from subscribing HandleSpeechMikeEvents twice; a call with
            // a null dictation leaves this field null, so the guard does not trip on the next
            // call.
            if (_dictation != null)
            {
                throw new Exception("CorrectionSpeechMikeHelper was not deinitialized before calling initialize again!");
            }

            _dictation = dictation;

            // Update correction model
            if (_correctionVM != model)
            {
                _correctionVM = model;
            }


            // Rebuilt on each call, so hotkeys from an earlier Initialize are dropped;
            // Dictionary.Add throws ArgumentException if two kept items share a SpeechMikeCode.
            _smFunctionHotkeys = new Dictionary<int, HotkeyItem>();
            if (userHotkeys != null)
            {
                foreach (HotkeyItem hotkeyItem in userHotkeys)
                {
                    // An item is kept only if it is a SpeechMike item, has every bit of
                    // InModuleActionsAndToolbars set (other tab flags may also be set) and has a
                    // nonzero code.
                    if ((hotkeyItem != null) && (hotkeyItem.IsSpeechMikeItem) &&
                        ((hotkeyItem.HotkeyTab & enHotkeyTab.InModuleActionsAndToolbars) == enHotkeyTab.InModuleActionsAndToolbars)
                        && (hotkeyItem.SpeechMikeCode != 0))
                    {
                        _smFunctionHotkeys.Add(hotkeyItem.SpeechMikeCode, hotkeyItem);
                    }
                }
            }

            // With a null dictation nothing is subscribed, so no device events reach this helper.
            if (_dictation != null)
            {
                _dictation.DeviceControlEvent += new DeviceControlDelegate(HandleSpeechMikeEvents);
            }

            _deviceEventTimer.Interval = RecognitionSpeechMikeHelper.DEVICE_EVENT_TIMER_INTERVAL;
            // Removing before adding keeps exactly one Elapsed handler, even though the same
            // instance can be initialized again after Deinitialize.
            _deviceEventTimer.Elapsed -= DeviceEventTimer_Elapsed;
            _deviceEventTimer.Elapsed += DeviceEventTimer_Elapsed;
        }

        /// <summary>
        /// Deinitialize existing instance
        /// </summary>
        public void Deinitialize()
        {
            Trace.LogEnter("CorrectionSpeechMikeHelper", "Deinitialize");

            // Stopping first keeps a pending fast-forward or rewind timer from requesting playback
            // after teardown.
            _deviceEventTimer.Stop();

            if (_dictation != null)
            {
                try
                {
                    // A new delegate for the same instance method compares equal, so this removes
                    // the handler added in Initialize; any exception is swallowed so that
                    // _dictation is still cleared.
                    _dictation.DeviceControlEvent -= new DeviceControlDelegate(HandleSpeechMikeEvents);
                }
                catch
                {
                }

                _dictation = null;
            }
        }

        /// <summary>
        /// Trigger DeviceEventTimer_Elapsed. This is supposed to be used in unit tests only
        /// </summary>
        public void TickDeviceEventTimer()
        {
            // This is supposed to be used in unit tests only as there were no other easy methods to test DeviceEventTimer_Elapsed
            // because of async issues as we need to test play/stop functions delayed in this function
            DeviceEventTimer_Elapsed(null, null);
        }

        private void DeviceEventTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping here makes each Start produce at most one elapse.
            _deviceEventTimer.Stop();

            // Fast-forward and rewind both request playback once the interval has passed with no
            // further device event, because HandleSpeechMikeEvents stops the timer on each event;
            // any other stored event does nothing.
            switch (_deviceEventTimerEvent)
            {
                case enAudioControlDeviceEvent.PRESSED_FAST_FORWARD:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    break;

                case enAudioControlDeviceEvent.PRESSED_REWIND:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    break;

                default: break;
            }
        }

        private void StartDeviceEventTimer(enAudioControlDeviceEvent ControlDeviceEvent)
        {
            _deviceEventTimerEvent = ControlDeviceEvent;
            _deviceEventTimer.Interval = RecognitionSpeechMikeHelper.DEVICE_EVENT_TIMER_INTERVAL;
            _deviceEventTimer.Start();
        }

        private void HandleSpeechMikeFunctionEvents(enAudioControlDeviceEvent spEvent)
        {
            Trace.LogEnter("SpeechMikeHelper", "HandleSpeechMikeFunctionEvents");

            // -1 marks anything other than F1 to F4. For example, PRESSED_F3 gives 3, which is
            // then looked up as key 3 in the hotkey map.
            int smpEvent = -1;
            switch (spEvent)
            {
                case enAudioControlDeviceEvent.PRESSED_F1:
                    smpEvent = 1;
                    break;
                case enAudioControlDeviceEvent.PRESSED_F2:
                    smpEvent = 2;
                    break;
                case enAudioControlDeviceEvent.PRESSED_F3:
                    smpEvent = 3;
                    break;
                case enAudioControlDeviceEvent.PRESSED_F4:
                    smpEvent = 4;
                    break;
                default:
                    break;
            }

            if (smpEvent == -1)
            {
                return;
            }

            // A function key with no assigned hotkey is ignored.
            if (!_smFunctionHotkeys.ContainsKey(smpEvent))
            {
                return;
            }

            var hotkeyItem = _smFunctionHotkeys[smpEvent];

            if (hotkeyItem == null)
            {
                return;
            }

            // Select appropriate toolbar
            global::SpeechExec.Recognition.Settings.UI.Enums.RecorderToolbarItems? recorderToolbarItem = null;
            Settings.UI.Enums.RTFToolbarItems? rtfToolbarItem = null;
            // Resolves the hotkey's function id to a recorder or RTF toolbar item; if both come
            // back set, the recorder item wins because of the else-if below.
            CorrectionToolbar.GetToolbarItem(hotkeyItem.Function.FuncID, out recorderToolbarItem, out rtfToolbarItem);

            if (recorderToolbarItem.HasValue)
            {
                _correctionVM.ExecutePlayerFunctionality(recorderToolbarItem.Value);
            }
            else if (rtfToolbarItem.HasValue)
            {
                _correctionVM.ExecuteRTFFunctionality(rtfToolbarItem.Value, true);
            }
        }

        public void HandleSpeechMikeEvents(enAudioControlDeviceEvent ControlDeviceEvent,
            enAudioControlDevice ControlSource)
        {
            Trace.LogEnter("CorrectionSpeechMikeHelper", "HandleSpeechMikeEvents",
                "ControlDeviceEvent: {0}, ControlSource: {1}", new object[] { ControlDeviceEvent, ControlSource });

            // Every event cancels a pending fast-forward or rewind timer, so the delayed playback
            // request only happens when no other event follows within the interval.
            _deviceEventTimer.Stop();

            // Until the view model reports the out-of-range state as handled, every event is
            // dropped here; a press event is consumed by OnSMAOutOfRangeHandled rather than
            // executed.
            if (!_correctionVM.IsSMAOutOfRangeHandled)
            {
                // Call SMAggregator with the press event to release the lock
                if (RecognitionSpeechMikeHelper.IsPressEvent(ControlDeviceEvent))
                {
                    _correctionVM.OnSMAOutOfRangeHandled();
                }
                return;
            }

            switch (ControlDeviceEvent)
            {
                case enAudioControlDeviceEvent.DevicePause: // Handle Pause
                    {
                        // Play/pause is toggled only when the document is editable; in read-only
                        // mode the pause event is ignored.
                        if (!_correctionVM.IsReadOnly)
                        {
                            _correctionVM.ExecutePlayerFunctionality(global::SpeechExec.Recognition.Settings.UI.Enums.RecorderToolbarItems.statePlayPause);
                        }
                    }
                    break;
                case enAudioControlDeviceEvent.PRESSED_STOP: // Handle Stop
                // Record is treated the same as stop during correction.
                case enAudioControlDeviceEvent.PRESSED_RECORD:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Stop;
                    break;
                case enAudioControlDeviceEvent.DevicePlayStart: // Handle Play
                case enAudioControlDeviceEvent.DevicePlay:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    break;
                // Requests playback, arms the timer and runs the ffwd toolbar command; if no other
                // event follows in time, DeviceEventTimer_Elapsed sets playback again.
                case enAudioControlDeviceEvent.PRESSED_FAST_FORWARD:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;

                    StartDeviceEventTimer(ControlDeviceEvent);
                    _correctionVM.ExecutePlayerFunctionality(global::SpeechExec.Recognition.Settings.UI.Enums.RecorderToolbarItems.ffwd);
                    break;
                // Same sequence as fast-forward, but running the rwd toolbar command.
                case enAudioControlDeviceEvent.PRESSED_REWIND:
                    PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;

                    StartDeviceEventTimer(ControlDeviceEvent);
                    _correctionVM.ExecutePlayerFunctionality(global::SpeechExec.Recognition.Settings.UI.Enums.RecorderToolbarItems.rwd);
                    break;
                // Mic off and mic on only reassert playback when audio is already playing; in any
                // other state they change nothing.
                case enAudioControlDeviceEvent.DeviceMicOff:
                    if (PlayManager.I.AudioState == SpExec.Recorder.Types.Audio.AudioState.Playback ||
                        PlayManager.I.AudioState == SpExec.Recorder.Types.Audio.AudioState.Playback)
                    {
                        if (PlayManager.I.NextAction != SpExec.Recorder.Types.Audio.AudioState.Playback)
                            PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    }
                    break;
                case enAudioControlDeviceEvent.DeviceMicOn:
                    if (PlayManager.I.AudioState == SpExec.Recorder.Types.Audio.AudioState.Playback ||
                        PlayManager.I.AudioState == SpExec.Recorder.Types.Audio.AudioState.Playback)
                    {
                        if (PlayManager.I.NextAction != SpExec.Recorder.Types.Audio.AudioState.Playback)
                            PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    }
                    break;
                // Toggles playback: any state other than Stop requests Stop, and Stop requests
                // Playback.
                case enAudioControlDeviceEvent.PLAY_BACK:
                    if (PlayManager.I.AudioState != SpExec.Recorder.Types.Audio.AudioState.Stop)
                        PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Stop;
                    else
                        PlayManager.I.NextAction = SpExec.Recorder.Types.Audio.AudioState.Playback;
                    break;
                case enAudioControlDeviceEvent.DeviceDictationOutOfRange:
                    _correctionVM.OnSMAOutOfRange();
                    break;
                case enAudioControlDeviceEvent.PRESSED_F1:
                case enAudioControlDeviceEvent.PRESSED_F2:
                case enAudioControlDeviceEvent.PRESSED_F3:
                // All four function keys share one path, which maps each one to its number and
                // runs the assigned hotkey.
                case enAudioControlDeviceEvent.PRESSED_F4: { HandleSpeechMikeFunctionEvents(ControlDeviceEvent); }
                    break;

                default: break;
            }

        }

        #endregion Device Event Processing


        #region Properties

        public static CorrectionSpeechMikeHelper I
        {
            get
            {
                // Created on first access and reused after that.
                if (_i == null)
                {
                    _i = new CorrectionSpeechMikeHelper();
                }
                return _i;
            }
        }

        #endregion // Properties
    }
}
