namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>Whether a panel or bar of the main window was shown.</summary>
    public class UIItemInfo
    {
        public UIItemInfo(bool visible)
        {
            Visible = visible;
        }

        public bool Visible { get; }
    }
}
