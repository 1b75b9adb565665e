using System;
using System.IO;
using System.Reflection;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.P013
{
    /// <summary>The Worklist's start reads the stored logon type from the user settings file before anything else.</summary>
    [Collection("Lib user folders")]
    public class WorklistStartupTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-wl-" + Guid.NewGuid().ToString("N"));

        public WorklistStartupTests()
        {
            Directory.CreateDirectory(m_dir);
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
        }

        public void Dispose()
        {
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_dir, true);
        }

        private static SpeechExecLicenseType ReadLogonTypeFast()
        {
            MethodInfo read = typeof(WorklistMainClass).GetMethod("GetLogonTypeFromUserSettingsFast", BindingFlags.NonPublic | BindingFlags.Static);
            return (SpeechExecLicenseType)read.Invoke(null, null);
        }

        [Fact]
        public void TheLogonTypeSavedByTheSettingsIsReadBackAtStart()
        {
            Assert.Equal(SpeechExecLicenseType.None, ReadLogonTypeFast());

            string file = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION);
            var settings = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            settings.setItem(SettingIDs.WL_Standard_LogonType, SpeechExecLicenseType.SpeechLive.ToString(), (int)enWorklistUserRoleEnum.Author);
            settings.saveToFile(file);

            Assert.Equal(SpeechExecLicenseType.SpeechLive, ReadLogonTypeFast());
        }
    }
}
