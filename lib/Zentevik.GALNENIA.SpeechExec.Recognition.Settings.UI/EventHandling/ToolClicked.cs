using SpeechExec.Recognition.Settings.UI.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A recorder tool of the recognition or correction window was clicked.</summary>
    public delegate void ToolClicked(RecorderToolbarItems item);
}
