/*
 * Drives SettingsPanel over a SysSettings loaded from a small XML file in a temporary folder. A
 * panel is put on a form, given a role and the settings, and then filled from them. Edits return
 * through transferSettingsFromControls and reach the disk only when the settings object is saved.
 * One test locks all controls for the Author role and rereads the file to see which items got
 * locked; the other empties an adaptation schedule's days and expects validation to fail.
 */
using System;
using System.IO;
using System.Linq;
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
        /// <summary>
        /// A new folder for each test instance, so tests never share a settings file.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-adminpanel-" + Guid.NewGuid().ToString("N"));

        public AdminSettingsPanelTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>The panel on a window, editing the role's settings of the file, as the admin wizard opens it.</summary>
        private static SettingsPanel OpenPanel(Form form, SysSettings sys, enWorklistUserRoleEnum role)
        {
            // Role and settings object are set before transferSettingsToControls, which reads them
            // to fill the controls.
            var panel = new SettingsPanel();
            form.Controls.Add(panel);
            panel.UserRole = role;
            panel.SettingsObject = sys;
            panel.transferSettingsToControls();
            return panel;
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
            // Loaded for Author; the SETTING rows carry ROLE 0 and 1, and the folder carries ROLE
            // 1.
            sys.initFromFile(file, enWorklistUserRoleEnum.Author);
            using (var form = new Form())
            {
                SettingsPanel panel = OpenPanel(form, sys, enWorklistUserRoleEnum.Author);
                // A page is selected before locking, as when the wizard has one open.
                panel.selectFirstTreeNode();
                panel.LockAllLockableControls();
                // The locks set on the controls reach the settings object only through this
                // transfer.
                panel.transferSettingsFromControls();
                // The Finished folder has an empty PATH, so it is the one entry reported as not
                // transferred.
                Assert.Equal(new[] { "Finished" }, Array.ConvertAll(panel.ValidateNotTransferredFolderSettings(), e => e.Key));
            }
            // Saved after the form is gone; the settings object alone carries what the panel
            // transferred.
            sys.saveToFile();

            var reread = new SysSettings();
            reread.initFromFile(file, enWorklistUserRoleEnum.Author);
            // The role 1 reads come back locked, including auto-send, which the file wrote under
            // ROLE 0, while the role 2 read stays unlocked.
            Assert.True(reread.getItem(SettingIDs.WL_AutoSendMinutes, 1).Locked);
            Assert.True(reread.getItem(SettingIDs.WL_Proxy_Port, 1).Locked);
            Assert.False(reread.getItem(SettingIDs.WL_AutoSendMinutes, 2).Locked);
        }

        [Fact]
        public void AnAdaptationScheduleWithoutADay_IsRejected()
        {
            string file = Path.Combine(m_dir, "defaults.xml");
            // The schedule holds two days, so the first validation passes.
            File.WriteAllText(file, "<DSSYSSETT><SETTING ID='SR_ADAPTATION_SCHEDULE_ROAMING' ROLE='2' VALUE='Monday, Friday' /></DSSYSSETT>");
            var sys = new SysSettings();
            sys.initFromFile(file, enWorklistUserRoleEnum.Transcriptioninst);
            using (var form = new Form())
            {
                SettingsPanel panel = OpenPanel(form, sys, enWorklistUserRoleEnum.Transcriptioninst);
                // The form is shown before the SR page is selected, and the day list on that page
                // is what the test edits.
                form.Show();
                panel.SelectedTreeNodeKey = "SR";
                Assert.True(panel.ValidateAdaptationSchedules());

                // the administrator clears the days in the page's list
                DataGridView list = panel.Controls.OfType<Panel>().Single().Controls.OfType<DataGridView>().Single();
                // Cell 1 of the first row holds the days; emptying it leaves a schedule with no
                // day.
                list.Rows[0].Cells[1].Value = "";
                Assert.False(panel.ValidateAdaptationSchedules());
            }
        }
    }
}
