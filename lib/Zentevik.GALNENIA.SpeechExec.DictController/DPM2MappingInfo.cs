/*
 * Immutable pair naming a DPM2 property and the non-DPM2 property mapped to it, both set once in
 * the constructor.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public class DPM2MappingInfo : IDPM2MappingInfo
    {
        public DPM2MappingInfo(string mappedDPM2Property, string nonDPM2Property)
        {
            sMappedDPM2Property = mappedDPM2Property;
            sNonDPM2Property = nonDPM2Property;
        }

        public string sMappedDPM2Property { get; private set; }

        public string sNonDPM2Property { get; private set; }
    }
}
