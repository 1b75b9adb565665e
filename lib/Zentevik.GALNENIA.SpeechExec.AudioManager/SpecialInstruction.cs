/*
 * Keeps a special-instruction sound file beside the dictation and drives its recording and
 * playback through one SoundDevice whose ticks advance a millisecond position. Public actions and
 * ticks share one lock. Each start first calls Halt, which counts the last elapsed time, stops the
 * device and writes a recording, and then Run sets the new state before starting the device. The
 * sound loads lazily from FileName and is dropped when the name changes or the file is deleted.
 */
using System;
using System.IO;
using SoundCard;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>
    /// The special instruction of the open dictation: a sound file of its own (named by the host) that is
    /// recorded, appended to, played and deleted apart from the dictation. A recording is written when it stops.
    /// </summary>
    public class SpecialInstruction
    {
        private readonly object _lock = new object();
        private readonly SoundDevice _device = new SoundDevice();
        private string _fileName;
        private DictationSound _sound;
        private AudioState _state = AudioState.Stop;
        private int _position;

        public SpecialInstruction()
        {
            // Ticks run under the same lock as the public methods, so Advance never runs at the
            // same time as Halt or a state change.
            _device.Tick += () => { lock (_lock) Advance(); };
        }

        public event Action<AudioState> AudioStateChanged;
        public event Action<string> SpecialInstructionFileExistenceChanged;
        public event Action<int> VolumeChanged;

        /// <summary>The special instruction's file, set by the host when it opens the dictation.</summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Stopping first writes a running recording to the old file before the name
                // changes; the sound is then reloaded from the new name on its next use.
                Stop();
                _fileName = value;
                _sound = null;
                SpecialInstructionFileExistenceChanged?.Invoke(value);
            }
        }

        /// <summary>The length (ms) of the instruction.</summary>
        public int FileLength
        {
            get
            {
                lock (_lock)
                    return Sound == null ? 0 : Sound.Length;
            }
        }

        private DictationSound Sound
        {
            get
            {
                // Null when no name is set or the file doesn't exist yet; once loaded, the sound
                // stays cached until it is cleared.
                if (_sound == null && !string.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
                    _sound = DictationSound.Load(_fileName);
                return _sound;
            }
        }

        /// <summary>Records onto the end of the instruction (a new one when there is none).</summary>
        public void Record()
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(_fileName))
                    return;
                Halt();
                if (Sound == null)
                    _sound = DictationSound.Create(_fileName, DictationSound.FormatOf(_fileName));
                // Recording appends: for a 4000 ms instruction the position starts at 4000.
                _position = _sound.Length;
                Run(AudioState.SpecialInstructionRecording);
            }
        }

        public void Play()
        {
            lock (_lock)
            {
                // Halt runs even when there is nothing to play, so Play ends any running recording
                // or playback.
                Halt();
                if (Sound == null)
                    return;
                _position = 0;
                Run(AudioState.SpecialInstructionPlayback);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                // When the device is idle, including after playback ran to its end, no state event
                // is raised.
                if (!_device.IsRunning)
                    return;
                Halt();
                SetState(AudioState.Stop);
            }
        }

        /// <summary>Writes what was recorded and not yet written.</summary>
        public void Save()
        {
            lock (_lock)
                Halt();
        }

        public void Delete()
        {
            lock (_lock)
            {
                Stop();
                _sound = null;
                if (!string.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
                    File.Delete(_fileName);
                SpecialInstructionFileExistenceChanged?.Invoke(_fileName);
            }
        }

        private void Run(AudioState state)
        {
            SetState(state);
            _device.Start();
        }

        private void Halt()
        {
            if (!_device.IsRunning)
                return;
            // Counting the last elapsed time before stopping keeps the final stretch of a
            // recording.
            Advance();
            _device.Stop();
            if (_state == AudioState.SpecialInstructionRecording)
            {
                _sound.Save(_fileName);
                SpecialInstructionFileExistenceChanged?.Invoke(_fileName);
            }
        }

        private void Advance()
        {
            int elapsed = _device.TakeElapsedMilliseconds();
            if (_state == AudioState.SpecialInstructionRecording)
            {
                // The position moves by what Record returns, not by the elapsed time itself.
                _position += _sound.Record(_position, elapsed, false);
            }
            else if (_state == AudioState.SpecialInstructionPlayback)
            {
                _position += elapsed;
                // Playback stops itself at the end: at 3900 ms of a 4000 ms sound, a 150 ms tick
                // reaches 4050 and sets Stop.
                if (_position >= _sound.Length)
                {
                    _device.Stop();
                    SetState(AudioState.Stop);
                }
            }
        }

        private void SetState(AudioState state)
        {
            _state = state;
            AudioStateChanged?.Invoke(state);
        }
    }
}
