using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>An update check asked for in the settings, with the proxy settings as they stand in the dialog.</summary>
    public class SWUpdaterConfigurationEventArgs
    {
        public SWUpdaterConfigurationEventArgs(ProxySettings proxyInfo)
        {
            ProxyInfo = proxyInfo;
        }

        public ProxySettings ProxyInfo { get; }
    }
}
