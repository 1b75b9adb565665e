// Part of the audio engine stand-in (see AudioManager.cs): the playback and recording settings.
using System;
using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    public class AudioSettingsFeatures
    {
        private int _volume = 50;
        private int _balance;
        private int _speed;
        private int _tone;
        private int _recordingVolume = 50;
        private AudioChannelMode _channelMode = AudioChannelMode.Mono;

        public event Action<int> VolumeChanged;
        public event Action<int> BalanceChanged;
        public event Action<int> SpeedChanged;
        public event Action<int> ToneChanged;
        public event Action<int> RecordingVolumeChanged;
        public event Action<AudioChannelMode> ChannelModeChanged;

        public int Volume { get { return _volume; } set { _volume = value; VolumeChanged?.Invoke(value); } }

        public int Balance { get { return _balance; } set { _balance = value; BalanceChanged?.Invoke(value); } }

        public int Speed { get { return _speed; } set { _speed = value; SpeedChanged?.Invoke(value); } }

        public int Tone { get { return _tone; } set { _tone = value; ToneChanged?.Invoke(value); } }

        public int RecordingVolume { get { return _recordingVolume; } set { _recordingVolume = value; RecordingVolumeChanged?.Invoke(value); } }

        public AudioChannelMode ChannelMode { get { return _channelMode; } set { _channelMode = value; ChannelModeChanged?.Invoke(value); } }

        public bool AutoResumePlaybackAfterPosChange { get; set; }

        public bool EnableCMDForSpokenInstruction { get; set; }

        public bool SpeechMikePremium_AutoStopAfterPutOnDesk { get; set; }

        /// <summary>The engine's sound device dialog; the stand-in has no sound devices to show.</summary>
        public void ShowPreferencesDialog(int parentWindowHandle, bool isRecorder)
        {
        }
    }
}
