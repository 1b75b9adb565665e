using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Adaptation
{
    /// <summary>The base of the errors of the profile adaptation (vocabulary extension and language model adaptation).</summary>
    public abstract class AdaptationBaseException : RecognitionBaseException
    {
        protected AdaptationBaseException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
