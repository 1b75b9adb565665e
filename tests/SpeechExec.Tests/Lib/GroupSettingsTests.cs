/*
 * Tests how GroupSettingsManager finds its group definition and group settings files under the
 * root folder named by the SEERoot value in the current user's registry. Each test writes that
 * value, and Dispose deletes it, deinitializes the static manager and removes the folder, so no
 * state carries over to the next test. The first test follows a user from the group definition to
 * the group's settings file and into SysSettingsController. The second shows that a missing root
 * folder stops Initialize with a localized message.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace SpeechExec.Tests.Lib
{
    /// <summary>Group settings: the configuration files found from the SpeechExec root folder the registry names.</summary>
    [Collection("Lib user folders")]
    public class GroupSettingsTests : IDisposable
    {
        private const string KEY = @"SOFTWARE\Zentevik Speech\SpeechExec";
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "se-root-" + Guid.NewGuid().ToString("N"));

        public GroupSettingsTests()
        {
            Directory.CreateDirectory(m_root);
        }

        public void Dispose()
        {
            // OpenSubKey returns null when the key is absent, hence the ?. call. Passing false
            // lets DeleteValue ignore a value that is already gone.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY, true))
                key?.DeleteValue("SEERoot", false);
            GroupSettingsManager.Deinitialize();
            Directory.Delete(m_root, true);
        }

        private static void SetSEERoot(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                key.SetValue("SEERoot", path);
        }

        [Fact]
        public void GroupMember_GetsTheGroupsDefaultSettings_FromTheRootFolder()
        {
            // The definition sets the login type and one group, which has a settings file and one
            // member.
            File.WriteAllText(Path.Combine(m_root, GroupSettingsManager.GROUP_DEFINITION_FILE_NAME),
                "<GROUPDEFINITION LOGINTYPE='SpeexecUsers'><GROUP NAME='Doctors' SETTINGSFILE='doctors.xml'><USER NAME='Anna' /></GROUP></GROUPDEFINITION>");
            File.WriteAllText(Path.Combine(m_root, "doctors.xml"),
                "<DSSYSSETT><SETTING ID='WL_AUTO_SEND_MINUTES' ROLE='0' VALUE='15' /><SETTING ID='WL_PROXY_PORT' ROLE='2' VALUE='81' /></DSSYSSETT>");
            SetSEERoot(m_root);

            GroupSettingsManager.Initialize();
            Assert.True(GroupSettingsManager.UseSEERootDirectory);
            // Right after Initialize, no default settings file has been looked up for a user yet.
            Assert.False(GroupSettingsManager.I.SystemDefaultSettingsFileAcquired);
            Assert.Equal(LoginTypeEnum.SpeexecUsers, GroupSettingsManager.I.LoginSettings.LoginType);
            Assert.StartsWith(m_root, GroupSettingsManager.I.CentralUserConfigDirectoryPath);

            // "anna" matches the member "Anna", so user names are compared without regard to case.
            GroupSettingsManager.I.GetSystemDefaultSettingsFile("anna");
            Assert.True(GroupSettingsManager.I.UserIsInGroup);
            Assert.Equal(Path.Combine(m_root, "doctors.xml"), GroupSettingsManager.I.SystemDefaultSettingsFile);

            SysSettingsController.Reinitialize(GroupSettingsManager.I.SystemDefaultSettingsFile, false);
            // The setting stored with ROLE 0 gives 15 when asked for role 1, but the one stored
            // with ROLE 2 is not applied, so role 1 reads the proxy port as 0.
            Assert.Equal(15, ((IntSettingItem)SysSettingsController.SystemSettings.getItem(SettingIDs.WL_AutoSendMinutes, 1)).IntValue);
            Assert.Equal(0, ((IntSettingItem)SysSettingsController.SystemSettings.getItem(SettingIDs.WL_Proxy_Port, 1)).IntValue);
        }

        [Fact]
        public void UnreachableRootFolder_StopsTheStart_WithAMessageForTheUser()
        {
            SetSEERoot(Path.Combine(m_root, "missing"));
            var ex = Assert.ThrowsAny<SpeechExecLocalizedException>(() => GroupSettingsManager.Initialize());
            Assert.Contains("missing", ex.LocalizedMessage);
            // A failed Initialize leaves no manager instance behind.
            Assert.Null(GroupSettingsManager.I);
        }
    }
}
