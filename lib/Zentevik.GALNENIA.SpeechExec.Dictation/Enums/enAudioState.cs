namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The state of the audio engine as the recorder reports it.</summary>
    public enum enAudioState
    {
        NOT_READY,
        STOP,
        FULL_STOP,
        PLAY,
        RECORDING,
        RECORD_STANDBY,
        SPOKEN_INSTR,
        SPEC_INST_RECORDING
    }
}
