namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>
    /// What the engine asks of the dictation text box before and after a correction: whether the text changed, which part
    /// (Start, NumChars; NumChars -1 means the whole Text), the selection after the change, and the visible part of the text.
    /// </summary>
    public class GetChangesInformation
    {
        public bool HaveChanges { get; set; }
        public int Start { get; set; }
        public int NumChars { get; set; }
        public string Text { get; set; }
        public int SelStart { get; set; }
        public int SelNumChars { get; set; }
        public int VisibleStart { get; set; }
        public int VisibleNumChars { get; set; }
    }
}
