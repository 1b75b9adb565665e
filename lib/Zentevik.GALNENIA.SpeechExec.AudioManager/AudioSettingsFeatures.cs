/*
 * Holds the engine's audio settings in fields and raises each setting's event whenever its setter
 * runs, even when the value is unchanged. Volume, speed, tone and recording volume pass through
 * Level, so their listeners only ever see 0..100. Balance and channel mode are stored and reported
 * as given. ShowPreferencesDialog reads a command line from the common registry settings and
 * starts it as a process.
 */
using System;
using System.Diagnostics;
using SpExec.Recorder.Types.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>The playback and recording settings of the engine; the levels run from 0 to 100 (50 is normal speed and tone).</summary>
    public class AudioSettingsFeatures
    {
        private int _volume = 50;
        /// <summary>
        /// Starts at 0, the int default, while the clamped levels start at 50.
        /// </summary>
        private int _balance;
        private int _speed = 50;
        private int _tone = 50;
        private int _recordingVolume = 50;
        private AudioChannelMode _channelMode = AudioChannelMode.Mono;

        public event Action<int> VolumeChanged;
        public event Action<int> BalanceChanged;
        public event Action<int> SpeedChanged;
        public event Action<int> ToneChanged;
        public event Action<int> RecordingVolumeChanged;
        public event Action<AudioChannelMode> ChannelModeChanged;

        public int Volume { get { return _volume; } set { _volume = Level(value); VolumeChanged?.Invoke(_volume); } }

        /// <summary>
        /// Unlike the levels, balance is not clamped, so any int is kept and reported.
        /// </summary>
        public int Balance { get { return _balance; } set { _balance = value; BalanceChanged?.Invoke(value); } }

        public int Speed { get { return _speed; } set { _speed = Level(value); SpeedChanged?.Invoke(_speed); } }

        public int Tone { get { return _tone; } set { _tone = Level(value); ToneChanged?.Invoke(_tone); } }

        public int RecordingVolume { get { return _recordingVolume; } set { _recordingVolume = Level(value); RecordingVolumeChanged?.Invoke(_recordingVolume); } }

        public AudioChannelMode ChannelMode { get { return _channelMode; } set { _channelMode = value; ChannelModeChanged?.Invoke(value); } }

        public bool AutoResumePlaybackAfterPosChange { get; set; }

        public bool EnableCMDForSpokenInstruction { get; set; }

        public bool SpeechMikePremium_AutoStopAfterPutOnDesk { get; set; }

        /// <summary>Opens the system's sound and audio devices settings (the command the common settings name).</summary>
        public void ShowPreferencesDialog(int parentWindowHandle, bool isRecorder)
        {
            string command = CommonRegistrySettings.CommonInstance.SoundsAndAudioDevicesControl.Trim();
            // The first space splits the program from its arguments: "x.exe a b" starts x.exe with
            // "a b". With no space, the whole command runs with no arguments.
            int space = command.IndexOf(' ');
            Process.Start(space < 0 ? command : command.Substring(0, space), space < 0 ? "" : command.Substring(space + 1));
        }

        private static int Level(int value)
        {
            // Clamps to 0..100, so 130 gives 100 and -5 gives 0.
            return Math.Max(0, Math.Min(100, value));
        }
    }
}
