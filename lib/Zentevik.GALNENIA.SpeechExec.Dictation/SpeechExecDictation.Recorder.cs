/*
 * The recorder/player component that the worklist drives. Its sound engine is a device and is not rebuilt:
 * every transport call hands on to the audio engine stand-in (AudioManager), whose state changes come back
 * as StateEvent. The window side keeps what the host sets (mode, title, labels, switches) and reports it;
 * no recorder window is drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SpExec.Recorder.Types.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing;
using Engine = Zentevik.GALNENIA.SpeechExec.AudioManager.AudioManager;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    public partial class SpeechExecDictation
    {
        private readonly Engine m_engine = new Engine();
        private readonly Dictionary<enCommand, bool> m_commands = new Dictionary<enCommand, bool>();
        private readonly Dictionary<object, bool> m_enabled = new Dictionary<object, bool>();
        private readonly Dictionary<enUIElement, string> m_texts = new Dictionary<enUIElement, string>();
        private readonly DateTime m_created = DateTime.Now;
        private string[] m_userLabels = new string[0];
        private bool m_initialized;

        public SpeechExecDictation()
        {
            ExecAudioSettings = new ExecAudioSettings();
            SpecialInstruction = new SpecialInstructionControl(m_engine.SpecialInstruction);
            m_engine.AudioStateChanged += s => StateEvent?.Invoke(ToAudioState(s));
            m_engine.SoundLengthChanged += l => FileLengthEvent?.Invoke(l);
        }

        public event StateDelegate StateEvent;
        public event ErrorDelegate ErrorEvent;
        public event UIControlDelegate UIControlEvent;
        public event DeviceControlDelegate DeviceControlEvent;
        public event BarcodeScanEventHandler BarcodeScannedEvent;
        /// <summary>A session end reached the recorder window; a handler may refuse it (no window is drawn here).</summary>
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

        public enAppMode AppMode { get; set; }
        public enUIMode UIMode { get; set; }
        public enTitleBarText TitleBarText { get; set; }
        public string TitleBarTextString { get; set; } = "";
        public TitleBarVisibility TitleBarVisibility { get; set; }
        public string StatusbarLabel { get; set; } = "";
        public bool AlwaysOnTop { get; set; }
        public bool ShowInTaskbar { get; set; }
        public bool Visible { get; private set; }
        public bool SequencedRecording { get; set; }
        public bool ShowAppendModeOnToolbar { get; set; }
        public bool ShowDs2RecordingFormat { get; set; }
        public bool ShouldCheckSoundPosition { get; set; }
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

        public bool IsPlaying
        {
            get { return m_engine.State == AudioState.Playback; }
        }

        public string FileName
        {
            get { return m_engine.FilePath; }
        }

        public bool FileModified { get; private set; }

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

        public enRecordMode RecordMode
        {
            get { return (enRecordMode)(int)m_engine.RecordMode; }
            set { m_engine.RecordMode = (RecordMode)(int)value; }
        }

        public void Initialize(string cultureName)
        {
            m_initialized = true;
        }

        public void Deinitialize()
        {
            Close();
            m_initialized = false;
        }

        /// <summary>Creates a new dictation file and opens it for recording.</summary>
        public void New(string fileName, string password)
        {
            CheckInitialized();
            if (!File.Exists(fileName))
                File.WriteAllBytes(fileName, new byte[0]);
            Open(fileName);
        }

        public void Open(string fileName)
        {
            CheckInitialized();
            if (!File.Exists(fileName))
            {
                ErrorEvent?.Invoke(enError.FILE_ERROR);
                throw new FileNotFoundException("The dictation file does not exist.", fileName);
            }
            FileModified = false;
            m_engine.Open(fileName);
        }

        public void Save()
        {
            m_engine.Save();
            FileModified = false;
        }

        public void Close()
        {
            if (m_engine.State != AudioState.Close)
                m_engine.Exit();
        }

        public void Play() => m_engine.Play();

        public void Stop() => m_engine.Stop();

        public void Record()
        {
            m_engine.Record();
            FileModified = true;
        }

        public void RecordPause() => m_engine.Stop();

        public void RecordIndexMarker() => m_engine.RecordIndexMarker();

        public void RecordSpokenInstruction()
        {
            m_engine.RecordSpokenInstruction();
            FileModified = true;
        }

        public void FastForward() => m_engine.FastForward();

        public void FastRewind() => m_engine.FastRewind();

        public void NextInstruction() => m_engine.End();

        public void PreviousInstruction() => m_engine.Home();

        /// <summary>Plays the part between the two positions (ms).</summary>
        public void PlayFromTo(int from, int to)
        {
            m_engine.SelectionStart = from;
            m_engine.SelectionEnd = to;
            m_engine.SoundPosition = from;
            m_engine.Play();
        }

        public void ActivateDeviceControl() => m_engine.ActivateDeviceControl();

        public bool CheckFirstSpeechMikeIsOutOfRange() => m_engine.CheckFirstSpeechMikeIsOutOfRange();

        /// <summary>The time (ms) since the component was created.</summary>
        public long GetOnlineTimeMiliSeconds()
        {
            return (long)(DateTime.Now - m_created).TotalMilliseconds;
        }

        public void ShowDialog(BarcodeScanArgs barcodeScanArgs)
        {
            Visible = true;
        }

        public void Hide()
        {
            Visible = false;
        }

        /// <summary>Tells the host of a button of the window as if it had been pressed.</summary>
        public void RaiseUIControlEvent(enUIControlEvent eventType)
        {
            UIControlEvent?.Invoke(eventType);
        }

        public void SetCommand(enCommand command, bool value) => m_commands[command] = value;

        public bool GetCommand(enCommand command)
        {
            bool value;
            return m_commands.TryGetValue(command, out value) && value;
        }

        public void SetMenuCommand(enMenuCommand command, bool enabled) => m_enabled[command] = enabled;

        public void SetToolbarButton(enToolbarButton button, bool enabled) => m_enabled[button] = enabled;

        public void SetUIElement(enUIElement element, bool visible) => m_enabled[element] = visible;

        public void SetUIElementsText(enUIElement element, string text) => m_texts[element] = text;

        public void SetDefaultUIControlHandling(enUIControlEvent eventType, bool handledByComponent) => m_enabled[eventType] = handledByComponent;

        public void SetControlDeviceButtons(enAudioControlDevice device, bool enabled)
        {
            if (enabled)
                m_engine.ActivateDeviceControl();
            else
                m_engine.DeactivateDeviceControl();
        }

        /// <summary>Sets the labels of the window; the old ones come back in the argument.</summary>
        public void SetUserLabels(ref string[] labels)
        {
            string[] old = m_userLabels;
            m_userLabels = labels ?? new string[0];
            labels = old;
        }

        public void UpdateHotkeys(HotkeyItem[] hotkeys)
        {
        }

        private void CheckInitialized()
        {
            if (!m_initialized)
                throw new InvalidOperationException("The dictation component is not initialized.");
        }

        private static enAudioState ToAudioState(AudioState state)
        {
            switch (state)
            {
                case AudioState.Close:
                case AudioState.Unknown:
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
                    return enAudioState.STOP;
            }
        }
    }
}
