using Dragon.Engine;

namespace Zentevik.GALNENIA.SpeechExec.SR.DragonPlugIn
{
    /// <summary>Sends dictations to the Dragon engine; available when an engine environment is installed.</summary>
    public class DragonRecognizer : RecognizerBase
    {
        public DragonRecognizer(int parentWindowHandle)
            : base(parentWindowHandle)
        {
        }

        public static bool IsAvailable()
        {
            return DragonEnvironment.GetInstalled().Length > 0;
        }

        /// <summary>The engine stand-in has no transcription: the files are not processed.</summary>
        protected override void SendToEngine(string author, SConversionStruct[] files)
        {
        }
    }
}
