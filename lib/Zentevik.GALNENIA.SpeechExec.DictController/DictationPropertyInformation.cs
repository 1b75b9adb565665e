/*
 * Turns one Property element into a description that can't be changed afterwards. Each attribute
 * is read leniently with a fallback: an unknown Type gives STRING, and a flag is true only for the
 * text "true" in any case. Missing Min and Max give the whole double range, and an unknown
 * StringEdit gives FREE_TEXT. The EnumValue children become EnumDescription objects, and only
 * their Value is parsed strictly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>
    /// A Property element of the dictation property configuration (the format DictationPropertyConfigUpdater
    /// writes): Identifier, Type, DisplayName, EditableBy*, RequiredBy*, Min, Max and its EnumValue children.
    /// </summary>
    public class DictationPropertyInformation : IDictationPropertyInformation
    {
        public DictationPropertyInformation(XmlElement property)
        {
            PropertyIdentifier = property.GetAttribute("Identifier");
            Type = ParseType(property.GetAttribute("Type"));
            // A present but empty DisplayName stays "". Only a missing attribute falls back to the
            // identifier.
            DisplayName = property.HasAttribute("DisplayName") ? property.GetAttribute("DisplayName") : PropertyIdentifier;
            EditableByAuthor = Flag(property, "EditableByAuthor");
            EditableByTranscriptionist = Flag(property, "EditableByTranscriptionist");
            RequiredByAuthor = Flag(property, "RequiredByAuthor");
            RequiredByTranscriptionist = Flag(property, "RequiredByTranscriptionist");
            // Parsed with invariant culture, so "1.5" works and "1,5" does not. Unparsable text
            // gives the extreme value, which sets no limit.
            Min = Number(property, "Min", double.MinValue);
            Max = Number(property, "Max", double.MaxValue);
            DPM2Property = property.GetAttribute("DPM2Property");
            enStringEditTypes edit;
            StringSimpleEdit = Enum.TryParse(property.GetAttribute("StringEdit"), true, out edit) ? edit : enStringEditTypes.FREE_TEXT;
            List<IEnumDescription> values = new List<IEnumDescription>();
            foreach (XmlElement value in property.SelectNodes("EnumValue"))
            {
                // int.Parse throws FormatException on a missing or non-numeric Value. It leaves
                // this constructor unwrapped, so the configuration constructor does not turn it
                // into ExInvalidPropertyConfig.
                values.Add(new EnumDescription(int.Parse(value.GetAttribute("Value"), CultureInfo.InvariantCulture), value.GetAttribute("Identifier")));
            }
            // Null, not an empty array, when there are no EnumValue children.
            // StringPropertyIsMandatoryAndHasReadonlyList relies on null meaning that there is no
            // list.
            EnumValues = values.Count > 0 ? values.ToArray() : null;
        }

        public string PropertyIdentifier { get; private set; }
        public enBasicTypes Type { get; private set; }
        public string DisplayName { get; private set; }
        public IEnumDescription[] EnumValues { get; private set; }
        public bool EditableByAuthor { get; private set; }
        public bool EditableByTranscriptionist { get; private set; }
        public bool RequiredByAuthor { get; private set; }
        public bool RequiredByTranscriptionist { get; private set; }
        public double Min { get; private set; }
        public double Max { get; private set; }

        /// <summary>How a string property is entered (the optional StringEdit attribute): free text by default.</summary>
        public enStringEditTypes StringSimpleEdit { get; private set; }

        /// <summary>The DPM property this property is mapped to (the optional DPM2Property attribute), or "".</summary>
        public string DPM2Property { get; private set; }

        /// <summary>A string property that must be filled from its list of values alone.</summary>
        public bool StringPropertyIsMandatoryAndHasReadonlyList()
        {
            // Example: a STRING property with EnumValue children and
            // RequiredByTranscriptionist="true" gives true. Without the children, or with both
            // Required flags false, it gives false.
            return Type == enBasicTypes.STRING && EnumValues != null && (RequiredByAuthor || RequiredByTranscriptionist);
        }

        private static enBasicTypes ParseType(string type)
        {
            // The aliases "int", "bool" and "multienum" are matched in any case. Any other text
            // must name an enBasicTypes member, in any case, and empty or unknown text gives
            // STRING.
            switch (type.ToLowerInvariant())
            {
                case "int": return enBasicTypes.INTEGER;
                case "bool": return enBasicTypes.BOOLEAN;
                case "multienum": return enBasicTypes.MULTIENUM;
            }
            enBasicTypes parsed;
            return Enum.TryParse(type, true, out parsed) ? parsed : enBasicTypes.STRING;
        }

        private static bool Flag(XmlElement property, string name)
        {
            // "True" and "TRUE" count as true; "1", "yes" or a missing attribute give false.
            return string.Equals(property.GetAttribute(name), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static double Number(XmlElement property, string name, double fallback)
        {
            double value;
            // NumberStyles.Float accepts a sign, an exponent and whitespace around the number, but
            // no thousands separators.
            return double.TryParse(property.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }
    }
}
