/*
 * Signature for handlers that edit a profile's default dictation properties.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void EditUserDefaultDictationPropertiesEventHandler(EditUserDefaultDictationPropertiesEventArgs e);
}
