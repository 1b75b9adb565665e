/*
 * Hosts the license registration view and lets its view model close the window with a result.
 */
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndRegisterLicense.xaml
    /// </summary>
    public partial class WndRegisterLicense : WndBaseWithHelp
    {
        public WndRegisterLicense(RegisterLicenseVM vm)
        {
            Trace.LogEnter("WndRegisterLicense", "WndRegisterLicense");
            InitializeComponent();
            DataContext = vm;
            // Setting DialogResult closes a window opened with ShowDialog and hands the result
            // back to the caller.
            vm.RequestClose = result => DialogResult = result;
        }
    }
}
