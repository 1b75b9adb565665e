using System.Windows.Input;
using SpeechExec.Core.UI.Help;

namespace SpExec.Core.UI.Wpf.Windows
{
    /// <summary>A window with a help topic: F1 (the Help command) or <see cref="ShowHelp"/> opens it.</summary>
    public class WndBaseWithHelp : WndBase
    {
        public WndBaseWithHelp()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, e) => ShowHelp()));
        }

        /// <summary>The help of the window; the window manager hands on the one of the window below when unset.</summary>
        public HelpWrapper Help { get; set; }

        public int HelpId { get; set; }

        public void ShowHelp()
        {
            Help?.Help(HelpId);
        }
    }
}
