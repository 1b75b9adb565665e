using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The warning that the product key has no activation left; with an expired licence the program can't start.</summary>
    public class WarningNoRemainingActivationsVM : ObservableObject
    {
        public WarningNoRemainingActivationsVM(bool isProductExpired)
        {
            Message = isProductExpired
                ? Strings.TextNoMoreActivationsAvailable + "\n\n" + Strings.ErrorSpeechExecCannotBeStartedNoBaseLic
                : Strings.TextNoMoreActivationsAvailable;
        }

        public string Message { get; }
    }
}
