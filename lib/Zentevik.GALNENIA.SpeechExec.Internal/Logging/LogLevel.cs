/*
 * Ordered severities; Off is the highest and silences every ILog call.
 */
namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    public enum LogLevel
    {
        Debug = 0,
        Info = 1,
        Warn = 2,
        Error = 3,
        Fatal = 4,
        Off = 5
    }
}
