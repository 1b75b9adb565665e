/*
 * The level-filtered log that Logger.GetLogger hands out. The Is…Enabled flags let callers skip
 * building a message that would be dropped.
 */
namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsUsageLogEnabled { get; }

        void Debug(object message);
        void Info(object message);
        void Warn(object message);
        void Error(object message);
        void Fatal(object message);
        void UsageLog(object message);
    }
}
