/*
 * Holds the process filter that each step compares with the foreground window's process.
 */
namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    public class OperationExecutionContext
    {
        // execution context filters
        public uint ProcessId { get; set; }
        public string ProcessName { get; set; }
    }
}
