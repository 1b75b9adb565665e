namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>Whether a splitter's panel was shown, and its width.</summary>
    public class SplitterUIItem
    {
        public SplitterUIItem(bool visible, int width)
        {
            Visible = visible;
            Width = width;
        }

        public bool Visible { get; }

        public int Width { get; }
    }
}
