/*
 * Hosts the offline website license info view by binding the given view model; it derives from
 * WndBase rather than WndBaseWithHelp and sets no help topic.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndOfflineWebsiteLicenseInfo.xaml
    /// </summary>
    public partial class WndOfflineWebsiteLicenseInfo : WndBase
    {
        public WndOfflineWebsiteLicenseInfo(OfflineWebsiteLicenseInfoVM vm)
        {
            Trace.LogEnter("WndOfflineWebsiteLicenseInfo", "WndOfflineWebsiteLicenseInfo");
            InitializeComponent();
            DataContext = vm;
        }
    }
}
