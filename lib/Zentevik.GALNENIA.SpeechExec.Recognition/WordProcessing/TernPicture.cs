namespace Zentevik.GALNENIA.SpeechExec.Recognition.WordProcessing
{
    /// <summary>A picture of the correction editor's document: the text position it stands at and how many positions it takes.</summary>
    public class TernPicture
    {
        public TernPicture(int realPos, int length)
        {
            RealPos = realPos;
            Length = length;
        }

        public int RealPos { get; private set; }

        public int Length { get; private set; }
    }
}
