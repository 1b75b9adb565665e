using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>The Dragon engine could not be started: no engine is installed.</summary>
    public class DragonNotInstalledException : DragonBaseException
    {
        public DragonNotInstalledException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
