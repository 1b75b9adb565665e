/*
 * Hosts the license activation view: the constructor loads the XAML, binds the given
 * LicenseActivationVM as data context and sets the help topic.
 */
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndLicenseActivation.xaml
    /// </summary>
    public partial class WndLicenseActivation : WndBaseWithHelp
    {
        public WndLicenseActivation(LicenseActivationVM vm)
        {
            Trace.LogEnter("WndLicenseActivation", "WndLicenseActivation");
            InitializeComponent();
            DataContext = vm;
            // Help topic 130 is shared with the startup activation window.
            HelpId = 130;
        }
    }
}
