using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Adaptation
{
    /// <summary>Adapting the profile's language model to the document failed.</summary>
    public class LanguageModelAdaptationException : AdaptationBaseException
    {
        public LanguageModelAdaptationException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
