/*
 * Tests for an administrator editing the system default settings and for the settings file check.
 * Each test runs against a fresh temporary defaults file that the constructor writes and registers
 * with the shared SpeechExecEnvironment, and that Dispose unregisters and deletes. The edit test
 * locks one role's value in SysSettings, saves it, and then reads the result through UserSettings
 * and through a second SysSettings. The collection attribute keeps these tests from running in
 * parallel with other classes that change the same static environment.
 */
using System;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The administrator's edit of the system default settings, as the admin wizard saves it, and the settings file check.</summary>
    [Collection("Lib user folders")]
    public class AdminSettingsTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder is made for each test instance, because xUnit builds one
        /// instance per test, so runs never see each other's files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-admin-" + Guid.NewGuid().ToString("N"));
        private readonly string m_defaultsFile;

        public AdminSettingsTests()
        {
            Directory.CreateDirectory(m_dir);
            m_defaultsFile = Path.Combine(m_dir, "defaults.xml");
            // The file has a role 0 auto-send value of 10 and a single TRAN_PENDING folder entry.
            // The last assertion expects that folder to be listed for the Transcriptioninst role.
            File.WriteAllText(m_defaultsFile,
                "<DSSYSSETT>" +
                "<SETTING ID='WL_AUTO_SEND_MINUTES' ROLE='0' VALUE='10' />" +
                "<FOLDER ID='t1' ROLE='2' TYPE='TRAN_PENDING' PATH='%SE_LOCAL_TEMP%p' NAME='Pending' />" +
                "</DSSYSSETT>");
            // This must run before any settings object is built, and the environment stays set
            // until Dispose calls deinitialize.
            SpeechExecEnvironment.initialize(m_defaultsFile, "", "", "", "tester", "tester");
        }

        public void Dispose()
        {
            SpeechExecEnvironment.deinitialize();
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void LockedDefaultForOneRole_IsSaved_AndBindsThatRoleOnly()
        {
            // The role enum is passed as an int to the item accessors.
            int author = (int)enWorklistUserRoleEnum.Author;
            // The object is held as SettingsBase, so the item calls go through the base type. The
            // cast gives access to the initFromFile overload that takes a role.
            SettingsBase sys = new SysSettings();
            ((SysSettings)sys).initFromFile(m_defaultsFile, enWorklistUserRoleEnum.Author);
            Assert.Contains(sys.getItemArray(author), i => i.ID.ID == "WL_AUTO_SEND_MINUTES" && i.Value == "10");

            // The item is changed, locked and written back with setItem. saveToFile takes no path,
            // and the later checks rely on it writing to the file the settings were read from.
            var item = sys.getItem(SettingIDs.WL_AutoSendMinutes, author);
            item.Value = "20";
            item.Locked = true;
            sys.setItem(item, author);
            sys.saveToFile();

            Assert.True(SettingsValidator.validateFile(m_defaultsFile));
            // user.sef does not exist yet, so this user starts from the system defaults.
            var user = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            user.initFromFile(Path.Combine(m_dir, "user.sef"));
            // The user writes 5, but reading back gives the locked 20, so a lock overrides the
            // user's own value.
            user.setItem(SettingIDs.WL_AutoSendMinutes, "5");
            Assert.Equal("20", user.getItem(SettingIDs.WL_AutoSendMinutes).Value);
            // The same user asked for the Transcriptioninst role still gets the unlocked 10, so
            // the lock binds only the Author entry.
            Assert.Equal("10", user.getItem(SettingIDs.WL_AutoSendMinutes, (int)enWorklistUserRoleEnum.Transcriptioninst).Value);
            // Reading the saved file again shows that saving kept the single folder entry.
            var reread = new SysSettings();
            reread.initFromFile(m_defaultsFile, enWorklistUserRoleEnum.Transcriptioninst);
            Assert.Single(reread.getFolderItems((int)enWorklistUserRoleEnum.Transcriptioninst));
        }

        /// <summary>
        /// The three cases are a setting with no ROLE attribute, a wrong root element, and an
        /// unclosed root element.
        /// </summary>
        [Theory]
        [InlineData("<DSSYSSETT><SETTING ID='WL_AUTO_SEND_MINUTES' VALUE='1' /></DSSYSSETT>")]
        [InlineData("<OTHER />")]
        [InlineData("<DSSYSSETT>")]
        public void SettingsFileCheck_RefusesFilesTheSettingsCannotRead(string content)
        {
            string file = Path.Combine(m_dir, "bad.xml");
            File.WriteAllText(file, content);
            Assert.False(SettingsValidator.validateFile(file));
            // A missing file also gives false, not an exception.
            Assert.False(SettingsValidator.validateFile(Path.Combine(m_dir, "missing.xml")));
        }
    }
}
