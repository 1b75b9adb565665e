using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>A call into Dragon failed (its subsystem may have crashed).</summary>
    public class DragonCallException : DragonBaseException
    {
        public DragonCallException(string message, string localizedMessage)
            : base(message, localizedMessage, null)
        {
        }
    }
}
