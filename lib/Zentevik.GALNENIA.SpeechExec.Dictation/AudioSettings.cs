/*
 * Holds the recorder's audio settings; some properties pass through to the audio engine's Features
 * object, and the rest are kept on this object only.
 */
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The audio settings of the recorder: playback, recording format and device behaviour.</summary>
    public class AudioSettings
    {
        /// <summary>The audio engine's settings, which the levels and switches of the window are.</summary>
        internal AudioManager.AudioSettingsFeatures Features { get; set; } = new AudioManager.AudioSettingsFeatures();

        /// <summary>
        /// Reads and writes go straight to Features, so these properties and the engine's settings
        /// object never differ.
        /// </summary>
        public int Volume { get { return Features.Volume; } set { Features.Volume = value; } }
        public int RecordingVolume { get { return Features.RecordingVolume; } set { Features.RecordingVolume = value; } }
        public int Speed { get { return Features.Speed; } set { Features.Speed = value; } }
        public int Tone { get { return Features.Tone; } set { Features.Tone = value; } }
        /// <summary>
        /// Plain auto-properties like this one are held only here, not in Features.
        /// </summary>
        public int WindingSpeed { get; set; }
        public int VALevel { get; set; }
        public int AutoBackspaceInterval { get; set; }
        public bool AutoBackspace { get; set; }
        public bool AudioFeedback { get; set; }
        public bool AutoOpenSave { get; set; }
        /// <summary>
        /// Backed by Features, like volume, speed and tone.
        /// </summary>
        public bool AutoResumePlaybackAfterPosChange { get { return Features.AutoResumePlaybackAfterPosChange; } set { Features.AutoResumePlaybackAfterPosChange = value; } }
        public bool EOLDoubleClick { get; set; }
        /// <summary>
        /// Also backed by Features.
        /// </summary>
        public bool EnableCMDForSpokenInstruction { get { return Features.EnableCMDForSpokenInstruction; } set { Features.EnableCMDForSpokenInstruction = value; } }
        public bool EnableRecordStandby { get; set; }
        public bool HandsFreeMode { get; set; }
        public bool PushToTalkEnabled { get; set; }
        public bool AcousticRecordStandbyIndication { get; set; }
        public bool AcousticRecordingStartedIndication { get; set; }
        public bool AcousticSpokenInstructionIndication { get; set; }
        /// <summary>
        /// CUSTOM means CustomRecordingFormat holds the format; ExecAudioSettings sets both
        /// together.
        /// </summary>
        public enAudioFormat RecordingFormat { get; set; }
        public WAVEFORMATEX CustomRecordingFormat { get; set; }
    }
}
