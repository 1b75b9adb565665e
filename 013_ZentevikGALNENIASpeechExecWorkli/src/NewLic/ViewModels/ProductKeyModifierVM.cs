using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The window that changes the product key.</summary>
    public class ProductKeyModifierVM : ObservableObject
    {
    }
}
