using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The admin wizard's new user menu, on the wizard the admin mode makes its main window: a new user by name and
    /// role, or users from a directory group.
    /// </summary>
    [Collection("Lib user folders")]
    public class AdminNewUserTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-adminuser-" + Guid.NewGuid().ToString("N"));
        private readonly FrmAdminWizard m_wizard;

        public AdminNewUserTests()
        {
            Directory.CreateDirectory(m_dir);
            // Behind the start: the admin wizard is made the main window.
            SetWorklist(new WorklistMainClass());
            WorklistMainClass.I.createAdminMainForm();
            m_wizard = WorklistMainClass.I.AdminMainForm;
            // The folder of the users' settings, as chosen on the user selection page.
            Field<ComboBox>(m_wizard, "cmbUserConfigFilesPath").Text = m_dir;
        }

        public void Dispose()
        {
            m_wizard.Dispose();
            SetWorklist(null);
            Directory.Delete(m_dir, true);
        }

        /// <summary>The running Worklist, as its start sets it (the command line read first).</summary>
        internal static void SetWorklist(WorklistMainClass worklist)
        {
            if (WorklistMainClass.CommandLineInfo == null)
                WorklistMainClass.CommandLineInfo = new CommandLineParameters();
            typeof(WorklistMainClass).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, worklist);
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void CreateNewUser_AsksNameAndRole_AndWritesTheUsersFileForThatRole()
        {
            using (new ModalAnswers(
                name => { ((FrmTextInput)name).TextInput = "jdoe"; name.DialogResult = DialogResult.OK; },
                role => { Field<RadioButton>(role, "radAuthor").Checked = true; Field<Button>(role, "btnOK").PerformClick(); }))
            {
                Field<ToolStripMenuItem>(m_wizard, "miCreateNewUser").PerformClick();
            }

            string userFile = Path.Combine(m_dir, "jdoe.xml");
            Assert.Equal(userFile, Field<TextBox>(m_wizard, "txtSelectedUserSettingsFile").Text);
            var user = new UserSettings(false, enWorklistUserRoleEnum.Author, false, false);
            user.initFromFile(userFile);
            Assert.Equal("jdoe", user.getItem(SettingIDs.User_DisplayedName, (int)enWorklistUserRoleEnum.Author).Value);
            Assert.Equal("jdoe", user.getItem(SettingIDs.Rules_ActiveAuthorProfileName, (int)enWorklistUserRoleEnum.Author).Value);
            Assert.NotEmpty(user.getFolderItems((int)enWorklistUserRoleEnum.Author));
            Assert.Empty(user.getFolderItems((int)enWorklistUserRoleEnum.Transcriptioninst));
        }

        [Fact]
        public void UseExistingADUsers_WithoutADirectory_ShowsTheErrorAndCreatesNoUser()
        {
            using (var answers = new ModalAnswers())
            {
                Field<ToolStripMenuItem>(m_wizard, "miUseExistingADUser").PerformClick();

                // Not the selector: the error, under the program's title.
                Assert.Single(answers.Seen);
                Assert.DoesNotContain(nameof(FrmADUserSelector), answers.Seen[0]);
                Assert.EndsWith(": " + WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, answers.Seen[0]);
            }
            Assert.Empty(Directory.GetFiles(m_dir));
        }
    }
}
