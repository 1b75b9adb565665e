using System;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>Reads and writes a dictation property by its identifier.</summary>
    public interface IDictationPropertyCustomGetSet
    {
        void GetCustomProperty(String sIdentifier, bool bNullEnabled, ref Object roValue);
        void GetCustomProperty(String sIdentifier, ref Object roValue);
        void SetCustomProperty(String sIdentifier, Object oValue);
    }
}
