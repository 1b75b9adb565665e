/*
 * Drives the started Worklist's Edit tools on dictations of the user's own: copy, cut and paste
 * between two folders, converting audio format, and editing dictation properties. Commands go
 * through DictationCommandsTests.Click on the Worklist's thread, with answers keyed by window type
 * name. Cut and paste can also be sent as key presses through the main form's ProcessCmdKey. The
 * results are checked on disk, in the WAV headers and in the list grid. Several helpers select
 * rows by each grid row's underlying dictation data row and its FILESPEC.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using SpeechExec.Tests.RecognitionUI;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's Paste, Convert and Properties tools on the user's own dictations.</summary>
    [Collection("Lib user folders")]
    public class PasteConvertPropertiesTests : IClassFixture<StartedWorklist>
    {
        private readonly StartedWorklist m_worklist;

        public PasteConvertPropertiesTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>
        /// Returns the window entries seen while the tool ran. The user map gives an answer per
        /// window type name.
        /// </summary>
        private List<string> Click(string menu, FunctionalityID tool, Dictionary<string, Action<Form>> user = null)
        {
            return m_worklist.Run(() => DictationCommandsTests.Click(menu, tool, user));
        }

        [Fact]
        public void CopyThenPaste_PutsTheDictationIntoTheOtherFolder()
        {
            string dictation = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY);
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.OtherFolderID).Selected = true);
            Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE);
            // The pasted file keeps its file name, placed in the other folder's configured path.
            string pasted = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path), Path.GetFileName(dictation));
            // Both the sound file and its .xml properties file must arrive; the copy leaves the
            // original in place.
            Assert.True(m_worklist.WaitFor(() => File.Exists(pasted) && File.Exists(Path.ChangeExtension(pasted, ".xml"))));
            Assert.True(File.Exists(dictation));
        }

        /// <summary>The file names the list of the folder shows, once selected in the tree.</summary>
        private string[] ListedIn(string folderID)
        {
            m_worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveController is FileListController));
            // Waits for a file list to become active, since the grid may still show another
            // controller right after the node is selected.
            return m_worklist.Run(() => MainGridController.ActiveGrid.Rows.Cast<UltraGridRow>()
                .Select(r => Path.GetFileName(((DSFILELIST.DICTATIONRow)((DataRowView)r.ListObject).Row).FILESPEC)).ToArray());
        }

        /// <summary>Selects the two dictations in the list.</summary>
        private void SelectBoth(string first, string second)
        {
            m_worklist.Run(() =>
            {
                // Clears any earlier selection. Then every row whose file spec matches either
                // path, compared case-insensitively, is selected and the rest are deselected.
                MainGridController.ActiveGrid.ClearSelection();
                foreach (UltraGridRow row in MainGridController.ActiveGrid.Rows)
                {
                    string listed = ((DSFILELIST.DICTATIONRow)((DataRowView)row.ListObject).Row).FILESPEC;
                    row.Selected = string.Equals(listed, first, StringComparison.OrdinalIgnoreCase) || string.Equals(listed, second, StringComparison.OrdinalIgnoreCase);
                }
                // The controller must see exactly the two rows. A duplicate or missing path makes
                // this fail here rather than later.
                Assert.Equal(2, MainGridController.ActiveController.SelectedDictationFileSpecs.Length);
                return 0;
            });
        }

        /// <summary>Runs the Edit menu's tool, or presses its keys on the main window.</summary>
        private List<string> ClickOrPress(FunctionalityID tool, Keys keys, bool press)
        {
            // Without press, the same tool runs through the Edit menu.
            if (!press)
                return Click(MainToolbarInitHelper.MNU_EDIT_TOP, tool);
            return m_worklist.Run(() =>
            {
                // Twenty answers that leave progress windows to close on their own and cancel
                // anything else. Any window beyond twenty is cancelled by ModalAnswers anyway.
                using (var modal = new ModalAnswers(Enumerable.Repeat<Action<Form>>(form => { if (!(form is FrmProgressWindow)) form.DialogResult = DialogResult.Cancel; }, 20).ToArray()))
                {
                    // The message carries only the key code part of keys, Ctrl masked off. The
                    // full keys value with Ctrl goes as ProcessCmdKey's second argument.
                    var message = Message.Create(m_worklist.Form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero);
                    // ProcessCmdKey is protected, so it is called by reflection. A true result
                    // means the main window handled the shortcut.
                    Assert.True((bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_worklist.Form, new object[] { message, keys }));
                    return modal.Seen;
                }
            });
        }

        /// <summary>Cut and Paste of two dictations, by the Edit menu or by their keys: each folder's list shows where they are now.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CutThenPaste_MovesTheDictationsFromOneFolderListToTheOther(bool keys)
        {
            string first = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            string second = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            SelectBoth(first, second);
            ClickOrPress(FunctionalityID.MNU_EDIT_CUT, Keys.Control | Keys.X, keys);
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.OtherFolderID).Selected = true);
            List<string> seen = ClickOrPress(FunctionalityID.MNU_EDIT_PASTE, Keys.Control | Keys.V, keys);
            Assert.All(seen, window => Assert.StartsWith(nameof(FrmProgressWindow), window));
            string other = m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path);
            string[] names = { Path.GetFileName(first), Path.GetFileName(second) };
            // The move is done only when both names exist in the other folder and neither original
            // path is left.
            Assert.True(m_worklist.WaitFor(() => names.All(name => File.Exists(Path.Combine(other, name))) && !File.Exists(first) && !File.Exists(second)));
            // Intersect keeps the order of names, so both must be listed in the other folder.
            Assert.Equal(names, names.Intersect(ListedIn(StartedWorklist.OtherFolderID)));
            Assert.Empty(names.Intersect(ListedIn(StartedWorklist.DictationsFolderID)));
        }

        [Fact]
        public void Convert_WritesTheDictationInTheChosenFormat_WithItsProperties()
        {
            string dictation = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".dss");
            Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_FILE_CONVERT, new Dictionary<string, Action<Form>>
            {
                [nameof(FrmChooseAudFormatBase)] = form =>
                {
                    ListBox formats = form.Controls.OfType<ListBox>().Single();
                    // Picks the 16 kHz mono PCM entry by its format name.
                    formats.SelectedItem = formats.Items.Cast<SupportedAudioFormat>().Single(f => f.Name == "PCM16Bit16kHzMono");
                    ((Button)form.AcceptButton).PerformClick();
                },
            });
            string converted = Path.ChangeExtension(dictation, ".wav");
            // Conversion replaces the .dss file with a .wav of the same name.
            Assert.True(m_worklist.WaitFor(() => File.Exists(converted) && !File.Exists(dictation)));
            byte[] wav = File.ReadAllBytes(converted);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(wav, 0, 4));
            // In the WAV header, offset 20 holds the format tag (1 is PCM) and offset 24 the
            // sample rate.
            Assert.Equal(new[] { 1, 16000 }, new[] { (int)BitConverter.ToInt16(wav, 20), BitConverter.ToInt32(wav, 24) });
            // the 64 bytes of DSS at 1750 bytes a second are 36 ms: as long at 32000 bytes a second
            Assert.Equal(36 * 32, BitConverter.ToInt32(wav, 40));
            // The author property is read back from the new file, so the properties came over with
            // the conversion.
            Assert.Equal(Environment.UserName, new DictationProperty(converted).Author);
        }

        /// <summary>Convert of two selected dictations: both are written in the chosen format, and the list takes them back without an error.</summary>
        [Fact]
        public void ConvertOfTwoDictations_WritesBoth_WithoutAnError()
        {
            string first = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            string second = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            // 8 kHz sound of their own
            CorrectionWindowTests.WriteWav(first, 500);
            CorrectionWindowTests.WriteWav(second, 500);
            SelectBoth(first, second);
            List<string> seen = Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_FILE_CONVERT, new Dictionary<string, Action<Form>>
            {
                [nameof(FrmChooseAudFormatBase)] = form =>
                {
                    ListBox formats = form.Controls.OfType<ListBox>().Single();
                    // The GSM choice at 11025 Hz is picked by its named constant.
                    formats.SelectedItem = formats.Items.Cast<SupportedAudioFormat>().Single(f => f.Name == SupportedAudioFormats.GSM610_11025HZMONO_NAME);
                    ((Button)form.AcceptButton).PerformClick();
                },
            });
            // The .wav files are converted in place, so their paths stay the same.
            foreach (string converted in new[] { first, second })
            {
                byte[] wav = File.ReadAllBytes(converted);
                // Format tag and sample rate are read from the same header offsets as the
                // single-file test.
                Assert.Equal(new[] { 0x31, 11025 }, new[] { (int)BitConverter.ToInt16(wav, 20), BitConverter.ToInt32(wav, 24) });
            }
            // The first window is the format chooser; every later one is a progress window.
            Assert.All(seen.Skip(1), window => Assert.StartsWith(nameof(FrmProgressWindow), window));
            // the converted dictations stay selected
            Assert.Equal(new[] { first, second }.OrderBy(f => f), m_worklist.Run(() => MainGridController.ActiveController.SelectedDictationFileSpecs).OrderBy(f => f), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Edit › Properties on the selected dictation: the user types the value of the property and presses OK.</summary>
        private List<string> EditProperty(string id, string value)
        {
            return Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_DICT_PROPERTIES, new Dictionary<string, Action<Form>>
            {
                // OK may tell of a wrong value in a window of its own: pressed once this answer has returned; a refused value is then cancelled
                [nameof(FrmPropertyList)] = form => form.BeginInvoke((Action)(() =>
                {
                    // The property's row is found by the UniqueID of the Property kept in the
                    // row's Tag. Column 1 holds the value.
                    DataGridViewRow row = form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().First(r => ((Property)r.Tag).UniqueID == id);
                    row.Cells[1].Value = value;
                    ((FrmPropertyList)form).CloseWithOK();
                    // When validation refuses the value, the form is cancelled so the modal loop
                    // ends.
                    if (form.DialogResult != DialogResult.OK)
                        form.DialogResult = DialogResult.Cancel;
                })),
            });
        }

        private string Listed(string dictation, string id)
        {
            // Reads the list's column named by the property id from the dictation's data row,
            // matching the path case-insensitively.
            return m_worklist.Run(() => MainGridController.ActiveGrid.Rows.Cast<UltraGridRow>().Select(r => (DSFILELIST.DICTATIONRow)((DataRowView)r.ListObject).Row)
                .Single(r => string.Equals(r.FILESPEC, dictation, StringComparison.OrdinalIgnoreCase))[id].ToString());
        }

        [Fact]
        public void PropertiesSavedTwice_TheListShowsTheSecondSave()
        {
            string dictation = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            EditProperty("Priority", "3");
            // The first save must reach the list before the second, so the second really
            // overwrites a shown value.
            Assert.True(m_worklist.WaitFor(() => Listed(dictation, "Priority") == "3"));
            EditProperty("Priority", "7");
            // The file holds the second value right after the dialog closes; only the list may lag
            // behind.
            Assert.Equal("7", new DictationProperty(dictation).Priority.ToString());
            Assert.True(m_worklist.WaitFor(() => Listed(dictation, "Priority") == "7"), "the list shows " + Listed(dictation, "Priority"));
        }

        [Fact]
        public void APropertyOutsideTheConfiguredRange_IsRefused()
        {
            string dictation = DictationCommandsTests.OwnDictation(m_worklist, StartedWorklist.DictationsFolderID, ".wav");
            List<string> seen = EditProperty("Priority", "99");
            // The first seen window is the property list, the second the message refusing the
            // value.
            Assert.StartsWith("MessageBoxForm", seen[1]);
            Assert.NotEqual(99, new DictationProperty(dictation).Priority);
        }
    }
}
