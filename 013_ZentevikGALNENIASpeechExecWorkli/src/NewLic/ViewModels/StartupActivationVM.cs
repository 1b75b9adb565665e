using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>
    /// The window shown at start when the product is not activated: it shows the product and its licence state. The
    /// program can start only with a licence that has not expired.
    /// </summary>
    public class StartupActivationVM : ObservableObject
    {
        public StartupActivationVM(ProductInfo product)
        {
            IsExpiredLicenseState = product.IsExpired || product.State == LicenseState.Expired;
            IsSpeechExecCanBeStarted = !IsExpiredLicenseState;
            Message = string.Format("{0} {1}\n{2} {3}", Strings.TextProductName, product.LocalizedName, Strings.TextState, product.State);
        }

        public bool IsExpiredLicenseState { get; }

        public bool IsSpeechExecCanBeStarted { get; }

        public string Message { get; }
    }
}
