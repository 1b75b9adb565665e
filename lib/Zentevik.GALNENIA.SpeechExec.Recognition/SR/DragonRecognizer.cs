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

        /// <summary>Hands each file (its converted copy, when the host made one) to the engine for the author.</summary>
        protected override void SendToEngine(string author, SConversionStruct[] files)
        {
            DragonEngine engine = DragonEngine.Start();
            foreach (SConversionStruct file in files)
            {
                engine.Transcribe(author, string.IsNullOrEmpty(file.m_sConvertedFileName) ? file.m_sSourceFileName : file.m_sConvertedFileName);
            }
        }
    }
}
