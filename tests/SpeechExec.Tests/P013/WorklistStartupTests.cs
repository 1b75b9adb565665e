/*
 * Tests the Worklist start against a temporary user folder. Each test instance points the static
 * user root folder at a fresh temporary directory and clears it again on dispose. The xUnit
 * collection keeps tests that share that static from running in parallel. The first test calls the
 * private fast logon-type reader by reflection, once before and once after saving a settings file.
 * The second test checks that licence initialization throws without a licence library, then opens
 * the licence error window modally and has the ModalAnswers callback read its controls and close
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.P013
{
    /// <summary>The Worklist's start reads the stored logon type from the user settings file before anything else.</summary>
    [Collection("Lib user folders")]
    public class WorklistStartupTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-wl-" + Guid.NewGuid().ToString("N"));

        public WorklistStartupTests()
        {
            Directory.CreateDirectory(m_dir);
            // USER_ROOT_FOLDER is static and global, which is why it is set per instance and reset
            // in Dispose.
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
        }

        public void Dispose()
        {
            DirectoryHelper.USER_ROOT_FOLDER = null;
            // The recursive delete also removes any settings file a test saved there.
            Directory.Delete(m_dir, true);
        }

        private static SpeechExecLicenseType ReadLogonTypeFast()
        {
            // The reader is non-public and static, so it is reached by reflection; if it were
            // renamed, GetMethod would return null and Invoke would throw NullReferenceException.
            MethodInfo read = typeof(WorklistMainClass).GetMethod("GetLogonTypeFromUserSettingsFast", BindingFlags.NonPublic | BindingFlags.Static);
            return (SpeechExecLicenseType)read.Invoke(null, null);
        }

        [Fact]
        public void TheLogonTypeSavedByTheSettingsIsReadBackAtStart()
        {
            // The folder is still empty and has no settings file, so the reader falls back to
            // None.
            Assert.Equal(SpeechExecLicenseType.None, ReadLogonTypeFast());

            // The reader looks in the root folder for the current user name plus the settings
            // extension, as the later assertion shows.
            string file = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION);
            var settings = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            // The logon type is stored as the enum's name string, under the Author role's id.
            settings.setItem(SettingIDs.WL_Standard_LogonType, SpeechExecLicenseType.SpeechLive.ToString(), (int)enWorklistUserRoleEnum.Author);
            settings.saveToFile(file);

            Assert.Equal(SpeechExecLicenseType.SpeechLive, ReadLogonTypeFast());
        }

        [Fact]
        public void TheLicenceCheckRefuses_AndTheWindowTheStartShowsForItOpensWithTheMessage_AndItsDetailsOnDemand()
        {
            // the start's licence check: no licence library here, so it refuses, and the start shows its error window
            Assert.ThrowsAny<SpeechExecBaseException>(() => NewLicController.I.Initialize());
            string message = string.Format(Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources.Strings.ErrorSpeechExecCannotBeStartedNoBaseLic,
                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
            string shown = null;
            // The starting values are the opposite of the expected ones, so the assertions fail if
            // the callback never runs.
            bool detailsAtFirst = true, detailsOnClick = false;
            using (var window = new FrmNewLicError(message, "no licence library"))
            using (new ModalAnswers(form =>
            {
                shown = form.Controls.Find("lblMessage", true).Single().Text;
                var details = form.Controls.Find("txtDetails", true).Single();
                detailsAtFirst = details.Visible;
                var link = (LinkLabel)form.Controls.Find("lnkShowDetails", true).Single();
                // OnLinkClicked is protected, so the click on the first link is raised by
                // reflection instead of by mouse input.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                detailsOnClick = details.Visible;
                // Setting DialogResult on a modal form closes it, and ShowDialog then returns OK.
                form.DialogResult = DialogResult.OK;
            }))
            {
                window.ShowResetButton = true;
                Assert.Equal(DialogResult.OK, window.ShowDialog());
            }
            Assert.Equal(message, shown);
            Assert.False(detailsAtFirst);
            Assert.True(detailsOnClick);
        }
    }
}
