/*
 * Backs the account wizard: the window binds Email, Password and ErrorMessage and runs
 * CreateCommand or CancelCommand. create gets SpeechLiveServiceHelper from the object factory and
 * asks it to create the account at the broker address, waiting synchronously on the task's Result.
 * On refusal it sets ErrorMessage and leaves the window open; on success it fills CreatedAccount
 * and invokes Close. Cancel only invokes Close, so CreatedAccount stays null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SpExec.Core.UI;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.CreateAccountWizard.Data;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.CreateAccountWizard
{
    /// <summary>
    /// Creates a SpeechLive account through the account service of the given broker, for the e-mail and password the
    /// user gives (the e-mail starts as the one of the product registration). <see cref="CreatedAccount"/> stays
    /// null unless the service creates the account.
    /// </summary>
    public class CreateAccountVM : ObservableObject
    {
        /// <summary>
        /// One shared event-args instance, reused on every ErrorMessage change.
        /// </summary>
        private static readonly PropertyChangedEventArgs s_errorMessageChangedArgs = new PropertyChangedEventArgs(nameof(ErrorMessage));
        private readonly string m_brokerServerAddress;
        private string m_errorMessage;

        public CreateAccountVM(string brokerServerAddress, IWindow owner, Dictionary<string, string> registrationInfo)
        {
            m_brokerServerAddress = brokerServerAddress;
            Owner = owner;
            string email;
            // A null dictionary or a missing "Email" entry both start the field empty.
            Email = registrationInfo != null && registrationInfo.TryGetValue("Email", out email) ? email : "";
            Password = "";
            CreateCommand = new RelayCommand(create);
            // With no Close handler set, Cancel does nothing.
            CancelCommand = new RelayCommand(() => Close?.Invoke());
        }

        public IWindow Owner { get; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string ErrorMessage
        {
            get { return m_errorMessage; }
            private set
            {
                m_errorMessage = value;
                RaisePropertyChanged(s_errorMessageChangedArgs);
            }
        }

        public CreateSpeechLiveAccountResult CreatedAccount { get; private set; }

        /// <summary>Called when the wizard is done; the caller closes the window there.</summary>
        public Action Close { get; set; }

        public RelayCommand CreateCommand { get; }

        public RelayCommand CancelCommand { get; }

        private void create()
        {
            LoginResponse response = ObjectFactory.GetInstance<SpeechLiveServiceHelper>().CreateAccount(m_brokerServerAddress, Email, Password).Result;
            int accountId;
            // Three refusals: not granted, no result, or a LicenseID that is not an integer (for
            // example "A12" fails TryParse).
            if (!response.IsGranted || response.Result == null || !int.TryParse(response.Result.LicenseID, out accountId))
            {
                // The status code goes into the message as its number, for example 403.
                ErrorMessage = string.Format(UICommonStrings.MESSAGE_SERVICE_REQUEST_REFUSED, (int)response.StatusCode);
                return;
            }
            // Keeps the e-mail and password as entered, together with the parsed account ID.
            CreatedAccount = new CreateSpeechLiveAccountResult { AccountID = accountId, Email = Email, Password = Password };
            Close?.Invoke();
        }
    }
}
