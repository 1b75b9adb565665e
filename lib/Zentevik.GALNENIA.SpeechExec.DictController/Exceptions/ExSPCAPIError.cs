using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.DictController.Exceptions
{
    /// <summary>The sound file layer failed; SPCAPIErrorCode is its error code.</summary>
    public class ExSPCAPIError : ExecBaseException
    {
        public ExSPCAPIError(string message, int errorCode) : base(message)
        {
            SPCAPIErrorCode = errorCode;
            HResult = errorCode;
        }

        public int SPCAPIErrorCode { get; private set; }
    }
}
