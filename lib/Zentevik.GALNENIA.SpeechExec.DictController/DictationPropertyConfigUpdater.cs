/*
 * Brings a dictation property configuration file up to date for one language. The file holds the
 * texts of one language:
 *   <DictationPropertyConfiguration>
 *     <Property Identifier="Status" Type="Enum" DisplayName="Status" EditableByAuthor="true" ...>
 *       <EnumValue Value="1" Identifier="Dictation in progress" />
 *     </Property>
 *   </DictationPropertyConfiguration>
 * Each supported language has a reference configuration in the same form, embedded as
 * DictPropConfig_<code>.xml. A reference property whose Identifier the file lacks is added whole,
 * with the texts of the language; a reference enum value whose Value an existing property lacks is
 * added to that property. What the file holds beyond the reference stays as it is.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public class DictationPropertyConfigUpdater
    {
        private const string ReferencePrefix = "Zentevik.GALNENIA.SpeechExec.DictController.DictPropConfig_";
        private const string ReferenceExtension = ".xml";

        /// <summary>
        /// Adds to the file the properties and enum values of the language's reference configuration
        /// that it lacks, and names them in the two lists ("Property" and "Property: enum value").
        /// The file is written only when something was added.
        /// </summary>
        public void Update(string file, string language, out StringCollection addedProperties, out StringCollection addedEnums)
        {
            XmlElement reference = LoadReference(language);
            XmlDocument config = new XmlDocument();
            config.Load(file);
            if (config.DocumentElement.Name != reference.Name)
            {
                throw new XmlException(file + " is not a dictation property configuration file.");
            }

            addedProperties = new StringCollection();
            addedEnums = new StringCollection();
            foreach (XmlElement refProperty in reference.SelectNodes("Property"))
            {
                string identifier = refProperty.GetAttribute("Identifier");
                XmlElement property = FindChild(config.DocumentElement, "Property", "Identifier", identifier);
                if (property == null)
                {
                    config.DocumentElement.AppendChild(config.ImportNode(refProperty, true));
                    addedProperties.Add(identifier);
                    continue;
                }
                foreach (XmlElement refEnum in refProperty.SelectNodes("EnumValue"))
                {
                    if (FindChild(property, "EnumValue", "Value", refEnum.GetAttribute("Value")) == null)
                    {
                        property.AppendChild(config.ImportNode(refEnum, true));
                        addedEnums.Add(identifier + ": " + refEnum.GetAttribute("Identifier"));
                    }
                }
            }

            if (addedProperties.Count + addedEnums.Count > 0)
            {
                config.Save(file);
            }
        }

        /// <summary>
        /// The languages that have a reference configuration, by name.
        /// </summary>
        public static DictPropConfigLanguage[] GetDictPropConfigLanguages()
        {
            List<DictPropConfigLanguage> languages = new List<DictPropConfigLanguage>();
            foreach (string name in typeof(DictationPropertyConfigUpdater).Assembly.GetManifestResourceNames())
            {
                if (name.StartsWith(ReferencePrefix, StringComparison.Ordinal) && name.EndsWith(ReferenceExtension, StringComparison.Ordinal))
                {
                    string code = name.Substring(ReferencePrefix.Length, name.Length - ReferencePrefix.Length - ReferenceExtension.Length);
                    languages.Add(new DictPropConfigLanguage(CultureInfo.GetCultureInfo(code).DisplayName, code));
                }
            }
            languages.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture));
            return languages.ToArray();
        }

        private static XmlElement LoadReference(string language)
        {
            Assembly assembly = typeof(DictationPropertyConfigUpdater).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(ReferencePrefix + language.ToLowerInvariant() + ReferenceExtension))
            {
                if (stream == null)
                {
                    throw new ArgumentException("There is no dictation property configuration for the language '" + language + "'.", "language");
                }
                XmlDocument reference = new XmlDocument();
                reference.Load(stream);
                return reference.DocumentElement;
            }
        }

        private static XmlElement FindChild(XmlElement parent, string name, string attribute, string value)
        {
            foreach (XmlElement child in parent.SelectNodes(name))
            {
                if (child.GetAttribute(attribute) == value)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
