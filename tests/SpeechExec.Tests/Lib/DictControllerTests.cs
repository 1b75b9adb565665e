/*
 * Tests the dictation property control and the dictation file manager in a temp folder that is
 * fresh for each test. The Dictation helper writes a three-byte sound file and an XML companion
 * with the same base name, holding an Author and a Priority of 7. The tests cover the folder
 * listing, property caching and refresh, the companion-file set and its move to the recycle
 * folder, and reading the property configuration file.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpeechExec.Tests.Lib
{
    public class DictControllerTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "dictctl_" + Guid.NewGuid().ToString("N"));

        public DictControllerTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Returns the full path of the sound file; the companion is that path with its extension
        /// changed to .xml.
        /// </summary>
        private string Dictation(string name, string author)
        {
            string sound = Path.Combine(m_folder, name);
            File.WriteAllBytes(sound, new byte[] { 1, 2, 3 });
            // The companion lists properties as identifier/value pairs, and the identifier
            // "Author" fills the property's Author value.
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>" + author +
                "</PropertyValue></DictationProperties><DictationProperties><PropertyIdentifier>Priority</PropertyIdentifier><PropertyValue>7</PropertyValue></DictationProperties></NewDataSet>");
            return sound;
        }

        [Fact]
        public void FolderListingReadsEachDictationsPropertiesAndSkipsOtherFiles()
        {
            Dictation("b.ds2", "Bob");
            Dictation("a.dss", "Ann");
            File.WriteAllText(Path.Combine(m_folder, "notes.txt"), "x");

            // The folder holds b.ds2, b.xml, a.dss, a.xml and notes.txt. Only the two sound files
            // become dictation properties, and they come back sorted by name, so a.dss comes first
            // although it was written second.
            GetDictationPropertiesOfAllFilesResult result = new DictationPropertyControl().GetDictationPropertiesOfAllFiles(m_folder, false, false, false);

            Assert.Equal(new[] { "a.dss", "b.ds2" }, result.DictationProperties.Select(p => Path.GetFileName(p.DictationFileName)));
            Assert.Equal(new[] { "Ann", "Bob" }, result.DictationProperties.Select(p => p.Author));
            Assert.Equal(7, result.DictationProperties[0].Priority);
            // FileInfos has 5 entries, one for each of the five files including the text file and
            // the companions, while DictationProperties only covers dictations.
            Assert.Equal(5, result.FileInfos.Length);
        }

        [Fact]
        public void ChangedPropertiesAreSavedAndTheCacheIsRefreshedOnRequest()
        {
            string sound = Dictation("c.dss", "Ann");
            DictationPropertyControl control = new DictationPropertyControl();
            IDictationProperty property = null;
            control.GetDictationProperty(sound, ref property);
            property.SetCustomProperty("Author", "Carl");
            property.State = enDictationState.DictationFinished;
            property.SaveDictationProperties();
            // The XML on disk is changed behind the control's back, from Carl to Dora.
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"), File.ReadAllText(Path.ChangeExtension(sound, ".xml")).Replace("Carl", "Dora"));

            IDictationProperty cached = null;
            // The second read still gives Carl, so GetDictationProperty served the cached object
            // and did not reread the file.
            control.GetDictationProperty(sound, ref cached);
            Assert.Equal("Carl", cached.Author);

            // After the refresh the file's value Dora is read, and the saved State has also
            // survived on disk.
            control.RefreshCacheForDirectory(m_folder);
            IDictationProperty reread = null;
            control.GetDictationProperty(sound, ref reread);
            Assert.Equal("Dora", reread.Author);
            Assert.Equal(enDictationState.DictationFinished, reread.State);
        }

        [Fact]
        public void DictationFilesAreTheSoundFileAndItsCompanionsAndGoToTheRecycleFolderTogether()
        {
            string sound = Dictation("d.dss", "Ann");
            File.WriteAllBytes(Path.ChangeExtension(sound, ".sin"), new byte[] { 1 });
            DictFileMan fileMan = new DictFileMan();
            string[] files = null;

            fileMan.GetDictationFiles(ref files, sound);
            // The list holds bare file names: the sound file, then the .xml companion, then the
            // .sin companion.
            Assert.Equal(new[] { "d.dss", "d.xml", "d.sin" }, files);

            // With the read-only flag set, the move throws UnauthorizedAccessException until
            // CanDeleteReadOnlyFiles is turned on.
            fileMan.HandleReadOnlyFlag(sound, true);
            Assert.Throws<UnauthorizedAccessException>(() => fileMan.MoveToRecycleBin(sound));
            fileMan.CanDeleteReadOnlyFiles = true;
            fileMan.MoveToRecycleBin(sound);
            // GetFiles only looks at the top level, so the .recycle subfolder and its three moved
            // files do not count here.
            Assert.Empty(Directory.GetFiles(m_folder));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(m_folder, ".recycle")).Length);
        }

        [Fact]
        public void ConfigurationGivesPropertyInformationAndRejectsAFileThatIsNoConfiguration()
        {
            string config = Path.Combine(m_folder, "DictPropConfig.xml");
            // The configuration defines Worktype as an enum with value 2 named Report, and
            // Priority as an integer with a range of 0 to 15.
            File.WriteAllText(config,
                "<DictationPropertyConfiguration><Property Identifier=\"Worktype\" Type=\"Enum\" DisplayName=\"Work type\" EditableByAuthor=\"true\" RequiredByAuthor=\"false\">" +
                "<EnumValue Value=\"2\" Identifier=\"Report\" /></Property><Property Identifier=\"Priority\" Type=\"Int\" Min=\"0\" Max=\"15\" /></DictationPropertyConfiguration>");
            DictationPropertyControl control = new DictationPropertyControl();
            control.Initialize(config);

            IDictationPropertyConfiguration configuration = null;
            control.GetDictationPropertyConfiguration(ref configuration);
            IDictationPropertyInformation worktype;
            configuration.GetDictationPropertyInformation("Worktype", out worktype);
            Assert.Equal(enBasicTypes.ENUM, worktype.Type);
            Assert.True(worktype.EditableByAuthor);
            Assert.Equal("Report", worktype.EnumValues.Single(v => v.Value == 2).Identifier);
            // PropertyInformations keeps the file's order, so index 1 is Priority.
            Assert.Equal(enBasicTypes.INTEGER, control.PropertyInformations[1].Type);
            Assert.Equal(15, control.PropertyInformations[1].Max);

            // A file whose root is not a property configuration makes Initialize throw, and the
            // exception carries the path of that file.
            File.WriteAllText(config, "<Settings />");
            ExInvalidPropertyConfig ex = Assert.Throws<ExInvalidPropertyConfig>(() => new DictationPropertyControl().Initialize(config));
            Assert.Equal(config, ex.CorruptDictPropConfigFileSpec);
        }
    }
}
