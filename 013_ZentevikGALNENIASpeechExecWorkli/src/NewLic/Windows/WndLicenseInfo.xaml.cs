/*
 * Shows license information: the constructor loads the XAML, then fills the supplied
 * LicInfoWindowVM from stored licensing settings and user settings before binding it as data
 * context.
 */
using System.Windows;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndLicenseInfo.xaml
    /// </summary>
    public partial class WndLicenseInfo : WndBaseWithHelp
    {
        public WndLicenseInfo(LicInfoWindowVM licInfoWndVM)
        {
            Trace.LogEnter("WndLicenseInfo", "WndLicenseInfo");

            InitializeComponent();

            Initialize(licInfoWndVM);
        }

        private void Initialize(LicInfoWindowVM licInfoWndVM)
        {
            Trace.LogEnter("WndLicenseInfo", "Initialize");

            HelpId = 131;
            // These four properties are overwritten from stored settings each time the window is
            // built, so any values the caller put there first are replaced.
            licInfoWndVM.LicensingMode = LicensingSettings.StoredLicensingMode;
            licInfoWndVM.ProductKey = UserSettController.QuickAccess.WL_ProductKey;
            licInfoWndVM.SelectedProductType = UserSettController.I.CurrentProductType;
            licInfoWndVM.IsTurnOffAutoLoginEnabled = UserSettController.QuickAccess.WL_AutoLogon;

            // AttachProductInfo runs after the four values are set and before DataContext is
            // assigned, so bindings first see the filled-in model.
            licInfoWndVM.AttachProductInfo();
            DataContext = licInfoWndVM;
        }
    }
}
