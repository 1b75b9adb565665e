using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The licence activation window.</summary>
    public class LicenseActivationVM : ObservableObject
    {
    }
}
