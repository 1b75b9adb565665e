/*
 * Exercises the folder tree and the dictation files of one Worklist shared by every test of the
 * class, through its File, Edit and Folder menu tools and the forms they open. Helpers create
 * dictations on disk, wait for the folder watcher to list them, select their rows and turn on the
 * settings a tool needs, all on the UI thread through Run. Each test then checks both the files on
 * disk and what the tree or list shows. It often waits, because the list follows the disk through
 * watcher events. The Worklist's state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using SpeechExec.Tests.RecognitionUI;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's folder tree and the user's dictation files, through the tools of its menus.</summary>
    [Collection("Lib user folders")]
    public class FolderTreeAndFilesTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// The one StartedWorklist that xUnit creates for this class and hands to each test
        /// instance.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public FolderTreeAndFilesTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>
        /// Selects the folder's node in the tree, once the start has loaded and watches it, its subfolders shown in the tree
        /// (as its properties' "show subfolders in tree" does); the node.
        /// </summary>
        private PhysFolderNode SelectedFolder(string folderID)
        {
            // Waits until the folder's data set is watched. Then, on the UI thread, it turns on
            // subfolders in the tree and refreshes the node before selecting it, so the subfolder
            // nodes can be compared with the disk.
            Assert.True(m_worklist.WaitFor(() => FolderDSManager.I.getWatchedFolderDS(folderID) != null));
            return m_worklist.Run(() =>
            {
                var node = (PhysFolderNode)FolderTreeController.getNode(folderID);
                node.ShowSubfoldersInTree = true;
                node.refreshInfo();
                node.Selected = true;
                return node;
            });
        }

        /// <summary>What Preferences' OK does when the user allows these.</summary>
        private void Allow(params SettingID[] settings)
        {
            // Each setting is stored as a boolean "true"; Run takes a function, hence the unused
            // 0.
            m_worklist.Run(() =>
            {
                foreach (SettingID setting in settings)
                    UserSettController.I.setItem(new BoolSettingItem(setting, "true"), false, true);
                return 0;
            });
        }

        private string[] Subfolders(PhysFolderNode node)
        {
            // Trailing separators are trimmed so the paths compare equal to
            // Directory.GetDirectories results, which end with no separator.
            return m_worklist.Run(() => node.Nodes.OfType<PhysFolderNode>().Select(n => n.FolderPath.TrimEnd('/', '\\')).ToArray());
        }

        /// <summary>A dictation of the user's own (its properties, and a sound unless there is one) in the folder, listed and selected; its sound file.</summary>
        private string SelectedDictation(string folderID, string name)
        {
            // The folder's path comes from the user settings, not from the tree node.
            string dictation = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(folderID).Path), name);
            // Author and LastUserName are both the Windows user name, making the dictation the
            // user's own; the XML is rewritten on every call.
            File.WriteAllText(Path.ChangeExtension(dictation, ".xml"), "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>"
                + Environment.UserName + "</PropertyValue></DictationProperties><DictationProperties><PropertyIdentifier>LastUserName</PropertyIdentifier><PropertyValue>"
                + Environment.UserName + "</PropertyValue></DictationProperties></NewDataSet>");
            // An existing sound is kept, so a WAV written beforehand, or the 128-byte draft used
            // later, keeps its content.
            if (!File.Exists(dictation))
                File.WriteAllBytes(dictation, new byte[64]);
            SelectedFolder(folderID);
            // Row returns null until the watcher lists the file, so this polls. The row is then
            // selected, and the controller must report the same path, compared ignoring case.
            Assert.True(m_worklist.WaitFor(() => Row(dictation) != null));
            m_worklist.Run(() => { ((FileListController)MainGridController.ActiveController).SelectDictationRow(dictation); return 0; });
            Assert.Equal(dictation, m_worklist.Run(() => ((FileListController)MainGridController.ActiveController).SelectedDictationFileSpec), ignoreCase: true);
            return dictation;
        }

        /// <summary>The list's row of the dictation, or null.</summary>
        private static UltraGridRow Row(string dictation)
        {
            // ActiveGrid may be null; the null-conditional then yields null, just as for a missing
            // row.
            return MainGridController.ActiveGrid?.Rows.Cast<UltraGridRow>().FirstOrDefault(row => IsRowOf(row, dictation));
        }

        private static bool IsRowOf(UltraGridRow row, string dictation)
        {
            // Each row's list object is a DataRowView over a DICTATIONRow, whose FILESPEC is
            // compared with the full path, ignoring case.
            return string.Equals(((DSFILELIST.DICTATIONRow)((DataRowView)row.ListObject).Row).FILESPEC, dictation, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void SuspendedAndFinishedDictations_ShowTheirStatesInTheList()
        {
            // the recorder closes a dictation suspended or finished through its properties
            string suspended = SelectedDictation(StartedWorklist.DictationsFolderID, "suspended.wav");
            // The dictation is first listed through SelectedDictation and then saved again with
            // the new state, so the list has to pick up a change to a file it already shows.
            new DictationProperty(suspended) { State = enDictationState.DictationSuspended }.SaveDictationProperties();
            string finished = SelectedDictation(StartedWorklist.DictationsFolderID, "finished.wav");
            new DictationProperty(finished) { State = enDictationState.DictationFinished }.SaveDictationProperties();
            // the list's Status column and the state its rules read
            Func<string, string> shown = dictation => Row(dictation) == null ? null
                : Row(dictation).Cells["Status"].Text + " " + ((DSFILELIST.DICTATIONRow)((DataRowView)Row(dictation).ListObject).Row).INNER_STATE;
            Assert.True(m_worklist.WaitFor(() => shown(suspended) == "1 DictationSuspended" && shown(finished) == "2 DictationFinished"),
                m_worklist.Run(() => shown(suspended) + ", " + shown(finished)));
        }

        /// <summary>Edit › Rename with the name the user types (pressing OK once the answer has returned, as OK may open a message).</summary>
        private List<string> Rename(string name)
        {
            // The dictionary maps a form's type name to its answer, and the returned list names
            // each form seen, as "FrmTextInput: " followed by its title.
            return m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_RENAME_DICT, new Dictionary<string, Action<Form>>
            {
                [nameof(FrmTextInput)] = form =>
                {
                    ((FrmTextInput)form).TextInput = name;
                    // a name refused keeps the window open: the user cancels it then
                    form.BeginInvoke((Action)(() =>
                    {
                        ((Button)form.AcceptButton).PerformClick();
                        // DialogResult still None means OK left the window open; Cancel then
                        // closes it so the click returns.
                        if (form.DialogResult == DialogResult.None)
                            form.DialogResult = DialogResult.Cancel;
                    }));
                },
                ["MessageBoxForm"] = message => message.DialogResult = DialogResult.OK,
            }));
        }

        [Fact]
        public void Rename_GivesTheDictationTheNewNameWithItsExtension()
        {
            // The rename tool is used only after this setting has been turned on.
            Allow(SettingIDs.WL_AllowAuthorToRenameDictManually);
            string dictation = SelectedDictation(StartedWorklist.OtherFolderID, "memo.wav");
            // Only the name window is expected, with no message following a valid name.
            Assert.Equal(new[] { "FrmTextInput: " + WLStrings.FORM_TITLE_RENAME_DICTATION }, Rename("letter to smith"));
            string folder = Path.GetDirectoryName(dictation);
            // Both the sound and the property file take the new name and keep their extensions;
            // the ordinal sort puts .wav before .xml.
            Assert.Equal(new[] { "letter to smith.wav", "letter to smith.xml" }, Directory.GetFiles(folder, "letter to smith*").Select(Path.GetFileName).OrderBy(f => f));
            Assert.False(File.Exists(dictation));
        }

        /// <summary>How often the list shows each of the named dictations of the folder.</summary>
        private int[] TimesListed(string folder, params string[] names)
        {
            // For each name, the number of grid rows whose FILESPEC is that file in the folder; 1
            // for the new name and 0 for the old one means a single, renamed row.
            return m_worklist.Run(() => names.Select(name => MainGridController.ActiveGrid.Rows.Count(row => IsRowOf(row, Path.Combine(folder, name)))).ToArray());
        }

        /// <summary>The folder watcher's events of a rename and of its name check come in any order: the list still shows the dictation once, under its new name (and once pasted over, none once deleted).</summary>
        [Fact]
        public void RenamesInARow_EachListTheDictationOnceUnderItsNewName()
        {
            Allow(SettingIDs.WL_AllowAuthorToRenameDictManually);
            string dictation = SelectedDictation(StartedWorklist.OtherFolderID, "draft.wav");
            string folder = Path.GetDirectoryName(dictation);
            string[] names = { "draft.wav", "draft to smith.wav" };
            // Twenty renames alternate the two names: rename 1 goes from names[0] to names[1] and
            // rename 2 goes back again. After rename 20 the file is draft.wav, which the paste
            // below replaces.
            for (int rename = 1; rename <= 20; rename++)
            {
                string from = names[(rename + 1) % 2], to = names[rename % 2];
                m_worklist.Run(() => { ((FileListController)MainGridController.ActiveController).SelectDictationRow(Path.Combine(folder, from)); return 0; });
                Rename(Path.GetFileNameWithoutExtension(to));
                // The new file must exist on disk before the list is checked.
                Assert.True(File.Exists(Path.Combine(folder, to)));
                // the watcher's last events taken
                Thread.Sleep(300);
                // On timeout the message gives the rename number and the counts for the new and
                // old names.
                Assert.True(m_worklist.WaitFor(() => TimesListed(folder, to, from).SequenceEqual(new[] { 1, 0 })), "rename " + rename + ": " + string.Join(", ", TimesListed(folder, to, from)));
            }

            // another draft.wav pasted over it (the one there moved aside first) is listed once too
            string other = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.DictationsFolderID).Path), "draft.wav");
            File.WriteAllBytes(other, new byte[128]);
            // SelectedDictation adds its properties, keeps the 128-byte sound, and lists and
            // selects it for Copy.
            SelectedDictation(StartedWorklist.DictationsFolderID, "draft.wav");
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY));
            // The paste goes to the other folder, where draft.wav already exists, so the overwrite
            // dialog is answered Yes.
            SelectedFolder(StartedWorklist.OtherFolderID);
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE, new Dictionary<string, Action<Form>>
            {
                [nameof(FrmFileOpDlgBase)] = overwrite => PreferencesTests.Descendants(overwrite).OfType<Button>().Single(button => button.Text == "Yes").PerformClick(),
            }));
            // A length of 128 bytes shows that the pasted file replaced the original.
            Assert.Equal(128, new FileInfo(dictation).Length);
            Thread.Sleep(300);
            // There is still a single row for draft.wav after the overwrite's watcher events.
            Assert.True(m_worklist.WaitFor(() => TimesListed(folder, "draft.wav").Single() == 1), "pasted over: " + TimesListed(folder, "draft.wav").Single());

            // and deleted, it leaves the list
            Allow(SettingIDs.WL_AllowAuthorToDeleteDictManually, SettingIDs.WL_AllowToDeleteDictManuallyAll);
            m_worklist.Run(() => { ((FileListController)MainGridController.ActiveController).SelectDictationRow(dictation); return 0; });
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_DELETE_DICT,
                new Dictionary<string, Action<Form>> { ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.Yes }));
            Assert.False(File.Exists(dictation));
            Thread.Sleep(300);
            Assert.True(m_worklist.WaitFor(() => TimesListed(folder, "draft.wav").Single() == 0));
        }

        [Fact]
        public void Rename_RefusesAnEmptyName()
        {
            Allow(SettingIDs.WL_AllowAuthorToRenameDictManually);
            string dictation = SelectedDictation(StartedWorklist.OtherFolderID, "note.wav");
            // A snapshot of the folder's files, compared after the refused rename.
            string[] before = Directory.GetFiles(Path.GetDirectoryName(dictation));
            List<string> seen = Rename("");
            // the name's error message, then the window kept open
            Assert.Equal(2, seen.Count);
            // The message comes second, after the name window.
            Assert.StartsWith("MessageBoxForm: ", seen[1]);
            // No file was renamed or created, so the folder lists exactly as before.
            Assert.Equal(before, Directory.GetFiles(Path.GetDirectoryName(dictation)));
        }

        [Fact]
        public void PlaySpecialInstruction_PlaysTheDictationsSpecialInstruction()
        {
            string folder = m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path);
            // The dictation and, beside it, a WAV whose name adds an i, which the test expects the
            // tool to open as the special instruction.
            CorrectionWindowTests.WriteWav(Path.Combine(folder, "report.wav"), 2000);
            string instruction = Path.Combine(folder, "reporti.wav");
            CorrectionWindowTests.WriteWav(instruction, 2000);
            // The sound already exists, so only the property file is written before the dictation
            // is selected.
            SelectedDictation(StartedWorklist.OtherFolderID, "report.wav");
            try
            {
                // No form opens on playing, and the player's opened file must be the instruction,
                // compared ignoring case.
                Assert.Empty(m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR)));
                Assert.Equal(instruction, m_worklist.Run(() => PlayRecController.I.OpenedFileName), ignoreCase: true);
            }
            finally
            {
                // Stops playback on the UI thread even when an assertion fails, so the shared
                // Worklist is not left playing.
                m_worklist.Run(() => { PlayRecController.I.stop(); return 0; });
            }
        }

        [Fact]
        public void CreateSubfolder_ShowsTheNewFolderInTheTree()
        {
            // The other folder must have no subfolder yet, in the tree here and, through Single
            // below, on disk beside the one created.
            PhysFolderNode folder = SelectedFolder(StartedWorklist.OtherFolderID);
            Assert.Empty(Subfolders(folder));
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FOLDER_TOP, FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER));
            // Exactly one directory must exist after the tool, and the tree must show that same
            // path.
            string created = Directory.GetDirectories(folder.FolderPath).Single();
            Assert.Equal(new[] { created }, Subfolders(folder));
        }

        [Fact]
        public void DeleteFolder_RemovesTheFolderFromTheTree()
        {
            // A subfolder created on disk inside the empty folder before the parent node is
            // selected and loaded.
            string doomed = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.EmptyFolderID).Path), "Old letters");
            Directory.CreateDirectory(doomed);
            // Folder deletion is tried with both delete settings on.
            Allow(SettingIDs.WL_AllowAuthorToDeleteDictManually, SettingIDs.WL_AllowToDeleteDictManuallyAll);
            PhysFolderNode parent = SelectedFolder(StartedWorklist.EmptyFolderID);
            // Selects the only child node, which is the new subfolder.
            m_worklist.Run(() => parent.Nodes.OfType<PhysFolderNode>().Single().Selected = true);
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FOLDER_TOP, FunctionalityID.MNU_FOLDER_DELETE,
                new Dictionary<string, Action<Form>> { ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.OK }));
            // Only the confirmation message is expected; afterwards the directory is gone from
            // disk and from the parent's nodes.
            Assert.Single(seen);
            Assert.False(Directory.Exists(doomed));
            Assert.Empty(Subfolders(parent));
        }
    }
}
