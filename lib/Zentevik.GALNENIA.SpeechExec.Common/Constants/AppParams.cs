namespace Zentevik.GALNENIA.SpeechExec.Common.Constants
{
    /// <summary>Command line parameters of the application.</summary>
    public static class AppParams
    {
        /// <summary>Delays the start by the number of seconds that follows it ("/w10").</summary>
        public const string DelayOnStartupParam = " /w";
    }
}
