namespace Zentevik.GALNENIA.SpeechExec.Internal.Dictation
{
    /// <summary>The UI languages the user can choose (the WL_LANGUAGE_SETTINGS setting); 0 means none was chosen yet.</summary>
    public enum SupportedLanguageEnum
    {
        English = 1,
        German = 2,
        French = 3
    }
}
