using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.DictController.Exceptions
{
    /// <summary>A conversion was asked for into the format the file already has.</summary>
    public class ExAudioFormatIdentical : ExecBaseException
    {
        public ExAudioFormatIdentical(string fileName) : base("The file is already in the requested audio format: " + fileName) { }
    }
}
