using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager.Exceptions
{
    /// <summary>The pedal settings of the foot control could not be read.</summary>
    public class PedalSettingsNotAvailableException : SpeechExecLocalizedException
    {
        public PedalSettingsNotAvailableException(string message, string localizedMessage) : base(message, localizedMessage) { }
    }
}
