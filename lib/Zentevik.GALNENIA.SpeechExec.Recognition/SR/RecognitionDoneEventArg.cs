namespace Zentevik.GALNENIA.SpeechExec.SR
{
    /// <summary>Tells that a recognition run has ended, with the files it was given.</summary>
    public class RecognitionDoneEventArg
    {
        public RecognitionDoneEventArg(SConversionStruct[] files, bool cancelled)
        {
            Files = files;
            Cancelled = cancelled;
        }

        public SConversionStruct[] Files { get; private set; }

        public bool Cancelled { get; private set; }
    }
}
