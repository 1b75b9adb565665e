namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers
{
    /// <summary>A place in the correction editor's text: line and column.</summary>
    public class RTFPosition
    {
        public int Line { get; set; }

        public int Col { get; set; }
    }
}
