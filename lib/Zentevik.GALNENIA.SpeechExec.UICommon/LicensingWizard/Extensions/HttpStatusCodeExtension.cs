using System.Net;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Extensions
{
    public static class HttpStatusCodeExtension
    {
        /// <summary>Whether the status tells that the service was not reached (no answer, timeout, gateway or service down).</summary>
        public static bool IsNetworkError(this HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case 0:
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                    return true;
                default:
                    return false;
            }
        }
    }
}
