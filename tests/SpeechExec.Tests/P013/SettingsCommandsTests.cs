/*
 * Runs the Worklist's settings commands from its menu bar against one started Worklist that all
 * tests share, then checks what the commands stored in memory, in files or on a device. Click runs
 * a popup menu tool on the window's thread, and its callbacks answer the modal windows the click
 * opens in turn; PressButton does the same for a button inside a window that is already open.
 * ShowPage, Row, Value and Edit work on the preferences window's only ListBox and DataGridView, so
 * a page is selected before any of its rows is read or written. Tests that change environment
 * variables, connected devices or files undo this in finally blocks, because the fixture's
 * Worklist outlives each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using SpExec.Functionality.Main;
using SpeechMikeDevices;
using SpeechExec.Core.UI.WinForms.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;
using Page = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The settings commands of the started Worklist, run from its menu bar: the preferences and what their pages start.
    /// </summary>
    [Collection("Lib user folders")]
    public class SettingsCommandsTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// Shared by every test of the class through the class fixture, so settings saved with OK
        /// in one test are still in place for the tests after it.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public SettingsCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>Clicks the tool of the menu bar's popup menu on the window's thread; the answers answer the windows it opens.</summary>
        internal static string[] Click(StartedWorklist worklist, string menu, FunctionalityID tool, params Action<Form>[] answers)
        {
            // Everything, including reading Seen, happens inside one Run on the window's thread,
            // so the list is complete before ModalAnswers is disposed.
            return worklist.Run(() =>
            {
                // ModalAnswers is created before the click so its answers are ready when the first
                // modal window opens. The tool is found by its key among the popup menu's tools,
                // and Single fails the test when the key is missing or appears twice.
                using (var modals = new ModalAnswers(answers))
                {
                    ((PopupMenuTool)worklist.Form.ToolbarMan.Tools[menu]).Tools.Cast<ToolBase>().Single(t => t.Key == tool.ID).PerformClick();
                    // Each entry is the type name of a window that was seen, then ': ' and more
                    // text, as the tests' Split(':')[0] and their comparisons with
                    // "MessageBoxForm: " + title expect.
                    return modals.Seen.ToArray();
                }
            });
        }

        private static void ShowPage(Form preferences, Page page)
        {
            // Setting the page key as the ListBox selection switches the grid to that page's
            // settings, and Row searches only those settings.
            PreferencesTests.Descendants(preferences).OfType<ListBox>().Single().SelectedItem = page;
        }

        private static DataGridViewRow Row(Form preferences, string settingID)
        {
            // Column 0 holds the setting ID and column 1 holds its value; Single fails the test
            // unless the page shown lists the ID exactly once.
            return PreferencesTests.Descendants(preferences).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == settingID);
        }

        /// <summary>
        /// Presses the button of the open window; the answers answer the windows it opens in turn, but for the progress
        /// windows, which close on their own (and may be gone before they are seen). Returns the other windows seen.
        /// </summary>
        private static string[] PressButton(Form form, string text, params Action<Form>[] answers)
        {
            // The given answers are used in the order the windows open, not matched to windows by
            // their type.
            var queue = new Queue<Action<Form>>(answers);
            // After the queue is empty, any further window other than a progress window gets
            // Cancel. So PressButton(form, "OK") with no answers cancels every question that OK
            // raises.
            Action<Form> answer = window =>
            {
                // Progress windows neither use up an answer nor get one, so they can close on
                // their own.
                if (!(window is FrmProgressWindow))
                    (queue.Count > 0 ? queue.Dequeue() : unanswered => unanswered.DialogResult = DialogResult.Cancel)(window);
            };
            // The same delegate is passed answers.Length + 9 times, which gives room for progress
            // windows and unanswered windows beyond the given answers. The delegate itself takes
            // answers from the queue.
            using (var modals = new ModalAnswers(Enumerable.Repeat(answer, answers.Length + 9).ToArray()))
            {
                // The button is found by its exact visible text; Single fails the test if the
                // window has no such button or has it twice.
                PreferencesTests.Descendants(form).OfType<Button>().Single(b => b.Text == text).PerformClick();
                // Progress windows are removed from the result because they may close before they
                // are seen, and keeping them would make the list change from run to run.
                return modals.Seen.Where(window => !window.StartsWith(nameof(FrmProgressWindow))).ToArray();
            }
        }

        private static string Value(Form preferences, Page page, string settingID)
        {
            // The page is selected first because the grid shows only the settings of the current
            // page.
            ShowPage(preferences, page);
            return (string)Row(preferences, settingID).Cells[1].Value;
        }

        private static void Edit(Form preferences, Page page, string settingID, string value)
        {
            // The new value stays in the open window until OK saves it or Cancel drops it.
            ShowPage(preferences, page);
            Row(preferences, settingID).Cells[1].Value = value;
        }

        [Fact]
        public void Preferences_KeepTheChangesOfTwoPages_AfterOkAndReopening_AndDropThoseCancelled()
        {
            // In the first opening, one setting is changed on each of two pages and the window is
            // closed with OK.
            Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
            {
                Edit(preferences, Page.General, "LIST_POLLING_INTERVAL", "30");
                Edit(preferences, Page.SoundsAndAudioDevices, "AUDIO_WINDING_SPEED", "3");
                PressButton(preferences, "OK");
            });

            string[] shown = null;
            // In the second opening, both values are read, one of them is changed to 45, and the
            // window is closed with Cancel.
            Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
            {
                // The values are read before the edit below, so they show what the first OK saved.
                shown = new[] { Value(preferences, Page.General, "LIST_POLLING_INTERVAL"), Value(preferences, Page.SoundsAndAudioDevices, "AUDIO_WINDING_SPEED") };
                Edit(preferences, Page.General, "LIST_POLLING_INTERVAL", "45");
                PressButton(preferences, "Cancel");
            });
            Assert.Equal(new[] { "30", "3" }, shown);
            // The setting in memory is still 30 and not 45, which shows that Cancel dropped the
            // later change.
            Assert.Equal(30, m_worklist.Run(() => UserSettController.I.getIntItem(SettingIDs.List_PollingInterval).IntValue));
            // A fresh settings object is loaded from the user's settings file (the user root
            // folder, the user name and the settings extension), which shows that OK also wrote
            // both values to disk.
            var stored = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            stored.initFromFile(Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION), false, true);
            Assert.Equal("30", stored.getItem(SettingIDs.List_PollingInterval).Value);
            Assert.Equal("3", stored.getItem(SettingIDs.Audio_WindingSpeed).Value);
        }

        [Fact]
        public void AudioProperties_OpenThePreferencesAtTheSoundsAndAudioDevicesPage()
        {
            // The selected page is recorded while the window is still open, because the window is
            // gone once Click returns.
            object page = null;
            string[] seen = Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_OS_AUDIO_PROPERTIES, preferences =>
            {
                page = PreferencesTests.Descendants(preferences).OfType<ListBox>().Single().SelectedItem;
                PressButton(preferences, "Cancel");
            });
            // Single shows that the command opened only the preferences window, and Split(':')[0]
            // keeps just the window's type name.
            Assert.Equal(nameof(FrmPreferences), seen.Single().Split(':')[0]);
            Assert.Equal(Page.SoundsAndAudioDevices, page);
        }

        [Fact]
        public void PurgeNow_DeletesWhatThePurgeSettingsName()
        {
            string archive = m_worklist.Run(() => UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_ARCHIVE_FOLDER));
            // The ages 11 and 9 lie on either side of the 10 entered for WL_PURGE_ARCHIVE_DAYS
            // below, so the test expects the first file to be purged and the second to stay.
            string old = PreferencesTests.ArchivedDictation(archive, 11), recent = PreferencesTests.ArchivedDictation(archive, 9);
            try
            {
                Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    // These edits exist only in the window when Purge now is pressed, because OK
                    // comes after the purge.
                    Edit(preferences, Page.General, "WL_PURGE_BY_COMMON_SETTS", "false");
                    Edit(preferences, Page.General, "WL_PURGE_ARCHIVE_FOLDER", "true");
                    Edit(preferences, Page.General, "WL_PURGE_ARCHIVE_DAYS", "10");
                    // PressButton searches the window's controls for the button's text, so the
                    // page that holds Purge now is shown first.
                    ShowPage(preferences, Page.Folders);
                    PressButton(preferences, "Purge now");
                    PressButton(preferences, "OK");
                });
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(recent));
            }
            finally
            {
                // The folder that holds the kept dictation is deleted with its contents whether or
                // not the assertions passed.
                Directory.Delete(Path.GetDirectoryName(recent), true);
            }
        }

        [Fact]
        public void CheckForUpdatesNow_DownloadsTheNewerVersionOffered_AndSaysSoWhenThereIsNone()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets a fresh folder
            // under the temp path.
            string offered = Path.Combine(Path.GetTempPath(), "se-updates-" + Guid.NewGuid().ToString("N"));
            // the offer for the program's own name (with the dots of its name)
            string name = "Zentevik.GALNENIA.SpeechExec.Worklist_99.1.exe";
            // The test expects the download in the temp path under the same file name it was
            // offered with.
            string downloaded = Path.Combine(Path.GetTempPath(), name);
            Directory.CreateDirectory(offered);
            File.WriteAllText(Path.Combine(offered, name), "the newer version");
            // The variable is set before the click, so the update check started by the button
            // finds the offered folder; the finally block clears it.
            Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", offered);
            try
            {
                string[] seen = null;
                Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    // The question whether to download gets Yes, and the message that follows gets
                    // OK.
                    seen = PressButton(preferences, "Check for updates now",
                        question => question.DialogResult = DialogResult.Yes, downloadedMessage => downloadedMessage.DialogResult = DialogResult.OK);
                    PressButton(preferences, "Cancel");
                });
                // Exactly these two message windows appear, in this order, apart from progress
                // windows.
                Assert.Equal(new[] { "MessageBoxForm: " + WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES, "MessageBoxForm: " + WLStrings.FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED }, seen);
                Assert.Equal("the newer version", File.ReadAllText(downloaded));
                // The download is removed so the second half of the test can check that nothing
                // new arrives.
                File.Delete(downloaded);

                // only an older version is offered
                File.Delete(Path.Combine(offered, name));
                // Version 0.9, against 99.1 before, is the older-version case.
                File.WriteAllText(Path.Combine(offered, "Zentevik.GALNENIA.SpeechExec.Worklist_0.9.exe"), "an older version");
                string[] buttons = null;
                Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    seen = PressButton(preferences, "Check for updates now", noUpdate =>
                    {
                        // The button captions are recorded before OK closes the message.
                        buttons = PreferencesTests.Descendants(noUpdate).OfType<Button>().Select(b => b.Text).ToArray();
                        noUpdate.DialogResult = DialogResult.OK;
                    });
                    PressButton(preferences, "Cancel");
                });
                // no question: the message that there is no update
                Assert.Equal(new[] { "MessageBoxForm: " + WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES }, seen);
                // A message with only OK, and no Yes or No, shows that no download question was
                // asked.
                Assert.Equal(new[] { "OK" }, buttons);
                Assert.False(File.Exists(downloaded));
            }
            finally
            {
                Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", null);
                // the downloaded installer would start when the program ends
                m_worklist.Run(() => { SWUpdateHelper.initialize(); return 0; });
                Directory.Delete(offered, true);
                // The download is deleted again in case an assertion failed before the earlier
                // delete.
                File.Delete(downloaded);
            }
        }

        [Fact]
        public void StartDpmDownload_FromTheManualPath_BringsTheDictationWithThePropertiesTypedForIt()
        {
            // The GUID-based name keeps this folder apart from earlier runs.
            string manual = Path.Combine(Path.GetTempPath(), "se-manualdpm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(manual);
            // A 64-byte file of zero bytes is enough for the download to list a dictation named
            // manual0001.wav.
            File.WriteAllBytes(Path.Combine(manual, "manual0001.wav"), new byte[64]);
            try
            {
                Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    // Both DPM settings are saved with OK before the download is started from the
                    // File menu.
                    Edit(preferences, Page.DPM, "DPM_MANUALLY_ASSIGNED_PATH", manual);
                    Edit(preferences, Page.DPM, "DPM_ENFORCE_TRAN_PENDING_STATE_FOR_DPMDOWNLOADED_FILES", "true");
                    PressButton(preferences, "OK");
                });
                var seen = new List<string>();
                // The same delegate is offered for up to 20 windows. The property list gets its
                // Author set to MK and is closed with OK, progress windows are left to close on
                // their own, and every other window gets OK.
                Click(m_worklist, MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD, Enumerable.Repeat<Action<Form>>(window =>
                {
                    seen.Add(window.GetType().Name);
                    if (window is FrmPropertyList properties)
                    {
                        PreferencesTests.Descendants(properties).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                            .Single(r => (string)r.Cells[0].Value == "Author").Cells[1].Value = "MK";
                        properties.CloseWithOK();
                    }
                    else if (!(window is FrmProgressWindow))
                        window.DialogResult = DialogResult.OK;
                }, 20).ToArray());

                // This confirms that the download asked for the dictation's properties.
                Assert.Contains(nameof(FrmPropertyList), seen);
                // the finished folder lists the dictation with the Author typed and the state the download gives it
                string finishedID = m_worklist.Run(() => UserSettController.I.getFolderItem(FolderType.AUTH_FINISH_FOLDER).ID);
                m_worklist.Run(() => FolderTreeController.getNode(finishedID).Selected = true);
                // Each call reads the grid again on the window's thread and returns null until a
                // row for manual0001.wav is listed.
                Func<DSFILELIST.DICTATIONRow> listed = () => m_worklist.Run(() => MainGridController.ActiveGrid.Rows.Cast<UltraGridRow>()
                    .Select(row => (DSFILELIST.DICTATIONRow)((DataRowView)row.ListObject).Row).FirstOrDefault(row => Path.GetFileName(row.FILESPEC) == "manual0001.wav"));
                // WaitFor polls until the row appears, because the download and the refresh of the
                // list finish later than the click.
                Assert.True(m_worklist.WaitFor(() => listed() != null));
                Assert.Equal("MK", listed()["Author"]);
                // The state checked here follows from the enforce-transcription-pending setting
                // turned on above.
                Assert.Equal(enDictationState.TranscriptionPending, listed().INNER_STATE);
            }
            finally
            {
                Directory.Delete(manual, true);
            }
        }

        /// <summary>The foot control wizard's user picks the pedal style and steps through to Finish.</summary>
        private static Action<Form> PickPedalStyle(string radioName)
        {
            // Controls.Find searches child controls at every depth, and [0] takes the first match.
            // The wizard is then stepped through twice with Next and closed with Finish.
            return wizard =>
            {
                ((RadioButton)wizard.Controls.Find(radioName, true)[0]).Checked = true;
                PressButton(wizard, "Next >");
                PressButton(wizard, "Next >");
                PressButton(wizard, "Finish");
            };
        }

        [Fact]
        public void TheFootControlWizard_FromThePreferencesAndFromTheToolbar_StoresThePedalStyle()
        {
            // the user's four-pedal foot control is plugged in
            var plugged = FootControlDevice.Connected.ToList();
            FootControlDevice.Connected.Clear();
            FootControlDevice.Connected.Add(new FootControlDevice(2330));
            try
            {
                PickPedalStylesFromThePreferencesAndFromTheToolbar();
            }
            finally
            {
                FootControlDevice.Connected.Clear();
                FootControlDevice.Connected.AddRange(plugged);
            }
        }

        private void PickPedalStylesFromThePreferencesAndFromTheToolbar()
        {
            string[] seen = null;
            Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
            {
                ShowPage(preferences, Page.FootControl);
                // The foot control wizard is the only window the button opens; it is answered with
                // the international pedal style.
                seen = PressButton(preferences, "Configure foot control...", PickPedalStyle("radPedalInternational"));
                PressButton(preferences, "Cancel");
            });
            // Single shows that no window other than the wizard opened.
            Assert.Equal(nameof(DCWizard), seen.Single().Split(':')[0]);
            // Reading the pedal style back from the configuration helper shows that the wizard's
            // choice was stored.
            Assert.Equal(enFootControlPedalStyle.AuthInternational, m_worklist.Run(() => SpeechMike2ConfigHelper.I.FootControlPedalStyle));

            // the main toolbar's button (WPF, so not shown under Mono) runs its command
            seen = m_worklist.Run(() =>
            {
                // The toolbar's command is run directly on the window's thread, with the classic
                // style chosen this time, so the stored style changes and proves that the second
                // path stored it too.
                using (var modals = new ModalAnswers(PickPedalStyle("radPedalClassic")))
                {
                    WorklistMainClass.I.MainToolbarVM[MainFunctionality.DisplayFootControlSettings].CommandTool.Command.Execute(null);
                    return modals.Seen.ToArray();
                }
            });
            Assert.Equal(nameof(DCWizard), seen.Single().Split(':')[0]);
            Assert.Equal(enFootControlPedalStyle.AuthClassic, m_worklist.Run(() => SpeechMike2ConfigHelper.I.FootControlPedalStyle));
        }

        [Theory]
        [InlineData(enDpmDeviceType.DpmDeviceMobileRecorder)]   // the Worklist transfers the settings after the wizard
        [InlineData(enDpmDeviceType.DpmDeviceMobileRecorder10)] // a DPM4 device: the wizard writes them to the device itself
        public void TheDpmWizard_FromThePreferences_StoresTheSettingsInTheConnectedDevice(enDpmDeviceType deviceType)
        {
            string drive = Path.Combine(Path.GetTempPath(), "se-dpm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(drive);
            // DeviceType is written as the enum's number, so each theory case describes its own
            // device type in the settings file.
            File.WriteAllText(Path.Combine(drive, "DPMSETT.INI"), "DeviceType=" + (int)deviceType + "\nFirmware=2.1\nDownloadMode=Automatic\n");
            // The variable is set after the file is written, so the device that connects already
            // has its settings; the finally block clears it.
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", drive);
            try
            {
                // The preferences are opened only after the controller reports the device as
                // connected.
                Assert.True(m_worklist.WaitFor(() => DPMController.I.IsConnected));
                string[] seen = null;
                Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    ShowPage(preferences, Page.DPM);
                    // The wizard's grid has DownloadMode set to SemiAutomatic before OK. The
                    // second answer is for the message about transferring settings, which only
                    // some device types show.
                    seen = PressButton(preferences, "Configuration wizard...", wizard =>
                    {
                        var grid = PreferencesTests.Descendants(wizard).OfType<DataGridView>().Single();
                        grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "DownloadMode").Cells[1].Value = "SemiAutomatic";
                        PressButton(wizard, "OK");
                    }, transferred => transferred.DialogResult = DialogResult.OK);
                    PressButton(preferences, "Cancel");
                });
                Assert.StartsWith("FrmDpmSettings: ", seen[0]);
                // DPM4 devices show no window after the wizard; other devices show exactly the
                // upload message.
                Assert.Equal(deviceType.IsDpm4() ? new string[0] : new[] { "MessageBoxForm: " + WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM }, seen.Skip(1));
                // The device's settings file contains the new mode for both device types,
                // whichever side wrote it.
                Assert.Contains("DownloadMode=SemiAutomatic", File.ReadAllText(Path.Combine(drive, "DPMSETT.INI")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", null);
                Directory.Delete(drive, true);
                // The test waits for the device to disconnect so the next case starts from a state
                // with no device; the result of the wait is not checked.
                m_worklist.WaitFor(() => !DPMController.I.IsConnected);
            }
        }

        [Fact]
        public void TheEmailProfileSettings_OpenFromThePreferences_AndAreStoredWithTheProfile()
        {
            // the user's e-mail profile, as the administrator gives it
            var profiles = new ProfileCollection { new SMTPProfile { ProfileName = "Office" } };
            m_worklist.Run(() =>
            {
                // The profile list is stored as base64 text and the active profile is chosen by
                // its name before the preferences are opened.
                UserSettController.I.SettingsObject.setItem(SettingIDs.WL_EMailProfiles, XMLProfileListHelper.toBase64(profiles));
                UserSettController.I.SettingsObject.setItem(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished, "Office");
                return 0;
            });

            string[] seen = null;
            Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
            {
                seen = PressButton(preferences, "E-mail profile...", settings =>
                {
                    // The server name is typed into the first TextBox of the settings window.
                    PreferencesTests.Descendants(settings).OfType<TextBox>().First().Text = "smtp.example.org";
                    PressButton(settings, "OK");
                });
                // OK on the preferences comes after OK on the profile settings; the assertions
                // expect the change to be in the stored profiles after both.
                PressButton(preferences, "OK");
            });

            Assert.Equal("FrmPlugInSettings", seen.Single().Split(':')[0]);
            string stored = m_worklist.Run(() => UserSettController.I.getStringItem(SettingIDs.WL_EMailProfiles).Value);
            // The stored base64 text is decoded back into the profile list, and Single shows that
            // no second profile was added.
            var office = (SMTPProfile)XMLProfileListHelper.fromBase64(stored).Single();
            Assert.Contains("smtp.example.org", office.SpecialSettingString);
        }

        [Fact]
        public void HelpPrivacy_OpensTheConsentAndPrivacyChoices()
        {
            string[] tiles = null;
            string[] seen = Click(m_worklist, MainToolbarInitHelper.MNU_HELP_TOP, FunctionalityID.MNU_HELP_PRIVACY, choices =>
            {
                // The texts of every control that has text are collected while the window is open,
                // then the window is cancelled.
                tiles = PreferencesTests.Descendants(choices).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
                choices.DialogResult = DialogResult.Cancel;
            });
            // The window is a task dialog whose title part is the consent and privacy text.
            Assert.Equal(nameof(FrmTaskDialog) + ": " + WLStrings.TEXT_UPDATE_CONSENT_AND_PRIVACY, seen.Single());
            Assert.Contains(WLStrings.TEXT_PRIVACY_POLICY, tiles);
        }
    }
}
