/*
 * The recorder/player component that the worklist drives. Every transport and edit call hands on to the
 * audio engine (AudioManager), whose state changes come back as StateEvent and whose device buttons come
 * back as DeviceControlEvent. The window side keeps what the host sets (mode, title, labels, switches);
 * ShowDialog opens the recorder window through its controller, which applies them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SpExec.Recorder.Resources.Properties;
using SpExec.Recorder.Types.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing;
using Zentevik.GALNENIA.SpeechExec.RecorderController;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Engine = Zentevik.GALNENIA.SpeechExec.AudioManager.AudioManager;
using UIEvent = SpExec.Recorder.Types.UI.UIControlEvent;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    public partial class SpeechExecDictation
    {
        /// <summary>
        /// Created with the component; the transport calls and most properties below hand on to it.
        /// </summary>
        private readonly Engine m_engine = new Engine();
        /// <summary>
        /// Commands the host set through SetCommand; a command never set reads as false.
        /// </summary>
        private readonly Dictionary<enCommand, bool> m_commands = new Dictionary<enCommand, bool>();
        /// <summary>
        /// Keyed by object so that UI elements, toolbar buttons and menu commands share one table.
        /// Boxed enums of different types never compare equal, so a toolbar button and a menu
        /// command with the same number stay separate.
        /// </summary>
        private readonly Dictionary<object, bool> m_enabled = new Dictionary<object, bool>();
        private readonly Dictionary<enUIElement, string> m_texts = new Dictionary<enUIElement, string>();
        private readonly DateTime m_created = DateTime.Now;
        private readonly RecorderWindowController m_recorder;
        /// <summary>
        /// Starts as an empty array rather than null, and SetUserLabels replaces null with an empty
        /// array, so the window can read the labels without a null check.
        /// </summary>
        private string[] m_userLabels = new string[0];
        /// <summary>
        /// Starts as an empty array, and UpdateHotkeys replaces null with an empty array, so
        /// AnswerHotkey can search it without a null check.
        /// </summary>
        private HotkeyItem[] m_hotkeys = new HotkeyItem[0];
        private enAppMode m_appMode;
        /// <summary>
        /// Set by Initialize and cleared by Deinitialize; CheckInitialized guards only New and
        /// Open.
        /// </summary>
        private bool m_initialized;

        public SpeechExecDictation()
        {
            ExecAudioSettings = new ExecAudioSettings { Features = m_engine.AudioSettingsFeatures };
            SpecialInstruction = new SpecialInstructionControl(m_engine.SpecialInstruction);
            // The controller listens to the engine's state changes itself and closes the window
            // when the engine reports Close.
            m_recorder = new RecorderWindowController(this, m_engine);
            // Each engine state goes out converted by ToAudioState; for example,
            // FastForwardControl reaches the host as PLAY.
            m_engine.AudioStateChanged += s => StateEvent?.Invoke(ToAudioState(s));
            m_engine.SoundLengthChanged += l => FileLengthEvent?.Invoke(l);
            m_engine.DeviceButtonPressed += b =>
            {
                // Buttons with no mapping come back as null and are dropped; every mapped button
                // is reported as coming from FOOT_CONTROL.
                enAudioControlDeviceEvent? controlEvent = ToDeviceControlEvent(b);
                if (controlEvent.HasValue)
                    DeviceControlEvent?.Invoke(controlEvent.Value, enAudioControlDevice.FOOT_CONTROL);
            };
        }

        public event StateDelegate StateEvent;
        public event ErrorDelegate ErrorEvent;
        public event UIControlDelegate UIControlEvent;
        public event DeviceControlDelegate DeviceControlEvent;
        public event BarcodeScanEventHandler BarcodeScannedEvent;
        /// <summary>One of the user's hotkeys was pressed in the recorder window: the host runs its function.</summary>
        public event HotkeyDelegate HotkeyEvent;
        /// <summary>A session end reached the recorder window; a handler may refuse it.</summary>
        public event System.ComponentModel.CancelEventHandler SystemShutdownInitiated;

        public LicenseController Licensing
        {
            get { return EnterpriseLicensing; }
        }

        public AudioSettings AudioSettings
        {
            get { return ExecAudioSettings; }
        }

        public ExecAudioSettings ExecAudioSettings { get; private set; }

        public SpecialInstructionControl SpecialInstruction { get; private set; }

        public enAppMode AppMode
        {
            get { return m_appMode; }
            // The engine runs as a recorder only when the mode is RECORDER; every other mode sets
            // IsRecorder to false.
            set { m_appMode = value; m_engine.IsRecorder = value == enAppMode.RECORDER; }
        }

        /// <summary>
        /// The window reads these only when UpdateLayout runs, so setting them while it is open
        /// changes nothing on screen until the next refresh.
        /// </summary>
        public enUIMode UIMode { get; set; }
        public enTitleBarText TitleBarText { get; set; }
        public string TitleBarTextString { get; set; } = "";
        public TitleBarVisibility TitleBarVisibility { get; set; }
        /// <summary>
        /// Unlike the plain properties around it, this setter refreshes an open window straight
        /// away.
        /// </summary>
        public string StatusbarLabel { get { return m_statusbarLabel; } set { m_statusbarLabel = value; m_recorder.UpdateLayout(); } }
        private string m_statusbarLabel = "";
        public bool AlwaysOnTop { get; set; }
        public bool ShowInTaskbar { get; set; }

        /// <summary>Whether the recorder window is open.</summary>
        public bool Visible
        {
            // True for as long as ShowDialog is running.
            get { return m_recorder.IsOpen; }
        }

        public bool SequencedRecording
        {
            get { return m_engine.IsSequencedRecording; }
            set { m_engine.IsSequencedRecording = value; }
        }

        /// <summary>The WPF panel (sequenced recording) that the window shows in its extension slot.</summary>
        public object ExtendedCustomControl { get; set; }

        public bool ShowAppendModeOnToolbar { get; set; }
        public bool ShowDs2RecordingFormat { get; set; }
        public bool ShouldCheckSoundPosition { get; set; }
        /// <summary>
        /// The window reads this and the next property in UpdateLayout.
        /// </summary>
        public bool UseToggleButtonForDictationProperties { get; set; }
        public bool IsDictationPropertiesPanelVisible { get; set; }
        public bool CanEdit { get; set; } = true;

        /// <summary>The WPF panel of dictation properties that the window hosts.</summary>
        public object DictationPropertiesPanelControl { get; set; }

        public bool ForceAppendMode
        {
            get { return m_engine.ForceAppendMode; }
            set { m_engine.ForceAppendMode = value; }
        }

        public enAudioState State
        {
            get { return ToAudioState(m_engine.State); }
        }

        /// <summary>
        /// True only for Playback; State reports PLAY for fast forward and fast rewind as well, so
        /// the two can disagree.
        /// </summary>
        public bool IsPlaying
        {
            get { return m_engine.State == AudioState.Playback; }
        }

        public string FileName
        {
            get { return m_engine.FilePath; }
        }

        public bool FileModified
        {
            get { return m_engine.IsModified; }
        }

        public int FileLength
        {
            get { return m_engine.SoundLength; }
        }

        public int FilePosition
        {
            get { return m_engine.SoundPosition; }
            set { m_engine.SoundPosition = value; }
        }

        public int SelectionStart
        {
            get { return m_engine.SelectionStart; }
            set { m_engine.SelectionStart = value; }
        }

        public int SelectionEnd
        {
            get { return m_engine.SelectionEnd; }
            set { m_engine.SelectionEnd = value; }
        }

        /// <summary>
        /// Casts through int, so enRecordMode and the engine's RecordMode must keep the same
        /// numbers for the same modes.
        /// </summary>
        public enRecordMode RecordMode
        {
            get { return (enRecordMode)(int)m_engine.RecordMode; }
            set { m_engine.RecordMode = (RecordMode)(int)value; }
        }

        /// <summary>Makes the component ready; the window speaks the language of the culture.</summary>
        public void Initialize(string cultureName)
        {
            // Strings.Culture is static, so the most recent Initialize sets the window language
            // for every component. An unknown culture name throws here, before m_initialized is
            // set, which leaves the component uninitialized.
            Strings.Culture = CultureInfo.GetCultureInfo(cultureName);
            m_initialized = true;
        }

        public void Deinitialize()
        {
            // Closes the engine's open file before marking the component uninitialized.
            Close();
            m_initialized = false;
        }

        /// <summary>Creates a new, empty dictation file in the recording format and opens it for recording.</summary>
        public void New(string fileName, string password)
        {
            CheckInitialized();
            // A RecordingFormat other than CUSTOM records in the STANDARDPLAY format.
            m_engine.New(fileName, AudioSettings.RecordingFormat == enAudioFormat.CUSTOM ? AudioSettings.CustomRecordingFormat : SupportedAudioFormats.STANDARDPLAY.WaveFormatEx);
        }

        public void Open(string fileName)
        {
            CheckInitialized();
            // File.Exists is also false for an invalid path or one that can't be accessed.
            if (!File.Exists(fileName))
            {
                // The host hears of the missing file through ErrorEvent first, and the exception
                // is thrown after that.
                ErrorEvent?.Invoke(enError.FILE_ERROR);
                throw new FileNotFoundException("The dictation file does not exist.", fileName);
            }
            m_engine.Open(fileName);
        }

        public void Save() => m_engine.Save();

        public void Close() => m_engine.Close();

        /// <summary>
        /// The transport calls skip the initialization check; their results reach the host as
        /// StateEvent through the constructor's handler.
        /// </summary>
        public void Play() => m_engine.Play();

        public void Stop() => m_engine.Stop();

        public void Record() => m_engine.Record();

        public void RecordPause() => m_engine.RecordPause();

        public void RecordIndexMarker() => m_engine.RecordIndexMarker();

        public void RecordSpokenInstruction() => m_engine.RecordSpokenInstruction();

        public void FastForward() => m_engine.FastForward();

        public void FastRewind() => m_engine.FastRewind();

        /// <summary>Goes to the next spoken instruction or index marker.</summary>
        public void NextInstruction() => m_engine.GoToMark(true);

        /// <summary>
        /// The false argument makes the engine search backward from the current position.
        /// </summary>
        public void PreviousInstruction() => m_engine.GoToMark(false);

        /// <summary>Plays the part between the two positions (ms).</summary>
        public void PlayFromTo(int from, int to) => m_engine.PlayFromTo(from, to);

        public void ActivateDeviceControl() => m_engine.ActivateDeviceControl();

        public bool CheckFirstSpeechMikeIsOutOfRange() => m_engine.CheckFirstSpeechMikeIsOutOfRange();

        /// <summary>The time (ms) since the component was created.</summary>
        public long GetOnlineTimeMiliSeconds()
        {
            // Elapsed local time since construction, with fractions of a millisecond truncated;
            // for example, 1.5 s gives 1500.
            return (long)(DateTime.Now - m_created).TotalMilliseconds;
        }

        /// <summary>Shows the recorder window over the open dictation until it is closed.</summary>
        public void ShowDialog(BarcodeScanArgs barcodeScanArgs) => m_recorder.ShowDialog(barcodeScanArgs);

        /// <summary>
        /// Closes only the window; the engine's file stays open until Close is called.
        /// </summary>
        public void Hide() => m_recorder.Close();

        /// <summary>Presses the window's button (its host hears of it as of a click); without a window only the host hears of it.</summary>
        public void RaiseUIControlEvent(enUIControlEvent eventType)
        {
            // Press returns false when no window is open or the event has no button;
            // DICTATION_PROPERTY, for example, always goes straight to the host.
            if (!m_recorder.Press(eventType))
                NotifyUIControlEvent(eventType);
        }

        internal void NotifyUIControlEvent(enUIControlEvent eventType) => UIControlEvent?.Invoke(eventType);

        internal void RaiseBarcodeScanned(BarcodeScanArgs args) => BarcodeScannedEvent?.Invoke(args);

        internal void RaiseSystemShutdownInitiated(System.ComponentModel.CancelEventArgs e) => SystemShutdownInitiated?.Invoke(this, e);

        internal void RaiseError(enError error) => ErrorEvent?.Invoke(error);

        /// <summary>
        /// Unlike Set, this does not refresh the window, so a command's visibility changes only at
        /// the next UpdateLayout.
        /// </summary>
        public void SetCommand(enCommand command, bool value) => m_commands[command] = value;

        public bool GetCommand(enCommand command)
        {
            bool value;
            // A command that was never set counts as off.
            return m_commands.TryGetValue(command, out value) && value;
        }

        /// <summary>
        /// Goes through Set, which stores the value and refreshes an open window.
        /// </summary>
        public void SetMenuCommand(enMenuCommand command, bool enabled) => Set(command, enabled);

        public void SetToolbarButton(enToolbarButton button, bool enabled) => Set(button, enabled);

        public void SetUIElement(enUIElement element, bool visible) => Set(element, visible);

        public void SetUIElementsText(enUIElement element, string text)
        {
            // Overwrites any earlier text for the element and refreshes the window.
            m_texts[element] = text;
            m_recorder.UpdateLayout();
        }

        /// <summary>Whether the component itself does what the window's button asks, or leaves it to its host.</summary>
        public void SetDefaultUIControlHandling(enUIControlEvent eventType, bool handledByComponent)
        {
            // Only the five events that ToUIControlEvent maps reach the engine; the others, such
            // as MARK_BEGIN_OF_SELECTION, are ignored.
            UIEvent? uiControlEvent = ToUIControlEvent(eventType);
            if (uiControlEvent.HasValue)
                m_engine.SetDefaultUIControlHandling(uiControlEvent.Value, handledByComponent);
        }

        /// <summary>Whether the host switched the element, button or menu command on (true when it never switched it).</summary>
        internal bool IsEnabled(object item)
        {
            bool value;
            // An item the host never set counts as on; for example, the toolbar row shows until
            // SetUIElement(TOOLBAR, false) is called.
            return !m_enabled.TryGetValue(item, out value) || value;
        }

        internal string GetText(enUIElement element)
        {
            string text;
            // Null means no text was set, and the window then keeps its own.
            return m_texts.TryGetValue(element, out text) ? text : null;
        }

        internal string[] UserLabels
        {
            get { return m_userLabels; }
        }

        internal HotkeyItem[] Hotkeys
        {
            get { return m_hotkeys; }
        }

        public void SetControlDeviceButtons(enAudioControlDevice device, bool enabled)
        {
            // True turns the engine's device control on and false turns it off.
            if (enabled)
                m_engine.ActivateDeviceControl();
            else
                m_engine.DeactivateDeviceControl();
        }

        /// <summary>Sets the labels of the window; the old ones come back in the argument.</summary>
        public void SetUserLabels(ref string[] labels)
        {
            // Swaps the arrays: passing {"A"} stores it and hands back the previous labels;
            // passing null stores an empty array.
            string[] old = m_userLabels;
            m_userLabels = labels ?? new string[0];
            labels = old;
            m_recorder.UpdateLayout();
        }

        /// <summary>The user's hotkeys, which the window's menus show and answer.</summary>
        public void UpdateHotkeys(HotkeyItem[] hotkeys)
        {
            m_hotkeys = hotkeys ?? new HotkeyItem[0];
            m_recorder.UpdateLayout();
        }

        /// <summary>Raises <see cref="HotkeyEvent"/> for the user's hotkey of the key; false when the key is none of them.</summary>
        internal bool AnswerHotkey(Keys keyData)
        {
            // Entries set to Keys.None are skipped, so an unassigned hotkey never matches; when
            // two entries share a key, the first one wins.
            HotkeyItem hotkey = m_hotkeys.FirstOrDefault(h => h.KeyData != Keys.None && h.KeyData == keyData);
            if (hotkey == null)
                return false;
            HotkeyEvent?.Invoke(hotkey);
            return true;
        }

        private void Set(object item, bool value)
        {
            // Overwrites the stored value, then refreshes an open window.
            m_enabled[item] = value;
            m_recorder.UpdateLayout();
        }

        /// <summary>
        /// The controller's OnCommandExecuting reverses this mapping by taking the first
        /// enUIControlEvent that maps to a given event, so each event here must come from only one
        /// value. Note that CANCEL maps to Close and CLOSE maps to Exit.
        /// </summary>
        internal static UIEvent? ToUIControlEvent(enUIControlEvent eventType)
        {
            switch (eventType)
            {
                case enUIControlEvent.FINISH:
                    return UIEvent.Finish;
                case enUIControlEvent.SUSPEND:
                    return UIEvent.Suspend;
                case enUIControlEvent.CANCEL:
                    return UIEvent.Close;
                case enUIControlEvent.CLOSE:
                    return UIEvent.Exit;
                case enUIControlEvent.DICTATION_PROPERTY:
                    return UIEvent.DictationProperties;
                default:
                    return null;
            }
        }

        private static enAudioControlDeviceEvent? ToDeviceControlEvent(SpeechMikeControlDeviceEvent button)
        {
            switch (button)
            {
                case SpeechMikeControlDeviceEvent.Record:
                    return enAudioControlDeviceEvent.PRESSED_RECORD;
                case SpeechMikeControlDeviceEvent.Stop:
                    return enAudioControlDeviceEvent.PRESSED_STOP;
                case SpeechMikeControlDeviceEvent.REW:
                    return enAudioControlDeviceEvent.PRESSED_REWIND;
                case SpeechMikeControlDeviceEvent.FWD:
                    return enAudioControlDeviceEvent.PRESSED_FAST_FORWARD;
                case SpeechMikeControlDeviceEvent.Eol:
                    return enAudioControlDeviceEvent.PRESSED_END_OF_LETTER;
                case SpeechMikeControlDeviceEvent.Priority:
                    return enAudioControlDeviceEvent.PRESSED_PRIORITY;
                case SpeechMikeControlDeviceEvent.Insert:
                    return enAudioControlDeviceEvent.PRESSED_OVERWRITE;
                case SpeechMikeControlDeviceEvent.Command:
                    return enAudioControlDeviceEvent.PRESSED_INSTRUCTION;
                case SpeechMikeControlDeviceEvent.Play:
                // Play and PlayStop both reach the host as PLAY_BACK.
                case SpeechMikeControlDeviceEvent.PlayStop:
                    return enAudioControlDeviceEvent.PLAY_BACK;
                default:
                    // Any other button is dropped by the constructor's handler.
                    return null;
            }
        }

        private void CheckInitialized()
        {
            // Thrown by New and Open before any work is done, so the engine is left untouched.
            if (!m_initialized)
                throw new InvalidOperationException("The dictation component is not initialized.");
        }

        private static enAudioState ToAudioState(AudioState state)
        {
            switch (state)
            {
                case AudioState.Close:
                case AudioState.Unknown:
                    // An engine that is closed or in an unknown state reports NOT_READY.
                    return enAudioState.NOT_READY;
                case AudioState.Playback:
                case AudioState.FastForwardControl:
                case AudioState.FastRewindControl:
                    return enAudioState.PLAY;
                case AudioState.Record:
                    return enAudioState.RECORDING;
                case AudioState.RecordStandby:
                    return enAudioState.RECORD_STANDBY;
                case AudioState.SpokenInstructionRecording:
                    return enAudioState.SPOKEN_INSTR;
                case AudioState.SpecialInstructionRecording:
                    return enAudioState.SPEC_INST_RECORDING;
                default:
                    // Every state not listed here, including the stopped states, reads as STOP.
                    return enAudioState.STOP;
            }
        }
    }
}
