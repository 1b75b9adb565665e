namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>The width a panel of a window was left at.</summary>
    public class UIItemInfoWithWidth
    {
        public UIItemInfoWithWidth(int width)
        {
            Width = width;
        }

        public int Width { get; }
    }
}
