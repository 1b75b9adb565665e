using System;
using System.ComponentModel;
using System.Net;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels
{
    /// <summary>
    /// What the licensing wizard's pages share: the log-in page, the error shown after a refused request, and the
    /// closing of the window (true only when the service granted the request).
    /// </summary>
    public abstract class LicensingWizardVMBase : ObservableObject
    {
        private static readonly PropertyChangedEventArgs s_errorMessageChangedArgs = new PropertyChangedEventArgs(nameof(ErrorMessage));
        private string m_errorMessage;

        protected LicensingWizardVMBase(LoginPageVM loginPageVM)
        {
            LoginPageVM = loginPageVM;
            LoginCommand = new RelayCommand(Login);
            CancelCommand = new RelayCommand(() => RequestClose?.Invoke(false));
        }

        public LoginPageVM LoginPageVM { get; }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            protected set
            {
                m_errorMessage = value;
                RaisePropertyChanged(s_errorMessageChangedArgs);
            }
        }

        /// <summary>Set by the window: closes it with the given dialog result.</summary>
        public Action<bool?> RequestClose { get; set; }

        public RelayCommand LoginCommand { get; }

        public RelayCommand CancelCommand { get; }

        protected abstract void Login();

        /// <summary>Closes the wizard with success when the service granted the request, else shows the refusal.</summary>
        protected bool FinishIfGranted(ServiceResponse response)
        {
            if (!response.IsGranted)
            {
                ShowRefusal(response.StatusCode);
                return false;
            }
            ErrorMessage = null;
            RequestClose?.Invoke(true);
            return true;
        }

        protected void ShowRefusal(HttpStatusCode statusCode)
        {
            ErrorMessage = string.Format(UICommonStrings.MESSAGE_SERVICE_REQUEST_REFUSED, (int)statusCode);
        }
    }
}
