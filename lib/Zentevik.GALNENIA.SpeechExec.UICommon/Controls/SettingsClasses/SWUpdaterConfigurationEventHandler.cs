/*
 * Signature for handlers of an update check request.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void SWUpdaterConfigurationEventHandler(SWUpdaterConfigurationEventArgs e);
}
