/*
 * Sends each licence-service operation through one synchronous LicenseServerClient.Send call. Each
 * method wraps the answer in a task that is already complete. Each answer carries only the status
 * code that Send returns, so callers such as LicensingWizardVM read .Result at once.
 */
using System.Threading.Tasks;
using LicenseServer;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers
{
    /// <summary>
    /// Talks to the licence (SpeechProfile) service: log-in, licence activation, trial registration, registration
    /// update, licence pings and account messages. The service is reached through the LicenseServer client.
    /// </summary>
    public class SpeechProfileServiceHelper
    {
        public Task<LoginResponse> Login(string email, string password)
        {
            return Task.FromResult(new LoginResponse { StatusCode = LicenseServerClient.Send("SpeechProfile/Login", email) });
        }

        public Task<ServiceResponse> ActivateLicense(string activationRequestXml)
        {
            return send("SpeechProfile/Activate", activationRequestXml);
        }

        public Task<ServiceResponse> RegisterTrial(ProductName productName)
        {
            return send("SpeechProfile/Trial", productName);
        }

        public Task<ServiceResponse> UpdateRegistration(string email, string password, ProductName productName)
        {
            return send("SpeechProfile/UpdateRegistration", email);
        }

        public Task<ServiceResponse> Ping(SpeechProfilePingData data)
        {
            return send("SpeechProfile/Ping", data);
        }

        /// <summary>
        /// Builds its own AppMessagesResponse, because send can only return the base
        /// ServiceResponse type.
        /// </summary>
        public Task<AppMessagesResponse> GetAppMessages(AppMessagesData data)
        {
            return Task.FromResult(new AppMessagesResponse { StatusCode = LicenseServerClient.Send("SpeechProfile/AppMessages", data) });
        }

        /// <summary>
        /// Shared by the operations whose answer is a plain ServiceResponse. Send has already run
        /// when the task is created, so the caller blocks during the call.
        /// </summary>
        private static Task<ServiceResponse> send(string operation, object request)
        {
            return Task.FromResult(new ServiceResponse { StatusCode = LicenseServerClient.Send(operation, request) });
        }
    }
}
