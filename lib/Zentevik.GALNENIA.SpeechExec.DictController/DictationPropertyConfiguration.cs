/*
 * Loads a dictation property configuration XML file and checks it, then answers questions about it
 * from the loaded list: one property by identifier, all of them as an array, or those mapped to a
 * DPM property. All checks run in the constructor, so an object that was built holds a valid list
 * that never changes afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>A dictation property configuration file (the format DictationPropertyConfigUpdater keeps up to date).</summary>
    public class DictationPropertyConfiguration : IDictationPropertyConfiguration
    {
        /// <summary>
        /// Keeps the order of the file, and duplicates are kept too.
        /// </summary>
        private readonly List<DictationPropertyInformation> m_properties = new List<DictationPropertyInformation>();

        /// <summary>Reads the file; a file that is no configuration or whose properties lack an Identifier throws ExInvalidPropertyConfig.</summary>
        public DictationPropertyConfiguration(string configFile)
        {
            XmlDocument config = new XmlDocument();
            try
            {
                // Only XML parse errors are wrapped below. I/O errors such as a missing file
                // (FileNotFoundException) come out of Load as they are.
                config.Load(configFile);
            }
            catch (XmlException ex)
            {
                throw new ExInvalidPropertyConfig(configFile, "DictationPropertyConfiguration", ex);
            }
            if (config.DocumentElement.Name != "DictationPropertyConfiguration")
            {
                throw new ExInvalidPropertyConfig(configFile, "DictationPropertyConfiguration", null);
            }
            // Only Property elements that are direct children of the root are read. Elements
            // anywhere else are ignored.
            foreach (XmlElement property in config.DocumentElement.SelectNodes("Property"))
            {
                // GetAttribute returns "" when the attribute is absent, so a missing Identifier
                // and an empty one both throw.
                if (property.GetAttribute("Identifier") == "")
                {
                    throw new ExInvalidPropertyConfig(configFile, "Identifier", null);
                }
                m_properties.Add(new DictationPropertyInformation(property));
            }
        }

        public IDictationPropertyInformation[] Properties
        {
            // ToArray builds a new array on each call, so callers can't change the list.
            get { return m_properties.ToArray(); }
        }

        public void GetDictationPropertyInformation(string propertyIdentifier, out IDictationPropertyInformation information)
        {
            // Takes the first match by case-sensitive ordinal comparison, or null when none
            // matches.
            information = m_properties.Find(p => p.PropertyIdentifier == propertyIdentifier);
        }

        public void GetCompleteDPM2MappingInfo(ref IDPM2MappingInfo[] mappings)
        {
            // A property without a DPM2Property attribute reads as "" and is left out.
            mappings = m_properties.Where(p => p.DPM2Property != "").Select(p => (IDPM2MappingInfo)new DPM2MappingInfo(p.DPM2Property, p.PropertyIdentifier)).ToArray();
        }
    }
}
