namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>How the properties of a dictation are written to its file.</summary>
    public enum enPropertySaveMode
    {
        ForceSave,
        ForcedOverwrite
    }
}
