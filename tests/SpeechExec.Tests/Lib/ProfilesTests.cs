/*
 * Checks that author profiles added to the user settings are written to the settings file and read
 * back as a Base64 profile list. The constructor initializes SpeechExecEnvironment over a fresh
 * temp folder, and Dispose deinitializes it and deletes the folder, so each test starts from empty
 * settings. The xUnit collection keeps these tests from running in parallel with other tests that
 * use the same global environment.
 */
using System;
using System.IO;
using SpExec.Common.Profiles;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.Lib
{
    /// <summary>Author profiles: the list kept Base64 in the user settings, as the Worklist adds and reads it.</summary>
    [Collection("Lib user folders")]
    public class ProfilesTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-prof-" + Guid.NewGuid().ToString("N"));

        public ProfilesTests()
        {
            Directory.CreateDirectory(m_dir);
            SpeechExecEnvironment.initialize(Path.Combine(m_dir, "none.xml"), "", "", "", "tester", "tester");
        }

        public void Dispose()
        {
            SpeechExecEnvironment.deinitialize();
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void AddedAuthorProfiles_SurviveTheSettingsFile_AndReAddingReplacesByName()
        {
            string file = Path.Combine(m_dir, "user.sef");
            var sett = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(file);
            sett.AddAuthorProfile(new AuthorProfile { Password = "old" }, "Dr. Smith", enWorklistUserRoleEnum.Author, false);
            sett.AddAuthorProfile(new AuthorProfile { Password = "x" }, "Dr. Jones", enWorklistUserRoleEnum.Author, false);
            // "dr. smith" differs from "Dr. Smith" only in case, and the test expects it to
            // replace that entry rather than add a third. Because this call passes true as the
            // last argument, the test also expects it to become the active profile name.
            sett.AddAuthorProfile(new AuthorProfile { Password = "new", FileCounterWidth = 4 }, "dr. smith", enWorklistUserRoleEnum.Author, true);
            sett.saveToFile(file);

            var reread = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
            reread.initFromFile(file);
            // A second settings object reads the file, so the profiles must have reached the file
            // and not only memory.
            ProfileCollection profiles = XMLProfileListHelper.fromBase64(reread.getItem(SettingIDs.Rules_AuthorProfiles).Value);

            Assert.Equal(2, profiles.Count);
            var smith = (AuthorProfile)profiles["DR. SMITH"];
            Assert.Equal("new", smith.Password);
            Assert.Equal(4, smith.FileCounterWidth);
            Assert.True(profiles.Exists("Dr. Jones"));
            Assert.Equal("dr. smith", reread.getItem(SettingIDs.Rules_ActiveAuthorProfileName).Value);
            // Profiles were added for the Author role only, so the Transcriptioninst role's list
            // reads back as an empty string.
            Assert.Equal("", reread.getItem(SettingIDs.Rules_AuthorProfiles, (int)enWorklistUserRoleEnum.Transcriptioninst).Value);
        }
    }
}
