using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;

namespace SpeechExec.Recognition.Settings.UI.Toolbar
{
    /// <summary>A text-editing tool was clicked; isChecked is the state of a state button, else false.</summary>
    public delegate void RTFToolClickedHandler(RTFToolbarItems item, bool isChecked);
}
