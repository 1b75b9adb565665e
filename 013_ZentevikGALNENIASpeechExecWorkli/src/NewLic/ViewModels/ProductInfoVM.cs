using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The product information window.</summary>
    public class ProductInfoVM : ObservableObject
    {
    }
}
