using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoundCard;
using SpeechMikeDevices;
using SpExec.Recorder.Types.Audio;
using SpExec.Recorder.Types.UI;
using Zentevik.GALNENIA.SpeechMagic.SmXAudioLib;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>
    /// The audio engine of the recorder: it opens, creates, edits and saves the dictation's sound, plays and records
    /// it through the sound card (insert, overwrite or append), keeps the selection, index markers and spoken
    /// instructions, takes the buttons of the control devices and tells of every change through its events.
    /// </summary>
    public class AudioManager
    {
        /// <summary>How many times faster than playback the sound winds.</summary>
        private const int WindingFactor = 10;

        private readonly object _lock = new object();
        private readonly SoundDevice _device = new SoundDevice();
        private readonly Dictionary<AudioControlDeviceEvent, bool> _defaultDeviceHandling = new Dictionary<AudioControlDeviceEvent, bool>();
        private readonly Dictionary<UIControlEvent, bool> _defaultUIControlHandling = new Dictionary<UIControlEvent, bool>();
        private DictationSound _sound;
        private AudioState _state = AudioState.Close;
        private int _soundPosition;
        private int _selectionStart = -1;
        private int _selectionEnd = -1;
        private RecordMode _recordMode = RecordMode.Insert;
        private bool _deleteHappened;
        private int[] _recordedInstruction;
        private byte[] _deletedSound;
        private int _deletedAt;
        private bool _deviceControlActive;
        private int _playEnd = int.MaxValue;
        private int _rewindEnd;
        private readonly Queue<int[]> _playList = new Queue<int[]>();

        public AudioManager()
        {
            _device.Tick += () => { lock (_lock) Advance(); };
            // the recorder shows the special instruction's states while it runs, and the engine's own again when it stops
            SpecialInstruction.AudioStateChanged += s => { if (s == AudioState.Stop) AudioStateChanged?.Invoke(_state); };
        }

        public event Action<AudioState> AudioStateChanged;
        public event Action<int> SoundLengthChanged;
        public event Action<int> SoundPositionChanged;
        public event Action<short> AudioChannelNumberChanged;
        public event Action<int, int> VolumeStereoChanged;
        public event Action<RecordMode> RecordModeChanged;
        public event Action<string> FilePathChanged;
        public event Action<string> FileNameChanged;
        public event Action<int, int> SelectionChanged;
        public event Action DeleteHappenedChanged;
        public event Action SpokenInstructionChanged;
        public event Action<bool> IsDictationOpenedReadOnlyChanged;
        public event Action<AudioControlDeviceEvent, AudioControlDeviceType> AudioControlDeviceEventOccured;

        /// <summary>A button of a control device as the device reports it, while the device control is active.</summary>
        public event Action<SpeechMikeControlDeviceEvent> DeviceButtonPressed;

        /// <summary>The level (0..100) of the sound played, while AudioFeedback is on.</summary>
        public event Action<int> VolumeChanged;

        /// <summary>The COM audio engine with the global playback settings (volume, speed, tone), when a host hands one in;
        /// that engine does not run here.</summary>
        public SmAudioClass SmAudio { get; set; }

        /// <summary>Whether the level of the played sound is reported (VolumeChanged).</summary>
        public bool AudioFeedback { get; set; }

        /// <summary>How often (ms) the position and the level are wanted; the sound card reports every 50 ms.</summary>
        public int NotificationIntervalPosLength { get; set; }

        public int NotificationIntervalAudio { get; set; }

        public AudioSettingsFeatures AudioSettingsFeatures { get; } = new AudioSettingsFeatures();

        public SpecialInstruction SpecialInstruction { get; } = new SpecialInstruction();

        public AudioState State => _state;

        public AudioState PreviousState { get; private set; } = AudioState.Close;

        public string FilePath { get; private set; }

        public string FileName { get; private set; }

        public int SoundLength => _sound == null ? 0 : _sound.Length;

        public short AudioChannelNumber => _sound == null ? (short)1 : _sound.Channels;

        /// <summary>Whether the sound, its markers or instructions changed since it was opened or saved.</summary>
        public bool IsModified { get; private set; }

        /// <summary>The start and end positions (rows 0 and 1) of each spoken instruction; null when no dictation is open.</summary>
        public int[,] SpokenInstructions
        {
            get
            {
                if (_sound == null)
                    return null;
                var positions = new int[2, _sound.SpokenInstructions.Count];
                for (int n = 0; n < _sound.SpokenInstructions.Count; n++)
                {
                    positions[0, n] = _sound.SpokenInstructions[n][0];
                    positions[1, n] = _sound.SpokenInstructions[n][1];
                }
                return positions;
            }
        }

        public int[] IndexMarkers => _sound == null ? new int[0] : _sound.IndexMarkers.OrderBy(m => m).ToArray();

        public bool IsRecorder { get; set; }

        public bool IsDictationOpenedReadOnly { get; private set; }

        public bool ForceAppendMode { get; set; }

        public bool IsCancelVisible { get; set; } = true;

        public bool IsSequencedRecording { get; set; }

        public int SoundPosition
        {
            get { return _soundPosition; }
            set
            {
                int position = Math.Max(0, Math.Min(value, SoundLength));
                if (_soundPosition != position)
                {
                    _soundPosition = position;
                    SoundPositionChanged?.Invoke(position);
                }
            }
        }

        public int SelectionStart
        {
            get { return _selectionStart; }
            set
            {
                _selectionStart = value;
                SelectionChanged?.Invoke(_selectionStart, _selectionEnd);
            }
        }

        public int SelectionEnd
        {
            get { return _selectionEnd; }
            set
            {
                _selectionEnd = value;
                SelectionChanged?.Invoke(_selectionStart, _selectionEnd);
            }
        }

        public RecordMode RecordMode
        {
            get { return _recordMode; }
            set
            {
                if (_recordMode != value)
                {
                    _recordMode = value;
                    RecordModeChanged?.Invoke(value);
                }
            }
        }

        public bool DeleteHappened
        {
            get { return _deleteHappened; }
            private set
            {
                _deleteHappened = value;
                DeleteHappenedChanged?.Invoke();
            }
        }

        /// <summary>Creates an empty dictation file of the format and opens it.</summary>
        public void New(string filePath, WAVEFORMATEX format)
        {
            DictationSound.Create(filePath, format).Save(filePath);
            Open(filePath);
        }

        /// <summary>
        /// Writes the sound of the source file in the format to the destination file (it may be the source), encoded by the
        /// codec at the source's length, with its index markers and spoken instructions; false when the destination is the
        /// source and its sound has that format already.
        /// </summary>
        public static bool Convert(string sourceFile, string destinationFile, WAVEFORMATEX format)
        {
            DictationSound source = DictationSound.Load(sourceFile);
            if (string.Equals(Path.GetFullPath(sourceFile), Path.GetFullPath(destinationFile), StringComparison.OrdinalIgnoreCase)
                && source.BytesPerSecond == format.nAvgBytesPerSec && source.BlockAlign == format.nBlockAlign)
                return false;
            DictationSound converted = DictationSound.Create(destinationFile, format);
            converted.Data.AddRange(Codec.EncodeSilence(source.Length, converted.BytesPerSecond, converted.BlockAlign));
            converted.IndexMarkers.AddRange(source.IndexMarkers);
            converted.SpokenInstructions.AddRange(source.SpokenInstructions);
            converted.Save(destinationFile);
            return true;
        }

        /// <summary>The format of the sound in the dictation file.</summary>
        public static WAVEFORMATEX FormatOf(string filePath)
        {
            return DictationSound.ReadFormat(filePath);
        }

        /// <summary>Opens the dictation file; a read-only file is opened for playback only.</summary>
        public void Open(string filePath)
        {
            lock (_lock)
            {
                DictationSound sound = DictationSound.Load(filePath);
                Halt();
                _sound = sound;
                _deletedSound = null;
                IsModified = false;
                FilePath = filePath;
                FileName = Path.GetFileName(filePath);
                FilePathChanged?.Invoke(FilePath);
                FileNameChanged?.Invoke(FileName);
                IsDictationOpenedReadOnly = new FileInfo(filePath).IsReadOnly;
                IsDictationOpenedReadOnlyChanged?.Invoke(IsDictationOpenedReadOnly);
                AudioChannelNumberChanged?.Invoke(AudioChannelNumber);
                SoundLengthChanged?.Invoke(SoundLength);
                _soundPosition = -1;
                SoundPosition = 0;
                SpokenInstructionChanged?.Invoke();
                SetState(AudioState.Stop);
            }
        }

        public void Play()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                if (SoundPosition >= SoundLength)
                    SoundPosition = 0;
                _playEnd = int.MaxValue;
                Run(AudioState.Playback);
            }
        }

        /// <summary>Plays the part between the positions (ms) and stops at its end.</summary>
        public void PlayFromTo(int from, int to)
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                SoundPosition = from;
                _playEnd = to;
                Run(AudioState.Playback);
            }
        }

        /// <summary>Plays the parts list[0, i]..list[1, i] (ms) one after the other.</summary>
        public void PlayList(int[,] list)
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                for (int i = 0; i < list.GetLength(1); i++)
                {
                    if (list[1, i] > list[0, i])
                        _playList.Enqueue(new[] { list[0, i], list[1, i] });
                }
                if (_playList.Count == 0)
                    return;
                TakeNextPart();
                Run(AudioState.Playback);
            }
        }

        /// <summary>Winds (fast forward or back, as the positions lie) from one position to the other and stops there.</summary>
        public void WindFromTo(int from, int to)
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                SoundPosition = from;
                _playEnd = to;
                _rewindEnd = to;
                Run(to >= from ? AudioState.FastForwardControl : AudioState.FastRewindControl);
            }
        }

        /// <summary>Opens the dictation to be played while its recognized text is corrected: the sound is not changed.</summary>
        public void OpenForCorrection(string filePath)
        {
            Open(filePath);
            IsDictationOpenedReadOnly = true;
            IsDictationOpenedReadOnlyChanged?.Invoke(true);
        }

        public void CloseForCorrection()
        {
            Close();
        }

        /// <summary>Stops the sound; when it is stopped already (a special instruction may run) its state is left as it is.</summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                if (_state != AudioState.Stop)
                    SetState(AudioState.Stop);
            }
        }

        /// <summary>Records at the position in the record mode; appending (or a forced append) records at the end.</summary>
        public void Record()
        {
            lock (_lock)
                StartRecording(AudioState.Record);
        }

        /// <summary>Keeps the recording ready to go on where it stopped.</summary>
        public void RecordPause()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                SetState(AudioState.RecordPause);
            }
        }

        /// <summary>Records a spoken instruction at the position; it ends with the next stop or record.</summary>
        public void RecordSpokenInstruction()
        {
            lock (_lock)
                StartRecording(AudioState.SpokenInstructionRecording);
        }

        public void RecordIndexMarker()
        {
            lock (_lock)
            {
                if (_sound == null || IsDictationOpenedReadOnly || _sound.IndexMarkers.Contains(SoundPosition))
                    return;
                _sound.IndexMarkers.Add(SoundPosition);
                IsModified = true;
            }
        }

        /// <summary>Moves to the next (or previous) spoken instruction or index marker.</summary>
        public void GoToMark(bool next)
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                IEnumerable<int> marks = _sound.IndexMarkers.Concat(_sound.SpokenInstructions.Select(i => i[0]));
                int position = SoundPosition;
                int[] found = next ? marks.Where(m => m > position).OrderBy(m => m).Take(1).ToArray()
                                   : marks.Where(m => m < position).OrderByDescending(m => m).Take(1).ToArray();
                if (found.Length > 0)
                    SoundPosition = found[0];
                SetState(AudioState.Stop);
            }
        }

        public void FastRewind()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                _rewindEnd = 0;
                Run(AudioState.FastRewindControl);
            }
        }

        public void FastForward()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                _playEnd = int.MaxValue;
                Run(AudioState.FastForwardControl);
            }
        }

        public void Home() => SoundPosition = 0;

        public void End() => SoundPosition = SoundLength;

        /// <summary>Writes the sound and its markers to the file.</summary>
        public void Save()
        {
            lock (_lock)
            {
                if (_sound == null || IsDictationOpenedReadOnly)
                    return;
                Halt();
                _sound.Save(FilePath);
                IsModified = false;
            }
        }

        /// <summary>The window's finish: saves and closes the dictation, unless the host finishes it itself.</summary>
        public void Finish() => SaveAndClose(UIControlEvent.Finish);

        public void Suspend() => SaveAndClose(UIControlEvent.Suspend);

        /// <summary>The window's exit: closes the dictation without saving, unless the host closes it itself.</summary>
        public void Exit()
        {
            if (IsHandledHere(UIControlEvent.Exit))
                Close();
        }

        public void CloseInUI()
        {
            if (IsHandledHere(UIControlEvent.Close))
                Close();
        }

        /// <summary>Closes the dictation without saving.</summary>
        public void Close()
        {
            lock (_lock)
            {
                if (_sound == null)
                    return;
                Halt();
                _sound = null;
                _deletedSound = null;
                SetState(AudioState.Close);
            }
        }

        /// <summary>Whether the engine itself does what the window's button asks (else only its host does).</summary>
        public void SetDefaultUIControlHandling(UIControlEvent uiControlEvent, bool isEnabled)
        {
            _defaultUIControlHandling[uiControlEvent] = isEnabled;
        }

        private bool IsHandledHere(UIControlEvent uiControlEvent)
        {
            bool handledHere;
            return !_defaultUIControlHandling.TryGetValue(uiControlEvent, out handledHere) || handledHere;
        }

        private void SaveAndClose(UIControlEvent uiControlEvent)
        {
            if (!IsHandledHere(uiControlEvent))
                return;
            lock (_lock)
            {
                if (_sound != null && IsModified)
                    Save();
                Close();
            }
        }

        public void ClearSelection()
        {
            _selectionStart = -1;
            SelectionEnd = -1;
        }

        /// <summary>Removes the selected part of the sound; the last removal can be undone.</summary>
        public void DeleteSelection()
        {
            lock (_lock)
            {
                if (_sound == null || IsDictationOpenedReadOnly || _selectionStart < 0 || _selectionEnd < 0 || _selectionStart == _selectionEnd)
                    return;
                Halt();
                _deletedAt = Math.Min(_selectionStart, _selectionEnd);
                _deletedSound = _sound.Cut(_deletedAt, Math.Max(_selectionStart, _selectionEnd));
                SoundLengthChanged?.Invoke(SoundLength);
                SoundPosition = _deletedAt;
                IsModified = true;
                SpokenInstructionChanged?.Invoke();
                ClearSelection();
                DeleteHappened = true;
            }
        }

        public void UndoDeleteSelection()
        {
            lock (_lock)
            {
                if (_sound != null && _deletedSound != null)
                {
                    _sound.Insert(_deletedAt, _deletedSound);
                    _deletedSound = null;
                    SoundLengthChanged?.Invoke(SoundLength);
                    SpokenInstructionChanged?.Invoke();
                }
                DeleteHappened = false;
            }
        }

        /// <summary>Whether the first SpeechMike is a wireless one that has lost its base station.</summary>
        public bool CheckFirstSpeechMikeIsOutOfRange()
        {
            return FootControlDevice.Connected.Count > 0 && FootControlDevice.Connected[0].IsOutOfRange;
        }

        /// <summary>Takes the control devices anew (after their settings changed).</summary>
        public void InitAudioControls()
        {
            if (_deviceControlActive)
            {
                DeactivateDeviceControl();
                ActivateDeviceControl();
            }
        }

        /// <summary>The control devices' buttons drive this engine from now on.</summary>
        public void ActivateDeviceControl()
        {
            if (_deviceControlActive)
                return;
            _deviceControlActive = true;
            SpeechMikeManager.I.Activate();
            SpeechMikeManager.I.ButtonPressed += OnDeviceButton;
        }

        public void DeactivateDeviceControl()
        {
            if (!_deviceControlActive)
                return;
            _deviceControlActive = false;
            SpeechMikeManager.I.ButtonPressed -= OnDeviceButton;
        }

        /// <summary>Whether the engine itself answers the device event (else only its host does).</summary>
        public void SetDefaultControlDeviceHandling(AudioControlDeviceEvent audioControlDeviceEvent, AudioControlDeviceType audioControlDeviceType, bool isEnabled)
        {
            _defaultDeviceHandling[audioControlDeviceEvent] = isEnabled;
        }

        private void OnDeviceButton(SpeechMikeControlDeviceEvent button)
        {
            AudioControlDeviceEvent controlEvent;
            switch (button)
            {
                case SpeechMikeControlDeviceEvent.Record:
                    controlEvent = AudioControlDeviceEvent.RecordClick;
                    break;
                case SpeechMikeControlDeviceEvent.Play:
                case SpeechMikeControlDeviceEvent.PlayStop:
                    controlEvent = AudioControlDeviceEvent.StartOrPauseClick;
                    break;
                case SpeechMikeControlDeviceEvent.Stop:
                    controlEvent = AudioControlDeviceEvent.StopPress;
                    break;
                case SpeechMikeControlDeviceEvent.REW:
                    controlEvent = AudioControlDeviceEvent.FastRewindPress;
                    break;
                case SpeechMikeControlDeviceEvent.FWD:
                    controlEvent = AudioControlDeviceEvent.FastForwardPress;
                    break;
                case SpeechMikeControlDeviceEvent.Insert:
                    controlEvent = AudioControlDeviceEvent.RecordModeChanged;
                    break;
                case SpeechMikeControlDeviceEvent.Command:
                    controlEvent = AudioControlDeviceEvent.SpokenInstructionRecord;
                    break;
                default:
                    DeviceButtonPressed?.Invoke(button);
                    return;
            }
            bool handledHere;
            if (!_defaultDeviceHandling.TryGetValue(controlEvent, out handledHere) || handledHere)
                HandleDeviceEvent(controlEvent);
            AudioControlDeviceEventOccured?.Invoke(controlEvent, AudioControlDeviceType.Plugged);
            DeviceButtonPressed?.Invoke(button);
        }

        private void HandleDeviceEvent(AudioControlDeviceEvent controlEvent)
        {
            switch (controlEvent)
            {
                case AudioControlDeviceEvent.RecordClick:
                    if (State == AudioState.Record)
                        Stop();
                    else
                        Record();
                    break;
                case AudioControlDeviceEvent.StartOrPauseClick:
                    if (State == AudioState.Playback)
                        Stop();
                    else
                        Play();
                    break;
                case AudioControlDeviceEvent.StopPress:
                    Stop();
                    break;
                case AudioControlDeviceEvent.FastRewindPress:
                    FastRewind();
                    break;
                case AudioControlDeviceEvent.FastForwardPress:
                    FastForward();
                    break;
                case AudioControlDeviceEvent.RecordModeChanged:
                    RecordMode = RecordMode == RecordMode.Insert ? RecordMode.Overwrite : RecordMode.Insert;
                    break;
                case AudioControlDeviceEvent.SpokenInstructionRecord:
                    if (State == AudioState.SpokenInstructionRecording)
                        Stop();
                    else
                        RecordSpokenInstruction();
                    break;
            }
        }

        private void StartRecording(AudioState state)
        {
            if (_sound == null || IsDictationOpenedReadOnly)
                return;
            Halt();
            if (state == AudioState.Record && (ForceAppendMode || RecordMode == RecordMode.Append))
                SoundPosition = SoundLength;
            Run(state);
        }

        private void Run(AudioState state)
        {
            SetState(state);
            _device.Start();
        }

        /// <summary>Stops the sound card after taking what it recorded or played until now.</summary>
        private void Halt()
        {
            _playList.Clear();
            if (!_device.IsRunning)
                return;
            Advance();
            _device.Stop();
            _recordedInstruction = null;
        }

        private void Advance()
        {
            if (_sound == null || !_device.IsRunning)
                return;
            int elapsed = _device.TakeElapsedMilliseconds();
            switch (_state)
            {
                case AudioState.Record:
                case AudioState.SpokenInstructionRecording:
                    WriteRecorded(elapsed);
                    break;
                case AudioState.Playback:
                    int from = SoundPosition;
                    Wind(elapsed, Math.Min(SoundLength, _playEnd));
                    if (AudioFeedback)
                        VolumeChanged?.Invoke(_sound.PeakLevel(from, SoundPosition));
                    break;
                case AudioState.FastForwardControl:
                    Wind(elapsed * WindingFactor, Math.Min(SoundLength, _playEnd));
                    break;
                case AudioState.FastRewindControl:
                    Wind(-elapsed * WindingFactor, _rewindEnd);
                    break;
            }
        }

        /// <summary>Moves the position by the time; at the end (or the start, winding back) the sound card stops.</summary>
        private void Wind(int milliseconds, int end)
        {
            int target = SoundPosition + milliseconds;
            SoundPosition = milliseconds < 0 ? Math.Max(target, end) : Math.Min(target, end);
            if (SoundPosition == end)
            {
                if (_state == AudioState.Playback && _playList.Count > 0)
                {
                    TakeNextPart();
                    return;
                }
                _device.Stop();
                SetState(AudioState.Stop);
            }
        }

        /// <summary>The next part of the play list (PlayList) is played from its start to its end.</summary>
        private void TakeNextPart()
        {
            int[] part = _playList.Dequeue();
            SoundPosition = part[0];
            _playEnd = part[1];
        }

        private void WriteRecorded(int milliseconds)
        {
            int position = _sound.ToMilliseconds(_sound.ToBytes(SoundPosition));
            int length = _sound.Record(position, milliseconds, RecordMode == RecordMode.Overwrite && _state == AudioState.Record);
            if (length == 0)
                return;
            if (_state == AudioState.SpokenInstructionRecording && _recordedInstruction == null)
            {
                _recordedInstruction = new[] { position, position + length };
                _sound.SpokenInstructions.Add(_recordedInstruction);
                _sound.SpokenInstructions.Sort((a, b) => a[0].CompareTo(b[0]));
            }
            IsModified = true;
            SoundLengthChanged?.Invoke(SoundLength);
            SoundPosition = position + length;
            if (_state == AudioState.SpokenInstructionRecording)
                SpokenInstructionChanged?.Invoke();
        }

        private void SetState(AudioState state)
        {
            PreviousState = _state;
            _state = state;
            AudioStateChanged?.Invoke(state);
        }
    }
}
