/*
 * An enum property value, as a number and its text, built by DictationPropertyInformation from an
 * EnumValue element. Both are set only in the constructor.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>An EnumValue element of the dictation property configuration.</summary>
    public class EnumDescription : IEnumDescription
    {
        public EnumDescription(int value, string identifier)
        {
            Value = value;
            Identifier = identifier;
        }

        public int Value { get; private set; }

        public string Identifier { get; private set; }
    }
}
