using System;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Core.UI.Wpf.Windows;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Login;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels
{
    /// <summary>
    /// The licensing wizard: log in to a SpeechLive or SpeechProfile licence, activate a product key or start a
    /// trial. Each of them asks the licence service and the wizard closes with success only when the service grants
    /// it; the program's own steps (trial licence, activation request, storing the log-in) are handed in as delegates.
    /// </summary>
    public class LicensingWizardVM : LicensingWizardVMBase
    {
        // Held untyped so that the view model loads where WPF is missing (as under Mono); only the proxy step needs it.
        private Delegate m_showProxySettings;

        public LicensingWizardVM(LicensingWizardStartupData startupData)
            : base(new LoginPageVM(startupData.LoginEmail, startupData.LoginPassword, startupData.LicenseType, startupData.IsAutoLoginEnabled))
        {
            StartupData = startupData;
            ProductKey = startupData.ProductKey ?? "";
            OperationType = startupData.IsTrialLicenseActivated && startupData.TrialExpirationDateUtc <= DateTime.UtcNow
                ? LicensingOperationType.ReactivateExpired
                : LicensingOperationType.NewLicense;
            ActivateCommand = new RelayCommand(Activate);
            TrialCommand = new RelayCommand(StartTrial);
            CreateAccountCommand = new RelayCommand(CreateAccount);
            ResetPasswordCommand = new RelayCommand(() =>
            {
                LoginPageVM.Password.Value = "";
                ResetPassword?.Invoke();
            });
            ProxySettingsCommand = new RelayCommand(EditProxySettings);
        }

        public LicensingWizardStartupData StartupData { get; }

        public LicensingOperationType OperationType { get; }

        public string ProductKey { get; set; }

        /// <summary>Set by the window (a <see cref="WndBase"/>): the owner of the dialogs the wizard opens.</summary>
        public System.Windows.Forms.IWin32Window Window { get; set; }

        public Func<string, ProductName, ProductKeyValidationResult> ValidateProductKey { get; set; }

        public Action ActivateTrialLicense { get; set; }

        /// <summary>The activation request of the product with the given key.</summary>
        public Func<string, string> CreateActivationRequest { get; set; }

        public Action<SpeechExecLicenseType, LoginResult> AfterLogin { get; set; }

        /// <summary>Opens the account wizard; the new account's e-mail, or null.</summary>
        public Func<string> CreateSpeechLiveAccount { get; set; }

        public Action ResetPassword { get; set; }

        /// <summary>Opens the proxy settings over the given window; the settings then in force.</summary>
        public Func<WndBase, bool, ProxySettings> ShowProxySettings
        {
            get { return (Func<WndBase, bool, ProxySettings>)m_showProxySettings; }
            set { m_showProxySettings = value; }
        }

        public Func<bool> ObtainProxyServerUsage { get; set; }

        public Action ReinitializeAzureController { get; set; }

        public bool IsProxyServerUsed
        {
            get { return ObtainProxyServerUsage != null && ObtainProxyServerUsage(); }
        }

        public RelayCommand ActivateCommand { get; }

        public RelayCommand TrialCommand { get; }

        public RelayCommand CreateAccountCommand { get; }

        public RelayCommand ResetPasswordCommand { get; }

        public RelayCommand ProxySettingsCommand { get; }

        protected override void Login()
        {
            SpeechExecLicenseType licenseType = LoginPageVM.SelectedLicenseType;
            string email = LoginPageVM.EmailAddress.Value;
            string password = LoginPageVM.Password.Value;
            LoginResponse response = licenseType == SpeechExecLicenseType.SpeechLive
                ? ObjectFactory.GetInstance<SpeechLiveServiceHelper>().Login(email, password).Result
                : ObjectFactory.GetInstance<SpeechProfileServiceHelper>().Login(email, password).Result;
            if (!response.IsGranted || response.Result == null)
            {
                ShowRefusal(response.StatusCode);
                return;
            }
            AfterLogin?.Invoke(licenseType, response.Result);
            FinishIfGranted(response);
        }

        private void Activate()
        {
            if (ValidateProductKey(ProductKey, StartupData.ProductName) != ProductKeyValidationResult.Valid)
            {
                ErrorMessage = UICommonStrings.MESSAGE_INVALID_PRODUCT_KEY;
                return;
            }
            FinishIfGranted(ObjectFactory.GetInstance<SpeechProfileServiceHelper>().ActivateLicense(CreateActivationRequest(ProductKey)).Result);
        }

        private void StartTrial()
        {
            ServiceResponse response = ObjectFactory.GetInstance<SpeechProfileServiceHelper>().RegisterTrial(StartupData.ProductName).Result;
            if (response.IsGranted)
                ActivateTrialLicense?.Invoke();
            FinishIfGranted(response);
        }

        private void CreateAccount()
        {
            string email = CreateSpeechLiveAccount?.Invoke();
            if (email != null)
                LoginPageVM.EmailAddress.Value = email;
        }

        private void EditProxySettings()
        {
            if (m_showProxySettings == null)
                return;
            StartupData.ProxySettings = ShowProxySettings((WndBase)Window, false);
            ReinitializeAzureController?.Invoke();
        }
    }
}
