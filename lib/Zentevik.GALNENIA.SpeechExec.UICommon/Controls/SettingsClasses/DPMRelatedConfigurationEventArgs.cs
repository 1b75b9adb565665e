/*
 * Bundles which recorder action was asked for, the page its settings dialog opens at, and whether
 * the action needs a connected device.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>A recorder configuration the user asked for in the settings.</summary>
    public class DPMRelatedConfigurationEventArgs
    {
        public DPMRelatedConfigurationEventArgs(DPMRelatedConfigurationTypeEnum configType, DPMAdvancedSettingsPage advancedSettingsPage, bool needConnectedDevice)
        {
            ConfigType = configType;
            AdvancedSettingsPage = advancedSettingsPage;
            NeedConnectedDevice = needConnectedDevice;
        }

        /// <summary>
        /// The properties are read-only, so every handler sees the request exactly as it was
        /// raised.
        /// </summary>
        public DPMRelatedConfigurationTypeEnum ConfigType { get; }

        public DPMAdvancedSettingsPage AdvancedSettingsPage { get; }

        public bool NeedConnectedDevice { get; }
    }
}
