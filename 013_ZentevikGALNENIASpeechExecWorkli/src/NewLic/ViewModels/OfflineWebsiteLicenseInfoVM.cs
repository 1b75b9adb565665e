using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The window with the licence information for an activation through the website.</summary>
    public class OfflineWebsiteLicenseInfoVM : ObservableObject
    {
    }
}
