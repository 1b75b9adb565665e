namespace Zentevik.GALNENIA.SpeechExec.SR.SMPlugIn
{
    /// <summary>Sends dictations to the SpeechMagic engine, which is not part of this build: it is never available.</summary>
    public class SMRecognizer : RecognizerBase
    {
        public SMRecognizer(int parentWindowHandle)
            : base(parentWindowHandle)
        {
        }

        public static bool IsAvailable()
        {
            return false;
        }

        protected override void SendToEngine(string author, SConversionStruct[] files)
        {
        }
    }
}
