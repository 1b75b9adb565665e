/*
 * Signature for handlers that edit the shown items and their order.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    public delegate void EditDictationPropertiesVisibilityAndOrderEventHandler(EditDictationPropertiesVisibilityAndOrderEventArgs e);
}
