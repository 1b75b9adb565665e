/*
 * Signature for handlers of a SpeechMike or foot control request.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void SpeechMikeRelatedConfigurationEventHandler(SpeechMikeRelatedConfigurationEventArgs e);
}
