using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions
{
    ///<summary>
    /// THrown when the user denies activation.
    ///</summary>
    public class ActivationCanceledByUserException : SpeechExecBaseException
    {
        public ActivationCanceledByUserException()
            : base("Product has expired, but user do not want to activate.")
        {
        }
    }
}
