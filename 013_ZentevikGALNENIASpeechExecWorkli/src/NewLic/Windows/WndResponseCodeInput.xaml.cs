/*
 * Hosts the response code input view by loading the XAML and binding the given
 * ResponseCodeInputVM.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndResponseCodeInput.xaml
    /// </summary>
    public partial class WndResponseCodeInput : WndBase
    {
        public WndResponseCodeInput(ResponseCodeInputVM vm)
        {
            Trace.LogEnter("WndResponseCodeInput", "WndResponseCodeInput");
            InitializeComponent();
            DataContext = vm;
        }
    }
}
