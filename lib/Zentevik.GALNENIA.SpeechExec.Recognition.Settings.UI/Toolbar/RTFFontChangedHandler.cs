using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;

namespace SpeechExec.Recognition.Settings.UI.Toolbar
{
    /// <summary>The font name or size tool was set to value.</summary>
    public delegate void RTFFontChangedHandler(RTFToolbarItems item, string value);
}
