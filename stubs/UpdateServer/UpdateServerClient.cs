// Plain stand-in for the client of the maker's software update server (the server can't be reached from here).
// Its offer is the folder that the environment variable UPDATE_STANDIN_FOLDER names: a file there named
// <product>_<version>.<extension> is an update of the product (or device firmware) to that version. Without the
// folder no update is offered.
using System;
using System.IO;

namespace UpdateServer
{
    public static class UpdateServerClient
    {
        /// <summary>The download address of the newest version of the product above the current one (if that is known), or null when there is none.</summary>
        public static string FindUpdate(string product, string currentVersion)
        {
            string folder = Environment.GetEnvironmentVariable("UPDATE_STANDIN_FOLDER");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            Version newest;
            if (!Version.TryParse(currentVersion, out newest))
            {
                newest = new Version(0, 0); // no known version: any offered one is newer
            }
            string prefix = product + "_";
            string update = null;
            foreach (string file in Directory.GetFiles(folder, prefix + "*"))
            {
                Version version;
                if (Version.TryParse(Path.GetFileNameWithoutExtension(file).Substring(prefix.Length), out version) && version > newest)
                {
                    newest = version;
                    update = new Uri(file).AbsoluteUri;
                }
            }
            return update;
        }
    }
}
