/*
 * Checks the updater that adds missing standard properties and Status values to a dictation
 * property configuration file. It is driven both through its command line program and through the
 * DictationPropertyConfigUpdater class. Each test writes into a unique temp file, which Dispose
 * deletes. The tests expect missing entries appended after the existing ones in the chosen
 * language, and the customer's own values left alone. They also expect no write when nothing is
 * missing, and failures that leave the file unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace SpeechExec.Tests.P001
{
    public class DictationPropertyConfigUpdaterTests : IDisposable
    {
        // An older configuration: Priority, Department and Transcriptionist, and Status values 2 and 4 are missing;
        // Worktype's values and the custom property are the customer's own.
        private const string OldConfig =
            "<DictationPropertyConfiguration>" +
            "<Property Identifier=\"Author\" Type=\"String\" DisplayName=\"Autor\" />" +
            "<Property Identifier=\"Worktype\" Type=\"Enum\" DisplayName=\"Diktattyp\"><EnumValue Value=\"1\" Identifier=\"Brief\" /></Property>" +
            "<Property Identifier=\"Status\" Type=\"Enum\" DisplayName=\"Status\">" +
            "<EnumValue Value=\"1\" Identifier=\"Diktat in Bearbeitung\" /><EnumValue Value=\"3\" Identifier=\"Diktat fertig\" /><EnumValue Value=\"5\" Identifier=\"Transkription fertig\" />" +
            "</Property>" +
            "<Property Identifier=\"Comments\" Type=\"String\" DisplayName=\"Kommentar\" />" +
            "<Property Identifier=\"Station\" Type=\"String\" DisplayName=\"Station\" />" +
            "</DictationPropertyConfiguration>";

        private readonly string _file = Path.Combine(Path.GetTempPath(), "dictpropconf-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void TheCommandLineAddsTheMissingEntriesInTheLanguage()
        {
            File.WriteAllText(_file, OldConfig);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zentevik.GALNENIA.SpeechExec.DictationPropertyConfigurationUpdater.exe");
            // The program is started through mono with the file, /l de and /s, and the test waits
            // up to a minute for it to end.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + _file + "\" /l de /s") { UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
            }

            XmlDocument config = new XmlDocument();
            config.Load(_file);
            // The three missing properties follow the five existing ones, in this order.
            Assert.Equal(new[] { "Author", "Worktype", "Status", "Comments", "Station", "Priority", "Department", "Transcriptionist" },
                config.SelectNodes("/DictationPropertyConfiguration/Property/@Identifier").Cast<XmlNode>().Select(n => n.Value));
            // Display names come from the chosen language, here German.
            Assert.Equal("Abteilung", ((XmlElement)config.SelectSingleNode("//Property[@Identifier='Department']")).GetAttribute("DisplayName"));
            // The missing Status values 2 and 4 are appended after 1, 3 and 5 rather than sorted
            // in among them.
            Assert.Equal(new[] { "1", "3", "5", "2", "4" },
                config.SelectNodes("//Property[@Identifier='Status']/EnumValue/@Value").Cast<XmlNode>().Select(n => n.Value));
            Assert.Equal("Transkription in Bearbeitung", ((XmlElement)config.SelectSingleNode("//EnumValue[@Value='4']")).GetAttribute("Identifier"));
            // Worktype keeps its single value.
            Assert.Equal(1, config.SelectNodes("//Property[@Identifier='Worktype']/EnumValue").Count);
        }

        [Fact]
        public void AnUpToDateFileGetsNothingAndIsNotWritten()
        {
            File.WriteAllText(_file, OldConfig);
            StringCollection properties, enums;
            // The first run in English reports three added properties and two added Status values.
            // Each value is named as the property, a colon and the value text.
            new DictationPropertyConfigUpdater().Update(_file, "en", out properties, out enums);
            Assert.Equal(3, properties.Count);
            Assert.Equal(new[] { "Status: Dictation suspended", "Status: Transcription in progress" }, enums.Cast<string>());

            // An old write time marks the file, so any write by the second run would change it.
            DateTime written = new DateTime(2001, 1, 1);
            File.SetLastWriteTimeUtc(_file, written);
            // The second run finds nothing missing, so both lists are empty and the file keeps its
            // write time.
            new DictationPropertyConfigUpdater().Update(_file, "en", out properties, out enums);

            Assert.Empty(properties);
            Assert.Empty(enums);
            Assert.Equal(written, File.GetLastWriteTimeUtc(_file));
        }

        [Fact]
        public void AnUnknownLanguageOrAnotherXmlFileFailsAndLeavesTheFileAsItWas()
        {
            StringCollection properties, enums;
            File.WriteAllText(_file, OldConfig);
            // An unknown language code throws ArgumentException and leaves the file exactly as it
            // was written.
            Assert.Throws<ArgumentException>(() => new DictationPropertyConfigUpdater().Update(_file, "xx", out properties, out enums));
            Assert.Equal(OldConfig, File.ReadAllText(_file));

            File.WriteAllText(_file, "<Toolbar />");
            // A file with another root element throws XmlException and is also left as it was.
            Assert.Throws<XmlException>(() => new DictationPropertyConfigUpdater().Update(_file, "en", out properties, out enums));
            Assert.Equal("<Toolbar />", File.ReadAllText(_file));
        }

        [Fact]
        public void EveryListedLanguageCanUpdateAFile()
        {
            DictPropConfigLanguage[] languages = DictationPropertyConfigUpdater.GetDictPropConfigLanguages();

            // Exactly de, en and fr are listed, compared after sorting.
            Assert.Equal(new[] { "de", "en", "fr" }, languages.Select(l => l.Value).OrderBy(v => v));
            foreach (DictPropConfigLanguage language in languages)
            {
                Assert.False(string.IsNullOrEmpty(language.Text));
                // An empty configuration gets all seven properties in every language.
                File.WriteAllText(_file, "<DictationPropertyConfiguration />");
                StringCollection properties, enums;
                new DictationPropertyConfigUpdater().Update(_file, language.Value, out properties, out enums);
                Assert.Equal(7, properties.Count);
            }
        }
    }
}
