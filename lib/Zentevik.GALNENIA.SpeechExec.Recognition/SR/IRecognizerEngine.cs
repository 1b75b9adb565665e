using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.SR
{
    /// <summary>A speech recognition engine that dictations are sent to.</summary>
    public interface IRecognizerEngine
    {
        event Conversion_EventHandler Conversion;
        event RecognitionDone_EventHandler RecognitionDone;

        /// <summary>The format the engine takes for a file of the existing format (the existing one when it is taken as it is).</summary>
        void GetAcceptedFormat(WAVEFORMATEX existing, out WAVEFORMATEX accepted, ref SConversionStruct file);

        /// <summary>Sends the dictation files to the engine for the author.</summary>
        void Recognize(string author, string[] files);
    }
}
