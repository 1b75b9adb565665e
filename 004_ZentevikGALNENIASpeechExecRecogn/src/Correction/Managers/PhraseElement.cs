namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers
{
    /// <summary>
    /// A recognized word (or a stretch of sound without one) of the correction: its sound from StartPosition to
    /// EndPosition (ms) and where it stands in the text.
    /// </summary>
    public class PhraseElement
    {
        public PhraseElement(string phraseElementText, int startPosition, int endPosition)
        {
            PhraseElementText = phraseElementText;
            StartPosition = startPosition;
            EndPosition = endPosition;
        }

        public PhraseElement(string phraseElementText, int startPosition, int endPosition, int line, int col)
            : this(phraseElementText, startPosition, endPosition)
        {
            CursorPosition = new RTFPosition { Line = line, Col = col };
        }

        public PhraseElement(int startPosition, int endPosition, int line, int col, string phraseElementText)
            : this(phraseElementText, startPosition, endPosition, line, col)
        {
        }

        public string PhraseElementText { get; set; }

        public int StartPosition { get; set; }

        public int EndPosition { get; set; }

        /// <summary>Where the word starts in the text.</summary>
        public RTFPosition CursorPosition { get; set; }

        /// <summary>Where the word is taken to end in the text (set on the last word of a list).</summary>
        public RTFPosition EstimatedEnd { get; set; }

        /// <summary>The name of the position bookmark the word comes from.</summary>
        public string BookmarkId { get; set; }

        public bool WasHighlighted { get; set; }
    }
}
