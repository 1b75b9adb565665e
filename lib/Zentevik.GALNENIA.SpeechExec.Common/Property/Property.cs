using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Property
{
    /// <summary>One property as a property list shows and edits it: its id, name, type, value and whether it may be edited or left empty.</summary>
    public class Property
    {
        public Property(string uniqueID)
        {
            UniqueID = uniqueID;
            Name = uniqueID;
            Value = "";
            Type = enBasicTypes.STRING;
        }

        public string UniqueID { get; private set; }

        /// <summary>The name shown for the property.</summary>
        public string Name { get; set; }

        /// <summary>The value as text; with <see cref="EnumValues"/> the id of the chosen value.</summary>
        public string Value { get; set; }

        public enBasicTypes Type { get; set; }

        public bool Editable { get; set; }

        public bool Required { get; set; }

        /// <summary>The values to choose from, or null.</summary>
        public EnumValueCollection EnumValues { get; set; }
    }
}
