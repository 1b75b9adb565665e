/*
 * Runs the new user wizard as a new user's first start would, against a fresh temporary user
 * folder, and answers it through ModalAnswers. The answer sets a custom display name and turns off
 * the wizard's next start. It then presses Next until the wizard closes with OK. The test then
 * reads the settings file back from disk to check that the name and the start flag were written.
 * The constructor sets up the static registry, group and user settings in order, and Dispose tears
 * them down in reverse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Resources;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard;

namespace SpeechExec.Tests.P013
{
    /// <summary>The new user wizard as the Worklist's start opens it for a new user (its setting is on by default).</summary>
    [Collection("Lib user folders")]
    public class NewUserWizardTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per test instance keeps runs from sharing the settings file.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-newuserwiz-" + Guid.NewGuid().ToString("N"));

        public NewUserWizardTests()
        {
            Directory.CreateDirectory(m_dir);
            // USER_ROOT_FOLDER is static, so Dispose sets it back to null.
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
            // Behind the start: the Worklist runs with its registry settings, group settings and the user's settings.
            AdminNewUserTests.SetWorklist(new WorklistMainClass());
            CommonRegistrySettings.initialize(false, WorklistMainClass.AppType, enWorklistUserRoleEnum.Author, false, ManagerAppType.None);
            GroupSettingsManager.Initialize();
            // The user's settings live in user.xml in the temporary folder; the test reads that
            // same file back at the end.
            UserSettController.initialize(m_dir, "user.xml", enWorklistUserRoleEnum.Author, false);
        }

        public void Dispose()
        {
            // Teardown runs in the reverse order of the constructor's set-up. The folder is
            // deleted last, after nothing uses it.
            UserSettController.deinitialize(false);
            GroupSettingsManager.Deinitialize();
            AdminNewUserTests.SetWorklist(null);
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void ANewUsersWizardRunsToFinish_AndStoresTheNameAndWhetherItComesAgain()
        {
            // The start flag must be on for a new user, or the test would not be checking a
            // change.
            Assert.True(UserSettController.QuickAccess.WL_StartupNewUserWizard);
            var nextTexts = new List<string>();
            using (var answers = new ModalAnswers(form =>
            {
                var page = AdminNewUserTests.Field<NewUserWizard>(form, "newUserWizard");
                AdminNewUserTests.Field<RadioButton>(page, "radUseCustomUserName").Checked = true;
                AdminNewUserTests.Field<TextBox>(page, "txtUserName").Text = "Dr. Smith";
                AdminNewUserTests.Field<CheckBox>(page, "chkStartNewUserWizard").Checked = false;
                var next = AdminNewUserTests.Field<UltraButton>(form, "btnNext");
                // Next is pressed until the form reports OK. Each caption is recorded before the
                // press, so the last entry is the caption on the button that finished.
                while (form.DialogResult != DialogResult.OK)
                {
                    nextTexts.Add(next.Text);
                    next.PerformClick();
                }
            }))
            {
                // The wizard opens modally on this thread. ModalAnswers' timer ticks inside its
                // message loop and runs the answer.
                FrmNewUserWizard.showWizard(null);
                // Only the wizard itself was shown, with no error or extra window.
                Assert.Single(answers.Seen);
            }
            Assert.Equal(DevConfWizResources.NEXT_BUTTON_TEXT_FINISH, nextTexts.Last());
            Assert.All(nextTexts.Take(nextTexts.Count - 1), text => Assert.Equal(DevConfWizResources.NEXT_BUTTON_TEXT_NEXT, text));

            // A separate UserSettings instance read from the file proves the values were saved,
            // not just held in memory.
            var stored = new UserSettings(false, enWorklistUserRoleEnum.Author, false, false);
            stored.initFromFile(Path.Combine(m_dir, "user.xml"));
            Assert.Equal("Dr. Smith", stored.getItem(SettingIDs.User_DisplayedName, (int)enWorklistUserRoleEnum.Author).Value);
            // Settings are stored as text, so the flag reads "false".
            Assert.Equal("false", stored.getItem(SettingIDs.WL_StartupNewUserWizard, (int)enWorklistUserRoleEnum.Author).Value);
        }
    }
}
