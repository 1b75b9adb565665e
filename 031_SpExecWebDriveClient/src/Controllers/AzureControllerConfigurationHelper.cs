/*
 * Builds the WS-HTTP binding for the SpeechDrive services. One timeout, read from a per-user
 * registry value or else 60 seconds, is used for opening, sending, receiving and closing.
 * CreateBinding reads the registry on each call, and both methods are virtual so they can be
 * replaced.
 */
using System;
using System.Net;
using System.ServiceModel;
using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;

namespace SpExec.WebDrive.Client.Controllers
{
    /// <summary>The binding of the SpeechDrive services and the connection timeout, which the SpeechDrive registry key may override.</summary>
    public class AzureControllerConfigurationHelper
    {
        /// <summary>Registry value (under <see cref="AzureController.WEBDRIVE_URL_REGKEY"/>) with the connection timeout in seconds.</summary>
        public const string GeneralConnectionTimeoutValueName = "SpeechDriveGeneralConnectionTimeoutSeconds";

        /// <summary>
        /// Used when the value is missing, is not a whole number, is zero or negative, or the
        /// registry read fails.
        /// </summary>
        public const int DefaultGeneralConnectionTimeoutSeconds = 60;

        public virtual int GetWebDriveGeneralConnectionTimeoutSecondsFromRegistry()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AzureController.WEBDRIVE_URL_REGKEY))
                {
                    int seconds;
                    // A missing value reads as "", which fails parsing; for example "30" gives 30
                    // seconds, while "0" or "abc" falls back to the default.
                    if (key != null && int.TryParse(Convert.ToString(key.GetValue(GeneralConnectionTimeoutValueName, "")), out seconds) && seconds > 0)
                    {
                        return seconds;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError("Error when reading the SpeechDrive connection timeout from the registry!", ex);
            }
            return DefaultGeneralConnectionTimeoutSeconds;
        }

        /// <summary>A WS-HTTP binding for the service address: transport security for https, none for http; through the proxy when one is set.</summary>
        public virtual WSHttpBinding CreateBinding(string serviceAddress, ProxySettings proxySettings)
        {
            var timeout = TimeSpan.FromSeconds(GetWebDriveGeneralConnectionTimeoutSecondsFromRegistry());
            var binding = new WSHttpBinding(serviceAddress.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? SecurityMode.Transport : SecurityMode.None)
            {
                OpenTimeout = timeout,
                SendTimeout = timeout,
                ReceiveTimeout = timeout,
                CloseTimeout = timeout,
                MaxReceivedMessageSize = int.MaxValue
            };
            // The message size and reader quotas are raised to int.MaxValue so that large
            // responses are not rejected by the default limits.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            if (proxySettings != null && proxySettings.IsProxyServerUsed() && !string.IsNullOrEmpty(proxySettings.ProxyServerAddress))
            {
                binding.UseDefaultWebProxy = false;
                binding.BypassProxyOnLocal = false;
                // Set only when a proxy is used and has an address; otherwise the binding keeps
                // its default proxy behaviour. The proxy URI is always http with the stored port,
                // and local addresses are not bypassed.
                binding.ProxyAddress = new Uri(string.Format("http://{0}:{1}", proxySettings.ProxyServerAddress, proxySettings.ProxyServerPort));
            }
            return binding;
        }
    }
}
