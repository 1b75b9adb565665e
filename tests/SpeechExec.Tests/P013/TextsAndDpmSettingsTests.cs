/*
 * Shares one started Worklist across its tests through the class fixture, and checks two things on
 * it: menu, column and sort texts appear as captions rather than as resource keys, and DPM
 * settings reach the connected device's settings file after they are exported, edited in the file
 * and imported again. Buttons in the preferences window are pressed through Press, which answers
 * the dialogs each button opens and returns the windows seen, in order, for exact comparison. The
 * DPM test points DPM_STANDIN_DRIVE at a temporary folder holding a DPMSETT.INI and clears it in
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Page = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's texts as its window shows them, and the DPM settings file exported and imported through its file dialogs.</summary>
    [Collection("Lib user folders")]
    public class TextsAndDpmSettingsTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// One Worklist serves every test of this class, so what one test leaves behind, such as
        /// the selected folder or a device connection, is still there for the next.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public TextsAndDpmSettingsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        [Fact]
        public void TheMenuBarAndTheList_ShowCaptions_NotTheirKeys()
        {
            // The folder's dictations load some time after the start; selecting the folder before
            // DictationList exists could show an empty list.
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.DictationsFolderID).Selected = true);
            // The dictations folder holds two dictations, first and second, written by
            // StartedWorklist.
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 2));
            // Windows Forms controls are read only on their own thread, so every check runs inside
            // Run, and the lambda returns 0 because Run needs a value.
            m_worklist.Run(() =>
            {
                var menuBar = PreferencesTests.Descendants(m_worklist.Form).OfType<MenuStrip>().Single();
                string[] menus = menuBar.Items.OfType<ToolStripMenuItem>().Select(item => item.Text).ToArray();
                Assert.Contains("File", menus);
                // A top-level item whose text ends in _TOP would be a menu key shown instead of
                // its caption.
                Assert.DoesNotContain(menus, text => text.EndsWith("_TOP"));

                // the list's headers: the columns' captions and the dictation properties' names
                string[] headers = ((DataGridView)MainGridController.ActiveGrid).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText).ToArray();
                Assert.Contains(WLStrings.DBCOL_NAME_WL_FILENAME, headers);
                Assert.Contains("Created", headers);
                // A header starting with WL_ would be a column key shown raw.
                Assert.DoesNotContain(headers, text => text.StartsWith("WL_"));

                // the View menu lists the columns to sort by under their captions
                ToolStripMenuItem view = menuBar.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "View");
                // View and then Sort are dropped down as a user would open them before their
                // entries are read. They are hidden again in reverse order, so no menu stays open
                // for the tests that follow.
                view.ShowDropDown();
                ToolStripMenuItem sort = view.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == "Sort");
                sort.ShowDropDown();
                string[] sortEntries = sort.DropDownItems.OfType<ToolStripMenuItem>().Select(item => item.Text).ToArray();
                sort.HideDropDown();
                view.HideDropDown();
                Assert.Contains(WLStrings.DBCOL_NAME_WL_FILENAME, sortEntries);
                Assert.DoesNotContain(sortEntries, text => text.StartsWith("WL_"));
                return 0;
            });
        }

        [Fact]
        public void DpmSettings_ExportedToAFile_AndImportedFromIt_ReachTheConnectedDevice()
        {
            string drive = Path.Combine(Path.GetTempPath(), "se-dpm-" + Guid.NewGuid().ToString("N"));
            string exported = Path.Combine(Path.GetTempPath(), "se-dpmsett-" + Guid.NewGuid().ToString("N") + ".ini");
            Directory.CreateDirectory(drive);
            // The device file starts with DownloadMode=Automatic; after the import the test
            // expects SemiAutomatic in this same file.
            File.WriteAllText(Path.Combine(drive, "DPMSETT.INI"), "DeviceType=7\nFirmware=2.1\nDownloadMode=Automatic\n");
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", drive);
            try
            {
                // Nothing is exported until the DPM controller reports a connected device.
                Assert.True(m_worklist.WaitFor(() => DPMController.I.IsConnected));
                string[] exportSeen = null, importSeen = null;
                // Opens Settings › General; the callback receives the preferences window while it
                // is open.
                SettingsCommandsTests.Click(m_worklist, MainToolbarInitHelper.MNU_SETTINGS_TOP, FunctionalityID.MNU_SETT_GENERAL, preferences =>
                {
                    // Selecting the DPM entry in the page list shows that page's buttons.
                    PreferencesTests.Descendants(preferences).OfType<ListBox>().Single().SelectedItem = Page.DPM;
                    // The Save As dialog is answered with the export path; a message box with the
                    // upload-to-DPM title is expected to follow.
                    exportSeen = Press(preferences, "Export settings...", DictationCommandsTests.ChooseFile(exported));
                    // the user changes the exported file and imports it
                    if (File.Exists(exported))
                        File.WriteAllText(exported, File.ReadAllText(exported).Replace("DownloadMode=Automatic", "DownloadMode=SemiAutomatic"));
                    importSeen = Press(preferences, "Import settings...", DictationCommandsTests.ChooseFile(exported));
                    // Cancel closes the preferences window; the import has already written the
                    // device file by then.
                    preferences.DialogResult = DialogResult.Cancel;
                });
                Assert.Equal(new[] { "DialogForm: Save As", "MessageBoxForm: " + WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM }, exportSeen);
                Assert.Equal(new[] { "DialogForm: Open", "MessageBoxForm: " + WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM }, importSeen);
                Assert.Contains("DownloadMode=SemiAutomatic", File.ReadAllText(Path.Combine(drive, "DPMSETT.INI")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", null);
                // Once the variable is cleared, the test waits for the device to disconnect before
                // it deletes the drive folder; the result is ignored, so cleanup always goes on.
                m_worklist.WaitFor(() => !DPMController.I.IsConnected);
                Directory.Delete(drive, true);
                File.Delete(exported);
            }
        }

        /// <summary>Presses the window's button; the answers answer the windows it opens, in order (the others are cancelled). The windows seen.</summary>
        private static string[] Press(Form form, string text, params Action<Form>[] answers)
        {
            // The answers hold only while this one click runs; disposing ends them before the next
            // press.
            using (var modals = new ModalAnswers(answers))
            {
                PreferencesTests.Descendants(form).OfType<Button>().Single(button => button.Text == text).PerformClick();
                return modals.Seen.ToArray();
            }
        }
    }
}
