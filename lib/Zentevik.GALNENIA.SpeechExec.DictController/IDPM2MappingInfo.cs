namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>A dictation property that the DPM keeps under another name.</summary>
    public interface IDPM2MappingInfo
    {
        string sMappedDPM2Property { get; }
        string sNonDPM2Property { get; }
    }
}
