using System;
using System.IO;
using System.Xml.XPath;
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
    /// <summary>User settings: the file the settings write, the Worklist's fast logon-type read of it, defaults and locks.</summary>
    [Collection("Lib user folders")]
    public class CommonSettingsTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-lib-" + Guid.NewGuid().ToString("N"));
        private readonly string m_defaultsFile;

        public CommonSettingsTests()
        {
            Directory.CreateDirectory(m_dir);
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
            m_defaultsFile = Path.Combine(m_dir, "defaults.xml");
            File.WriteAllText(m_defaultsFile,
                "<DSSYSSETT>" +
                "<SETTING ID='WL_AUTO_SEND_MINUTES' ROLE='0' VALUE='10' />" +
                "<SETTING ID='WL_PROXY_PORT' ROLE='1' VALUE='8080' LOCKED='true' />" +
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
        public void SavedLogonType_IsReadBackByTheFastXPathReadAndByTheSettings()
        {
            string file = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "tester" + StringConstants.SETTINGS_FILE_EXTENSION);
            var sett = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(file);
            sett.setItem(SettingIDs.WL_Standard_LogonType, SpeechExecLicenseType.Trial.ToString());
            sett.setItem(SettingIDs.WL_Standard_LogonType, SpeechExecLicenseType.SpeechLive.ToString(), (int)enWorklistUserRoleEnum.Transcriptioninst);
            sett.saveToFile(file);

            // as WorklistMainClass.GetLogonTypeFromUserSettingsFast reads it
            var nav = new XPathDocument(file).CreateNavigator();
            var it = nav.Select($"DSSYSSETT/SETTING[@ID='WL_STANDARD_LOGON_TYPE' and @ROLE='{(int)enWorklistUserRoleEnum.Author}']");
            Assert.True(it.MoveNext());
            Assert.Equal(SpeechExecLicenseType.Trial, (SpeechExecLicenseType)Enum.Parse(typeof(SpeechExecLicenseType), it.Current.GetAttribute("VALUE", "")));

            var reread = new UserSettingsClass(true, enWorklistUserRoleEnum.Transcriptioninst, false, false);
            reread.initFromFile(file);
            Assert.Equal("SpeechLive", reread.getItem(SettingIDs.WL_Standard_LogonType).Value);
            Assert.Equal("Trial", reread.getItem(SettingIDs.WL_Standard_LogonType, (int)enWorklistUserRoleEnum.Author).Value);
        }

        [Fact]
        public void NewUser_GetsDefaultsAndFolders_AndALockedDefaultCannotBeChanged()
        {
            string file = Path.Combine(m_dir, "new.sef");
            var sett = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(file);

            Assert.Equal(10, ((IntSettingItem)sett.getItem(SettingIDs.WL_AutoSendMinutes)).IntValue);
            Assert.False(((BoolSettingItem)sett.getItem(SettingIDs.WL_StartupNewUserWizard)).BoolValue);
            Assert.Single(sett.getFolderItems((int)enWorklistUserRoleEnum.Transcriptioninst));

            sett.setItem(SettingIDs.WL_Proxy_Port, "3128");
            sett.setItem(SettingIDs.WL_AutoSendMinutes, "5");
            sett.saveToFile(file);
            File.WriteAllText(file, File.ReadAllText(file).Replace("</DSSYSSETT>", "<SETTING ID=\"WL_PROXY_PORT\" ROLE=\"1\" VALUE=\"3128\" /></DSSYSSETT>"));

            var reread = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            reread.initFromFile(file);
            Assert.Equal("8080", reread.getItem(SettingIDs.WL_Proxy_Port).Value);
            Assert.True(reread.getItem(SettingIDs.WL_Proxy_Port).Locked);
            Assert.Equal("5", reread.getItem(SettingIDs.WL_AutoSendMinutes).Value);

            var admin = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, true, false);
            admin.initFromFile(file);
            Assert.Equal("3128", admin.getItem(SettingIDs.WL_Proxy_Port).Value);
        }
    }
}
