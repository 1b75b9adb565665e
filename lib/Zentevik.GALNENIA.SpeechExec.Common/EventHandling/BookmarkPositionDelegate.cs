namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>Gets the line and column of the bookmark with the index.</summary>
    public delegate bool BookmarkPositionDelegate(int index, out int line, ref int col);
}
