using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Adaptation
{
    /// <summary>Adding the unknown words to the profile's vocabulary failed.</summary>
    public class AdaptationAddWordsException : AdaptationBaseException
    {
        public AdaptationAddWordsException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
