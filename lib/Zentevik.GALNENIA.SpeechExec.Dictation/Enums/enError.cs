namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Errors the recorder reports.</summary>
    public enum enError
    {
        NO_AUDIO_DEVICE,
        FILE_ERROR,
        LICENSE_ERROR
    }
}
