/*
 * Tests the user settings of a new user: defaults taken from the system defaults file, the folder
 * list, and a saved value surviving a reread. The constructor points the static user root and
 * SpeechExecEnvironment at a fresh temporary folder and defaults file, and Dispose undoes both
 * before deleting the folder.
 */
using System;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.Lib
{
    /// <summary>User settings: a new user's defaults and folders, and the values the user saves.</summary>
    [Collection("Lib user folders")]
    public class CommonSettingsTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID-named folder, since xUnit creates one instance per
        /// test.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-lib-" + Guid.NewGuid().ToString("N"));
        private readonly string m_defaultsFile;

        public CommonSettingsTests()
        {
            Directory.CreateDirectory(m_dir);
            // The shared user root is moved into the temporary folder for the test's lifetime.
            // Dispose sets it back to null.
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
            m_defaultsFile = Path.Combine(m_dir, "defaults.xml");
            // This is the same defaults content the admin tests use: an auto-send value of 10 and
            // one TRAN_PENDING folder.
            File.WriteAllText(m_defaultsFile,
                "<DSSYSSETT>" +
                "<SETTING ID='WL_AUTO_SEND_MINUTES' ROLE='0' VALUE='10' />" +
                "<FOLDER ID='t1' ROLE='2' TYPE='TRAN_PENDING' PATH='%SE_LOCAL_TEMP%p' NAME='Pending' />" +
                "</DSSYSSETT>");
            SpeechExecEnvironment.initialize(m_defaultsFile, "", "", "", "tester", "tester");
        }

        public void Dispose()
        {
            SpeechExecEnvironment.deinitialize();
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void NewUser_GetsDefaultsAndFolders_AndKeepsTheValuesItSaves()
        {
            // new.sef does not exist, so initFromFile starts a new user from the defaults.
            string file = Path.Combine(m_dir, "new.sef");
            var sett = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(file);

            // The text value 10 from the defaults file is read back as an integer item.
            Assert.Equal(10, ((IntSettingItem)sett.getItem(SettingIDs.WL_AutoSendMinutes)).IntValue);
            // The defaults file does not set the startup wizard item, and the test expects it to
            // be false for this user.
            Assert.False(((BoolSettingItem)sett.getItem(SettingIDs.WL_StartupNewUserWizard)).BoolValue);
            // An Author settings object still lists the single folder that the defaults give the
            // Transcriptioninst role.
            Assert.Single(sett.getFolderItems((int)enWorklistUserRoleEnum.Transcriptioninst));

            // The value is set as text and saved to the same file that was read.
            sett.setItem(SettingIDs.WL_AutoSendMinutes, "5");
            sett.saveToFile(file);

            // A new object reading the saved file gets "5", so the saved value replaces the
            // default of 10.
            var reread = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            reread.initFromFile(file);
            Assert.Equal("5", reread.getItem(SettingIDs.WL_AutoSendMinutes).Value);
        }
    }
}
