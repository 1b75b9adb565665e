using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The audio settings of the recorder: playback, recording format and device behaviour.</summary>
    public class AudioSettings
    {
        public int Volume { get; set; } = 50;
        public int RecordingVolume { get; set; } = 50;
        public int Speed { get; set; } = 50;
        public int Tone { get; set; } = 50;
        public int WindingSpeed { get; set; }
        public int VALevel { get; set; }
        public int AutoBackspaceInterval { get; set; }
        public bool AutoBackspace { get; set; }
        public bool AudioFeedback { get; set; }
        public bool AutoOpenSave { get; set; }
        public bool AutoResumePlaybackAfterPosChange { get; set; }
        public bool EOLDoubleClick { get; set; }
        public bool EnableCMDForSpokenInstruction { get; set; }
        public bool EnableRecordStandby { get; set; }
        public bool HandsFreeMode { get; set; }
        public bool PushToTalkEnabled { get; set; }
        public bool AcousticRecordStandbyIndication { get; set; }
        public bool AcousticRecordingStartedIndication { get; set; }
        public bool AcousticSpokenInstructionIndication { get; set; }
        public enAudioFormat RecordingFormat { get; set; }
        public WAVEFORMATEX CustomRecordingFormat { get; set; }
    }
}
