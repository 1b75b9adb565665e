using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The window that takes the response code of an offline activation.</summary>
    public class ResponseCodeInputVM : ObservableObject
    {
    }
}
