/*
 * Contract for UI elements that hold a HelpWrapper and can show help.
 */
namespace SpeechExec.Core.UI.Help
{
    public interface IHelp
    {
        HelpWrapper Help { get; set; }
        void ShowHelp();
    }
}
