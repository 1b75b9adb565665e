namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The recorder that a dictation was recorded with.</summary>
    public enum RecordingSource
    {

    }
}
