namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>A SpeechMike or foot control configuration the user asked for in the settings.</summary>
    public class SpeechMikeRelatedConfigurationEventArgs
    {
        public SpeechMikeRelatedConfigurationEventArgs(SpeechMikeRelatedConfigurationTypeEnum configType)
        {
            ConfigType = configType;
        }

        public SpeechMikeRelatedConfigurationTypeEnum ConfigType { get; }
    }
}
