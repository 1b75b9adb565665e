/*
 * Hosts the product key editing view, binding the given ProductKeyModifierVM as data context and
 * setting the help topic.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndProductKeyModifier.xaml
    /// </summary>
    public partial class WndProductKeyModifier : WndBaseWithHelp
    {
        public WndProductKeyModifier(ProductKeyModifierVM vm)
        {
            Trace.LogEnter("WndProductKeyModifier", "WndProductKeyModifier");
            InitializeComponent();
            DataContext = vm;
            // Help topic 129 is unique to this window here.
            HelpId = 129;
        }
    }
}
