/*
 * Signature for handlers of a recorder configuration request.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void DPMRelatedConfigurationEventHandler(DPMRelatedConfigurationEventArgs e);
}
