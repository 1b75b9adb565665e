using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.Property
{
    /// <summary>One choice of an enumeration: its id and the text a list shows for it.</summary>
    public class EnumValue
    {
        private readonly string _displayName;

        public EnumValue(int id, string displayName)
        {
            Value = new ExecId(id);
            _displayName = displayName;
        }

        public ExecId Value { get; private set; }

        public override string ToString()
        {
            return _displayName;
        }
    }
}
