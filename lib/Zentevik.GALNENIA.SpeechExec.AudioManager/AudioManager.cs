// Stand-in for the SpeechExec audio engine (sound card playback and recording, device buttons):
// it keeps the engine's state, position, length, record mode and selection and tells of each
// change through the engine's events, so the recorder's view model runs; it plays and records no sound.
using System;
using System.IO;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    public class AudioManager
    {
        private AudioState _state = AudioState.Close;
        private int _soundPosition;
        private int _selectionStart = -1;
        private int _selectionEnd = -1;
        private RecordMode _recordMode = RecordMode.Insert;
        private bool _deleteHappened;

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

        public AudioSettingsFeatures AudioSettingsFeatures { get; } = new AudioSettingsFeatures();

        public SpecialInstruction SpecialInstruction { get; } = new SpecialInstruction();

        public AudioState State => _state;

        public AudioState PreviousState { get; private set; } = AudioState.Close;

        public string FilePath { get; private set; }

        public string FileName { get; private set; }

        public int SoundLength { get; private set; }

        public short AudioChannelNumber { get; private set; } = 1;

        /// <summary>The start and end positions (rows 0 and 1) of each spoken instruction; null when the file has none.</summary>
        public int[,] SpokenInstructions { get; private set; }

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

        /// <summary>Opens the dictation file; a read-only file is opened for playback only.</summary>
        public void Open(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
            FilePathChanged?.Invoke(FilePath);
            FileNameChanged?.Invoke(FileName);
            IsDictationOpenedReadOnly = File.Exists(filePath) && new FileInfo(filePath).IsReadOnly;
            IsDictationOpenedReadOnlyChanged?.Invoke(IsDictationOpenedReadOnly);
            SoundLength = 0;
            SoundLengthChanged?.Invoke(SoundLength);
            SoundPosition = 0;
            SpokenInstructionChanged?.Invoke();
            SetState(AudioState.Stop);
        }

        public void Play() => SetState(AudioState.Playback);

        public void Stop() => SetState(AudioState.Stop);

        public void Record() => SetState(AudioState.Record);

        public void FastRewind() => SetState(AudioState.FastRewindControl);

        public void FastForward() => SetState(AudioState.FastForwardControl);

        public void RecordSpokenInstruction() => SetState(AudioState.SpokenInstructionRecording);

        /// <summary>Index markers are kept in the audio file, which this stand-in does not write.</summary>
        public void RecordIndexMarker()
        {
        }

        public void Home() => SoundPosition = 0;

        public void End() => SoundPosition = SoundLength;

        /// <summary>The stand-in holds no audio to write.</summary>
        public void Save()
        {
        }

        public void Finish() => SetState(AudioState.Close);

        public void Suspend() => SetState(AudioState.Close);

        public void Exit() => SetState(AudioState.Close);

        public void CloseInUI() => SetState(AudioState.Close);

        public void ClearSelection()
        {
            _selectionStart = -1;
            SelectionEnd = -1;
        }

        public void DeleteSelection()
        {
            DeleteHappened = true;
            ClearSelection();
        }

        public void UndoDeleteSelection() => DeleteHappened = false;

        /// <summary>No wireless SpeechMike is connected here, so none is out of range.</summary>
        public bool CheckFirstSpeechMikeIsOutOfRange() => false;

        public void InitAudioControls()
        {
        }

        public void ActivateDeviceControl()
        {
        }

        public void DeactivateDeviceControl()
        {
        }

        public void SetDefaultControlDeviceHandling(AudioControlDeviceEvent audioControlDeviceEvent, AudioControlDeviceType audioControlDeviceType, bool isEnabled)
        {
        }

        private void SetState(AudioState state)
        {
            PreviousState = _state;
            _state = state;
            AudioStateChanged?.Invoke(state);
        }
    }
}
