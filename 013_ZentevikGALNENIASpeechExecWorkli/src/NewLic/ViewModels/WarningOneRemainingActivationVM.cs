using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The warning that the product key has one activation left; the window's result says whether to activate.</summary>
    public class WarningOneRemainingActivationVM : ObservableObject
    {
    }
}
