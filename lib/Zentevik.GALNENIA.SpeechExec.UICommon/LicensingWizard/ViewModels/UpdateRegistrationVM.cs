/*
 * Logs the user in so the service records the product's registration. The log-in page starts with
 * the e-mail and password from the start-up data, and the service's answer either closes the
 * wizard or shows the refusal.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels
{
    /// <summary>Updates the product's registration with the user's licence account: log in, and the service records the product.</summary>
    public class UpdateRegistrationVM : LicensingWizardVMBase
    {
        /// <summary>
        /// The log-in page opens on SpeechProfile, with automatic log-in off.
        /// </summary>
        public UpdateRegistrationVM(UpdateRegistrationStartupData startupData)
            : base(new LoginPageVM(startupData.LoginEmail, startupData.LoginPassword, SpeechExecLicenseType.SpeechProfile, false))
        {
            StartupData = startupData;
        }

        public UpdateRegistrationStartupData StartupData { get; }

        protected override void Login()
        {
            // Result makes the calling thread wait for the service call to finish before
            // FinishIfGranted reads the answer.
            FinishIfGranted(ObjectFactory.GetInstance<SpeechProfileServiceHelper>()
                .UpdateRegistration(LoginPageVM.EmailAddress.Value, LoginPageVM.Password.Value, StartupData.ProductName).Result);
        }
    }
}
