// Plain stand-in for the client of the maker's software update server (the server can't be reached from here).
// It contacts nothing and offers no update for any product or device firmware.
namespace UpdateServer
{
    public static class UpdateServerClient
    {
        /// <summary>The download address of a newer version of the product, or null when there is none.</summary>
        public static string FindUpdate(string product, string currentVersion)
        {
            return null;
        }
    }
}
