/*
 * Three help-file kinds with implicit values 0 to 2.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
    internal enum HelpFileType
    {
        WorklistDictate,
        WorklistTranscribe,
        SystemManagementCenter
    }
}
