/*
 * Warns that one activation remains, binding the given WarningOneRemainingActivationVM as data
 * context.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndWarningOneRemainingActivation.xaml
    /// </summary>
    public partial class WndWarningOneRemainingActivation : WndBase
    {
        public WndWarningOneRemainingActivation(WarningOneRemainingActivationVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
