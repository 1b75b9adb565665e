namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>The UI language chosen in the settings ("en", "de"...).</summary>
    public static class CommonLanguageSettings
    {
        public static string StoredUILanguageCode { get; set; } = "en";
    }
}
