/*
 * Warns that no activations remain, binding the given view model; its hyperlink opens the vendor's
 * where-to-buy page.
 */
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndWarningNoRemainingActivations.xaml
    /// </summary>
    public partial class WndWarningNoRemainingActivations : WndBase
    {
        public WndWarningNoRemainingActivations(WarningNoRemainingActivationsVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter("WndWarningNoRemainingActivations", "Hyperlink_Click");

            // Opened through ProcessHelper, which starts the page as a separate process.
            new ProcessHelper().Start("https://www.vendor.example/support/where-to-buy/");
        }
    }
}
