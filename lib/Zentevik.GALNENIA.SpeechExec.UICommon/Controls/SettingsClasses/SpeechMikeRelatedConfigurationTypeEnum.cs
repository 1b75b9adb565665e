/*
 * SpeechMike and foot control actions that a request may ask for.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public enum SpeechMikeRelatedConfigurationTypeEnum
    {
        ConfigureSpeechMike,
        ConfigureFootControl,
        ResetSpeechMike
    }
}
