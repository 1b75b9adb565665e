using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A text-editing tool of the recognition or correction window was clicked; value is the state of a state button.</summary>
    public delegate void RTFToolClicked(RTFToolbarItems item, bool value);
}
