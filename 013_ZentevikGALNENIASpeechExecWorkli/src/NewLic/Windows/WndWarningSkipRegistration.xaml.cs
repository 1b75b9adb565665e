/*
 * Warns about skipping registration, binding the given WarningSkipRegistrationVM as data context.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndWarningSkipRegistration.xaml
    /// </summary>
    public partial class WndWarningSkipRegistration : WndBase
    {
        public WndWarningSkipRegistration(WarningSkipRegistrationVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
