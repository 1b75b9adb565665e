// Part of the audio engine stand-in (see AudioManager.cs): the special instruction recorded beside the dictation.
using System;
using System.IO;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    public class SpecialInstruction
    {
        private string _fileName;

        public event Action<AudioState> AudioStateChanged;
        public event Action<string> SpecialInstructionFileExistenceChanged;
        public event Action<int> VolumeChanged;

        /// <summary>The special instruction's file, set by the host when it opens the dictation.</summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                SpecialInstructionFileExistenceChanged?.Invoke(value);
            }
        }

        public void Record() => AudioStateChanged?.Invoke(AudioState.SpecialInstructionRecording);

        public void Play() => AudioStateChanged?.Invoke(AudioState.SpecialInstructionPlayback);

        public void Stop() => AudioStateChanged?.Invoke(AudioState.Stop);

        public void Delete()
        {
            if (!string.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
                File.Delete(_fileName);
            SpecialInstructionFileExistenceChanged?.Invoke(_fileName);
        }
    }
}
