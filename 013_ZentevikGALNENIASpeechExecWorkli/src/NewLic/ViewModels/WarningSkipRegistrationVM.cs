using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The warning shown when the registration is skipped.</summary>
    public class WarningSkipRegistrationVM : ObservableObject
    {
    }
}
