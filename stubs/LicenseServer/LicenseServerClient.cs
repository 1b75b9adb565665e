// Plain stand-in for the client of the maker's licence and online-account servers (log-in, licence
// activation, trial registration, account creation, licence pings, account messages). The servers
// can't be reached from here: it contacts nothing and refuses every request, so no licence, account
// or activation is ever granted.
using System.Net;

namespace LicenseServer
{
    public static class LicenseServerClient
    {
        /// <summary>Sends a request of the given kind; the answer's status code. Always Forbidden.</summary>
        public static HttpStatusCode Send(string operation, object request)
        {
            return HttpStatusCode.Forbidden;
        }
    }
}
