/*
 * Routes button, cradle and connection events from a SpeechMike dictation device to the
 * recognition view model. The device raises DeviceControlEvent on the dictation object, which
 * calls HandleSpeechMikeEvents. That method applies a general event-to-action mapping
 * (GetFunctionality) and sends button events to HandleSpeechMikeFunctionEvents, which looks them
 * up in user hotkeys first and then in Dragon command bindings. For the two record functions, a
 * press starts a one-shot timer that stops on the next device event. Initialize must run before
 * any event arrives, and Deinitialize detaches everything so that Initialize can attach again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Toolbar;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Enums;
using static Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings.DSUserData;
using SpeechExec.Recognition.Settings.UI.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers
{
    //This class is for handling SpeechMike(Dictation device) ActionControl events
    public sealed class RecognitionSpeechMikeHelper
    {
        /// <summary>
        /// View model that receives every resolved action. Initialize assigns it and it is
        /// dereferenced without null checks, so events must not arrive before Initialize.
        /// </summary>
        private OnlineViewModel _onlineViewModel;
        /// <summary>
        /// Lazily created single instance, returned by I.
        /// </summary>
        private static RecognitionSpeechMikeHelper _i;
        /// <summary>
        /// Delay in milliseconds before a held record button gets its follow-up action. The timer
        /// reads it only in Initialize, so later changes take effect on the next Initialize.
        /// </summary>
        public static int DEVICE_EVENT_TIMER_INTERVAL = 200;
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI message loop rather than on a worker thread.
        /// </summary>
        private Timer _deviceEventTimer = new Timer();
        /// <summary>
        /// Set while the device lies in its cradle (eCadLaidDesk) and cleared on eCadPickUp. While
        /// set, eUnknown maps to NoAction instead of StartSpeechMike.
        /// </summary>
        private bool _isIgnore;
        private bool _isPushToTalk;
        private bool _isRecordStandbyEnabled;
        /// <summary>
        /// User hotkeys keyed by device button. A key found here takes precedence over the same key
        /// in _dragonCommandBindings.
        /// </summary>
        private Dictionary<DragonCommandBindingKeys, HotkeyItem> _smFunctionHotkeys;
        private Dictionary<DragonCommandBindingKeys, string> _dragonCommandBindings;
        /// <summary>
        /// Record function remembered by DeviceEventTimer_Start and replayed by
        /// DeviceEventTimer_Tick.
        /// </summary>
        private RecorderToolbarItems _functionalityTimerEvent;
        /// <summary>
        /// Non-null marks the helper as initialized. The overload without a dictation passes null,
        /// so it never sets this guard and never subscribes to device events.
        /// </summary>
        private SpeechExecDictation _dictation;

        private RecognitionSpeechMikeHelper()
        {
            Trace.LogEnter();
        }

        public void Initialize(OnlineViewModel model)
        {
            Initialize(model, null, null, null);
        }

        public void Initialize(OnlineViewModel model, HotkeyItem[] userHotkeys, DragonCommandBindingDataTable dragonCommandBindings,
            SpeechExecDictation dictation)
        {
            Trace.LogEnter();
            // A second Initialize after one that received a dictation does nothing until
            // Deinitialize clears _dictation.
            if (_dictation != null)
            {
                return;
            }
            _dictation = dictation;

            if (_onlineViewModel != model)
            {
                _onlineViewModel = model;
            }

            try
            {
                // Detaching before attaching keeps a repeated Initialize on the same model from
                // subscribing the LED handler twice.
                _onlineViewModel.SpeechMikeLedOnOff -= OnlineViewModel_SpeechMikeLedOnOff;
            }
            catch { }
            _onlineViewModel.SpeechMikeLedOnOff += OnlineViewModel_SpeechMikeLedOnOff;

            _smFunctionHotkeys = new Dictionary<DragonCommandBindingKeys, HotkeyItem>();
            if (userHotkeys != null)
            {
                foreach (HotkeyItem item in userHotkeys)
                {
                    // Only items marked as SpeechMike items, on the SpeechMike tab, and with a
                    // nonzero device code are kept. Two kept items with the same button key make
                    // Add throw ArgumentException, which ends Initialize before the device event
                    // and timer are wired.
                    if (item != null && item.IsSpeechMikeItem &&
                        (item.HotkeyTab & enHotkeyTab.eSpeechMikeTab) == enHotkeyTab.eSpeechMikeTab &&
                        item.SpeechMikeCode != 0)
                    {
                        _smFunctionHotkeys.Add(item.DeviceButtonCode.ToDragonCommandBindingKeys(), item);
                    }
                }
            }

            _dragonCommandBindings = new Dictionary<DragonCommandBindingKeys, string>();
            if (dragonCommandBindings != null)
            {
                foreach (DragonCommandBindingRow row in dragonCommandBindings)
                {
                    // Rows with an empty command are skipped. Duplicate binding keys throw in Add,
                    // just as duplicate hotkey keys do above.
                    if (!string.IsNullOrEmpty(row.DragonCommand))
                    {
                        _dragonCommandBindings.Add(row.DragonCommandBindingKey, row.DragonCommand);
                    }
                }
            }

            if (_dictation != null)
            {
                _dictation.DeviceControlEvent += HandleSpeechMikeEvents;
            }

            _isIgnore = false;
            _deviceEventTimer.Interval = DEVICE_EVENT_TIMER_INTERVAL;
            // The remove-then-add pattern keeps exactly one Tick handler across repeated
            // Initialize calls.
            _deviceEventTimer.Tick -= DeviceEventTimer_Tick;
            _deviceEventTimer.Tick += DeviceEventTimer_Tick;
        }

        /// <summary>
        /// Stops any pending record timer, forces the LED off, and detaches from the view model and
        /// the dictation. The hotkey and binding dictionaries are left in place until the next
        /// Initialize rebuilds them.
        /// </summary>
        public void Deinitialize()
        {
            Trace.LogEnter();
            DeviceEventTimer_Stop();
            OnlineViewModel_SpeechMikeLedOnOff(false);
            try
            {
                if (_onlineViewModel != null)
                {
                    _onlineViewModel.SpeechMikeLedOnOff -= OnlineViewModel_SpeechMikeLedOnOff;
                }
            }
            catch { }

            if (_dictation != null)
            {
                try
                {
                    _dictation.DeviceControlEvent -= HandleSpeechMikeEvents;
                }
                catch { }
                _dictation = null;
            }
            _isIgnore = false;
        }

        private void DeviceEventTimer_Start(RecorderToolbarItems functionality)
        {
            _functionalityTimerEvent = functionality;
            _deviceEventTimer.Start();
        }

        private void DeviceEventTimer_Stop()
        {
            _deviceEventTimer.Stop();
        }

        /// <summary>
        /// One-shot: the timer stops itself first, so each Start yields at most one tick. It fires
        /// only if no other device event arrived within the interval, because
        /// HandleSpeechMikeEvents stops the timer on every event.
        /// </summary>
        private void DeviceEventTimer_Tick(Object sender, EventArgs e)
        {
            DeviceEventTimer_Stop();
            if (_functionalityTimerEvent == RecorderToolbarItems.RecordLeftSpeechMike
                || _functionalityTimerEvent == RecorderToolbarItems.RecordRightSpeechMike)
            {
                _onlineViewModel.ProcessSpeechMikeAction(_functionalityTimerEvent,
                    _isRecordStandbyEnabled);
            }
        }

        /// <summary>
        /// Resolves a button event to a user function or a Dragon voice command. Events with no
        /// button key, or with neither mapping, are dropped. Only the two record functions act on
        /// release. Every other mapping acts on any non-release event, which includes presses,
        /// double clicks and wheel steps.
        /// </summary>
        private void HandleSpeechMikeFunctionEvents(enAudioControlDeviceEvent spEvent)
        {
            Trace.LogEnter();
            bool lIsReleaseEvent = IsReleaseEvent(spEvent);
            DragonCommandBindingKeys? DeviceButtonCode = spEvent.ToDragonCommandBindingKeys();
            if (!DeviceButtonCode.HasValue)
            {
                return;
            }
            DragonCommandBindingKeys buttonKey = DeviceButtonCode.Value;
            HotkeyItem shInfo = _smFunctionHotkeys.ContainsKey(buttonKey) ? _smFunctionHotkeys[buttonKey] : null;
            string dragonCommand = _dragonCommandBindings.ContainsKey(buttonKey) ? _dragonCommandBindings[buttonKey] : null;

            if (shInfo == null && string.IsNullOrEmpty(dragonCommand))
            {
                return;
            }

            if (shInfo != null)
            {
                // A function ID can resolve to a main-toolbar item or an RTF-toolbar item. The
                // main toolbar is checked first.
                RecognitionToolbar.GetToolbarItem(shInfo.Function.FuncID, out RecorderToolbarItems? elementMainToolbar, out RTFToolbarItems? elementRtfToolbar);
                if (elementMainToolbar.HasValue)
                {
                    switch (elementMainToolbar)
                    {
                        case RecorderToolbarItems.RecordLeftSpeechMike:
                            // Example: Command1Pressed bound to RecordLeftSpeechMike sends
                            // StartLeftSpeechMike and starts the 200 ms timer. If Command1Released
                            // comes 120 ms later, HandleSpeechMikeEvents stops the timer and this
                            // branch sends StopLeftSpeechMike, so no tick fires. If the button is
                            // held past 200 ms, the tick sends RecordLeftSpeechMike.
                            if (lIsReleaseEvent)
                            {
                                _onlineViewModel.ProcessSpeechMikeAction(RecorderToolbarItems.StopLeftSpeechMike,
                                    _isRecordStandbyEnabled);
                            }
                            else
                            {
                                _onlineViewModel.ProcessSpeechMikeAction(RecorderToolbarItems.StartLeftSpeechMike,
                                    _isRecordStandbyEnabled);
                                DeviceEventTimer_Start(elementMainToolbar.Value);
                            }
                            break;
                        case RecorderToolbarItems.RecordRightSpeechMike:
                            if (lIsReleaseEvent)
                            {
                                _onlineViewModel.ProcessSpeechMikeAction(RecorderToolbarItems.StopRightSpeechMike,
                                    _isRecordStandbyEnabled);
                            }
                            else
                            {
                                _onlineViewModel.ProcessSpeechMikeAction(RecorderToolbarItems.StartRightSpeechMike,
                                    _isRecordStandbyEnabled);
                                DeviceEventTimer_Start(elementMainToolbar.Value);
                            }
                            break;
                        default:
                            if (!lIsReleaseEvent)
                            {
                                _onlineViewModel.ProcessSpeechMikeAction(elementMainToolbar.Value,
                                    _isRecordStandbyEnabled);
                            }
                            break;
                    }
                }
                else if (elementRtfToolbar.HasValue && !lIsReleaseEvent)
                {
                    _onlineViewModel.ExecuteFunctionality(elementRtfToolbar.Value, true);
                }
            }
            else if (!lIsReleaseEvent)
            {
                // No hotkey matched, so the bound Dragon command text is sent to Mimic on press
                // only.
                _onlineViewModel.Mimic(dragonCommand);
            }
        }

        /// <summary>
        /// Classifies by enum member name. eDictationCommand3Pressed gives true. DoubleClick and
        /// wheel members give false for both this and IsReleaseEvent.
        /// </summary>
        public static bool IsPressEvent(enAudioControlDeviceEvent ControlDeviceEvent)
        {
            return ControlDeviceEvent.ToString().EndsWith("Pressed", StringComparison.Ordinal);
        }

        public static bool IsReleaseEvent(enAudioControlDeviceEvent ControlDeviceEvent)
        {
            return ControlDeviceEvent.ToString().EndsWith("Released", StringComparison.Ordinal);
        }

        /// <summary>
        /// Maps cradle, connection, battery and remote events to a general action, and returns
        /// NoAction for anything else, including button events. It also updates _isIgnore as a side
        /// effect, so call order matters: eCadLaidDesk followed by eUnknown yields NoAction, while
        /// eCadPickUp followed by eUnknown yields StartSpeechMike.
        /// </summary>
        public RecorderToolbarItems GetFunctionality(enAudioControlDeviceEvent deviceEvent)
        {
            switch (deviceEvent)
            {
                case enAudioControlDeviceEvent.eCadLaidDesk:
                    _isIgnore = true;
                    return RecorderToolbarItems.StopSpeechMike;

                case enAudioControlDeviceEvent.eReconnectedOne:
                    return RecorderToolbarItems.MikeConnected;

                case enAudioControlDeviceEvent.eCadPickUp:
                    _isIgnore = false;
                    // On pick-up, recording starts only in push-to-talk mode.
                    return _isPushToTalk
                        ? RecorderToolbarItems.StartSpeechMike
                        : RecorderToolbarItems.NoAction;

                case enAudioControlDeviceEvent.eDisconnectedOne:
                    return RecorderToolbarItems.MikeDisconnected;

                case enAudioControlDeviceEvent.eKillApps:
                    return RecorderToolbarItems.DeviceKillApps;

                case enAudioControlDeviceEvent.eBatteryLow:
                    return RecorderToolbarItems.DeviceBatteryLow;

                case enAudioControlDeviceEvent.eUnknown:
                    return _isIgnore
                        ? RecorderToolbarItems.NoAction
                        : RecorderToolbarItems.StartSpeechMike;

                case enAudioControlDeviceEvent.eSpeechMikeControlRemoteOn:
                    return RecorderToolbarItems.DeviceControlRemoteOn;
                default:
                    return RecorderToolbarItems.NoAction;
            }
        }

        /// <summary>
        /// Entry point for every device event. The order is: hide the Dragon correction window,
        /// stop the record timer, apply the out-of-range gate, send the general action, then
        /// dispatch the specific handling below.
        /// </summary>
        public void HandleSpeechMikeEvents(enAudioControlDeviceEvent ControlDeviceEvent, enAudioControlDevice ControlSource)
        {
            Trace.LogEnter("ControlDeviceEvent: {0}, ControlSource: {1}, _isPushToTalk: {2}", ControlDeviceEvent, ControlSource, _isPushToTalk);

            // Releases and cradle put-down or pick-up leave the correction window open. Every
            // other event hides it.
            if (!IsReleaseEvent(ControlDeviceEvent) && !IsPickedUpOrLaidDownEvent(ControlDeviceEvent))
            {
                SingletonManager.DragonWrapper.HideDragonCorrectionWindow();
            }

            // Stopping the timer here is what cancels the delayed record action when the release
            // or any other event comes within the interval.
            DeviceEventTimer_Stop();

            // While the out-of-range state is not handled, events are swallowed. A press marks it
            // handled but is itself consumed, so it triggers no function.
            if(!_onlineViewModel.IsSMAOutOfRangeHandled)
            {
                if (IsPressEvent(ControlDeviceEvent))
                {
                    _onlineViewModel.OnSMAOutOfRangeHandled();
                }
                return;
            }
            // Sent for every event that passes the gate. For button events GetFunctionality
            // returns NoAction, and the real handling comes from the switch below.
            _onlineViewModel.ProcessSpeechMikeAction(GetFunctionality(ControlDeviceEvent),
                _isRecordStandbyEnabled);

            switch (ControlDeviceEvent)
            {
                case enAudioControlDeviceEvent.eSdpShortPress5:
                    _onlineViewModel.OnSMAOutOfRange();
                    break;

                case enAudioControlDeviceEvent.eDictationCommand1Pressed:
                case enAudioControlDeviceEvent.eDictationCommand2Pressed:
                case enAudioControlDeviceEvent.eDictationCommand3Pressed:
                case enAudioControlDeviceEvent.eDictationCommand4Pressed:
                case enAudioControlDeviceEvent.eDictationCommand5Pressed:
                case enAudioControlDeviceEvent.eDictationCommand6Pressed:
                case enAudioControlDeviceEvent.eDictationCommand7Pressed:
                case enAudioControlDeviceEvent.eDictationCommand8Pressed:
                case enAudioControlDeviceEvent.eDictationCommand9Pressed:
                case enAudioControlDeviceEvent.eDictationCommand1Released:
                case enAudioControlDeviceEvent.eDictationCommand2Released:
                case enAudioControlDeviceEvent.eDictationCommand3Released:
                case enAudioControlDeviceEvent.eDictationCommand4Released:
                case enAudioControlDeviceEvent.eDictationCommand5Released:
                case enAudioControlDeviceEvent.eDictationCommand6Released:
                case enAudioControlDeviceEvent.eDictationCommand7Released:
                case enAudioControlDeviceEvent.eDictationCommand8Released:
                case enAudioControlDeviceEvent.eDictationCommand9Released:
                case enAudioControlDeviceEvent.eDictationCommand1DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand2DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand3DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand4DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand5DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand6DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand7DoubleClick:
                case enAudioControlDeviceEvent.eDictationCommand8DoubleClick:
                case enAudioControlDeviceEvent.eSDPWheelInc:
                case enAudioControlDeviceEvent.eSDPWheelDec:
                    HandleSpeechMikeFunctionEvents(ControlDeviceEvent);
                    break;

                case enAudioControlDeviceEvent.eSpeechMikePutOnDesk:
                    // Auto-stop on put-down applies only when the setting is on and recognition is
                    // currently Started.
                    if (SpeechMikePremium_AutoStopAfterPutOnDesk && _onlineViewModel.CurrentState == RecognitionState.Started)
                    {
                        _onlineViewModel.StopAsync();
                    }
                    break;
            }
        }

        private bool IsPickedUpOrLaidDownEvent(enAudioControlDeviceEvent ControlDeviceEvent)
        {
            return ControlDeviceEvent == enAudioControlDeviceEvent.eSpeechMikePutOnDesk
                || ControlDeviceEvent == enAudioControlDeviceEvent.eSpeechMikePickedUp;
        }

        /// <summary>
        /// Switches the device LED between record mode and off. It writes only when the state
        /// differs and a device object exists. COM errors are ignored silently, and other
        /// exceptions are logged at debug level.
        /// </summary>
        private void OnlineViewModel_SpeechMikeLedOnOff(bool onOff)
        {
            Trace.LogEnter();
            try
            {
                var f = onOff
                    ? SpeechMagic.SmXAudioLib.SmXAudioLEDState.eModeRecord
                    : SpeechMagic.SmXAudioLib.SmXAudioLEDState.eModeOff;
                if (RecognitionHelper.SmAudio != null && RecognitionHelper.SmAudio.LEDState != f)
                {
                    RecognitionHelper.SmAudio.LEDState = f;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            catch (Exception ex)
            {
                Trace.LogDebug(ex);
            }
        }

        /// <summary>
        /// The private constructor leaves this getter as the way other code obtains an instance. It
        /// is created on first access.
        /// </summary>
        public static RecognitionSpeechMikeHelper I
        {
            get
            {
                if (_i == null)
                {
                    _i = new RecognitionSpeechMikeHelper();
                }
                return _i;
            }
        }

        /// <summary>
        /// Write-only. It is read only by GetFunctionality when handling eCadPickUp.
        /// </summary>
        public bool IsPushToTalk
        {
            set
            {
                _isPushToTalk = value;
            }
        }

        /// <summary>
        /// Write-only. It is passed unchanged with every ProcessSpeechMikeAction call.
        /// </summary>
        public bool IsRecordStandbyEnabled
        {
            set
            {
                _isRecordStandbyEnabled = value;
            }
        }

        /// <summary>
        /// Read only by the eSpeechMikePutOnDesk case in HandleSpeechMikeEvents.
        /// </summary>
        public bool SpeechMikePremium_AutoStopAfterPutOnDesk { private get; set; }

    }
}
