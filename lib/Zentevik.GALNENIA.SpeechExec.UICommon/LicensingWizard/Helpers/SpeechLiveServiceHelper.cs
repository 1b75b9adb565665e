using System.Threading.Tasks;
using LicenseServer;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers
{
    /// <summary>
    /// Talks to the SpeechLive account service: log-in, account creation and the desktop licence ping. The service
    /// is reached through the LicenseServer client.
    /// </summary>
    public class SpeechLiveServiceHelper
    {
        public Task<LoginResponse> Login(string email, string password)
        {
            return Task.FromResult(new LoginResponse { StatusCode = LicenseServerClient.Send("SpeechLive/Login", email) });
        }

        /// <summary>Creates an account; the answer carries the new account's log-in (its LicenseID is the account id).</summary>
        public Task<LoginResponse> CreateAccount(string brokerServerAddress, string email, string password)
        {
            return Task.FromResult(new LoginResponse { StatusCode = LicenseServerClient.Send("SpeechLive/CreateAccount", email) });
        }

        public Task<ServiceResponse> ValidateDesktopLicense(DesktopLicenseValidationPingData data)
        {
            return Task.FromResult(new ServiceResponse { StatusCode = LicenseServerClient.Send("SpeechLive/ValidateDesktopLicense", data) });
        }
    }
}
