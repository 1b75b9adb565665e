using System;

namespace SpeechExec.Recognition.Settings.UI.Exceptions
{
    /// <summary>The audio file of a dictation does not exist or was not given.</summary>
    public class DictationAudioNotFoundException : Exception
    {
        public DictationAudioNotFoundException(string filePath) : base("The dictation audio was not found: " + filePath)
        {
        }
    }
}
