using System.Net;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data
{
    /// <summary>The answer of a licence or account service: its HTTP status code.</summary>
    public class ServiceResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        /// <summary>Whether the service granted the request (a 2xx status).</summary>
        public bool IsGranted
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode < 300; }
        }
    }
}
