using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;

namespace SpeechExec.Tests.P013
{
    /// <summary>The settings panel as the admin wizard drives it: lock all, then write the working copies back to the settings file.</summary>
    public class AdminSettingsPanelTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-adminpanel-" + Guid.NewGuid().ToString("N"));

        public AdminSettingsPanelTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void LockAll_ThenFinish_LocksTheRolesSettingsOnly_AndReportsFoldersWithoutPath()
        {
            string file = Path.Combine(m_dir, "defaults.xml");
            File.WriteAllText(file,
                "<DSSYSSETT>" +
                "<SETTING ID='WL_AUTO_SEND_MINUTES' ROLE='0' VALUE='10' />" +
                "<SETTING ID='WL_PROXY_PORT' ROLE='1' VALUE='8080' />" +
                "<FOLDER ID='f1' ROLE='1' TYPE='DICT_FINISHED' PATH='' NAME='Finished' />" +
                "</DSSYSSETT>");
            var sys = new SysSettings();
            sys.initFromFile(file, enWorklistUserRoleEnum.Author);
            using (var form = new Form())
            {
                var panel = new SettingsPanel();
                form.Controls.Add(panel);
                panel.UserRole = enWorklistUserRoleEnum.Author;
                panel.SettingsObject = sys;
                panel.transferSettingsToControls();
                panel.selectFirstTreeNode();
                panel.LockAllLockableControls();
                panel.transferSettingsFromControls();
                Assert.Equal(new[] { "Finished" }, Array.ConvertAll(panel.ValidateNotTransferredFolderSettings(), e => e.Key));
            }
            sys.saveToFile();

            var reread = new SysSettings();
            reread.initFromFile(file, enWorklistUserRoleEnum.Author);
            Assert.True(reread.getItem(SettingIDs.WL_AutoSendMinutes, 1).Locked);
            Assert.True(reread.getItem(SettingIDs.WL_Proxy_Port, 1).Locked);
            Assert.False(reread.getItem(SettingIDs.WL_AutoSendMinutes, 2).Locked);
        }
    }
}
