namespace Zentevik.GALNENIA.SpeechExec.Internal.SELogging
{
    /// <summary>Set once the start-up information of the process has been written to the log.</summary>
    public static class StartupTimeLogFlag
    {
        public static bool AssemblyInfoHasBeenLogged { get; set; }
    }
}
