namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The dictation property configuration: what each property is.</summary>
    public interface IDictationPropertyConfiguration
    {
        void GetDictationPropertyInformation(string propertyIdentifier, out IDictationPropertyInformation information);
        void GetCompleteDPM2MappingInfo(ref IDPM2MappingInfo[] mappings);
    }
}
