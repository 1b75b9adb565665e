using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>
    /// The proxy the application's web requests go through. The user name and password of a custom authentication
    /// are kept in the user settings encrypted with <see cref="Encryption"/>.
    /// </summary>
    public class ProxySettings
    {
        public ProxySettings()
        {
            ProxyServerAddress = "";
            CustomAuthenticationUserName = "";
            CustomAuthenticationPassword = "";
        }

        /// <summary>Settings with the stored (encrypted) user name and password.</summary>
        public ProxySettings(string encryptedUserName, string encryptedPassword) : this()
        {
            CustomAuthenticationUserName = Encryption.I.DecryptString(encryptedUserName);
            CustomAuthenticationPassword = Encryption.I.DecryptString(encryptedPassword);
        }

        public ProxyMode ProxyMode { get; set; }

        public string ProxyServerAddress { get; set; }

        public int ProxyServerPort { get; set; }

        public bool UseCustomProxyAuthentication { get; set; }

        public string CustomAuthenticationUserName { get; set; }

        public string CustomAuthenticationPassword { get; set; }

        public string GetCustomAuthenticationUserNameEncrypted()
        {
            return Encryption.I.EncryptString(CustomAuthenticationUserName);
        }

        public string GetCustomAuthenticationPasswordEncrypted()
        {
            return Encryption.I.EncryptString(CustomAuthenticationPassword);
        }

        /// <summary>Whether requests go through a proxy server: a custom proxy with an address.</summary>
        public bool IsProxyServerUsed()
        {
            return ProxyMode == ProxyMode.Custom && !string.IsNullOrWhiteSpace(ProxyServerAddress);
        }
    }
}
