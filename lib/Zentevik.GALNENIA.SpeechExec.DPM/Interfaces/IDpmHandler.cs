/*
 * The device state the dictation deleter checks before touching files.
 */
namespace Zentevik.GALNENIA.SpeechExec.DPM.Interfaces
{
    public interface IDpmHandler
    {
        bool IsReady { get; }
        bool SettingsReadOnly { get; set; }
    }
}
