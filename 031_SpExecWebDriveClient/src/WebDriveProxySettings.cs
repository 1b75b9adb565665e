/*
 * Holds the proxy type, server address, port and optional credentials for WebDrive connections,
 * with the port kept as a string.
 */
namespace SpExec.WebDrive.Client
{
    public class WebDriveProxySettings
    {
        /// <summary>
        /// Leaves every property at its default: null strings, false authentication and the enum's
        /// default proxy type.
        /// </summary>
        public WebDriveProxySettings() { }

        public WebDriveProxySettings(WebDriveConnectionProxyType proxyType, string proxyServerAddress, string proxyServerPort, bool proxyServerUseAuthentication, string proxyServerUserName, string proxyServerPassword)
        {
            ProxyType = proxyType;
            ProxyServerAddress = proxyServerAddress;
            ProxyServerPort = proxyServerPort;
            ProxyServerUseAuthentication = proxyServerUseAuthentication;
            ProxyServerUserName = proxyServerUserName;
            ProxyServerPassword = proxyServerPassword;
        }

        public WebDriveConnectionProxyType ProxyType { get; private set; }
        public string ProxyServerAddress { get; private set; }
        public string ProxyServerPort { get; private set; }
        public bool ProxyServerUseAuthentication { get; private set; }
        public string ProxyServerUserName { get; private set; }
        /// <summary>
        /// Unlike the other properties, the setter is public, so the password can be assigned after
        /// construction.
        /// </summary>
        public string ProxyServerPassword { get; set; }
    }
}
