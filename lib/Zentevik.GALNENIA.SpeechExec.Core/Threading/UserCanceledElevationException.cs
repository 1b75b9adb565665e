using System;

namespace Zentevik.GALNENIA.SpeechExec.Core.Threading
{
    /// <summary>Thrown when the user declines the elevation prompt of an elevated start.</summary>
    public class UserCanceledElevationException : Exception
    {
        public UserCanceledElevationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
