namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>Process-wide marks of the engine's state: whether it is initialized and whether its subsystem crashed.</summary>
    public static class DragonInitializeMarker
    {
        public static bool IsInitialized { get; set; }

        public static bool DragonSubSytemCrashed { get; set; }
    }
}
