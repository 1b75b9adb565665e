using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Exceptions
{
    /// <summary>Group settings are switched on, but the registry names no SpeechExec root folder.</summary>
    public class SEERootRegistryValueNotFoundException : SpeechExecLocalizedException
    {
        public SEERootRegistryValueNotFoundException(string message) : base(message) { }
    }
}
