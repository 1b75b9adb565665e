/*
 * Runs the started Worklist's menu commands on dictations written straight into the user's
 * folders, the way a user would. Click looks up a tool in a menu bar popup, checks that it is
 * enabled and clicks it inside a ModalAnswers scope. That scope hands each window the command
 * opens to the answer registered under the window's type name, and Click returns the windows'
 * types and titles in the order they opened. OwnDictation writes a sound file and its property
 * XML, waits for the folder tree, selects the folder, reloads the list and selects the new row, so
 * each test starts with its dictation selected in the active FileListController. ChooseFile and
 * PickFolder build answers for file and folder dialogs, and Nodes walks the folder tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using SpExec.Functionality.Main;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's menu commands on the user's own dictations, each clicked in its menu as a user would.</summary>
    [Collection("Lib user folders")]
    public class DictationCommandsTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// The shared Worklist from the class fixture; every access to its windows goes through its
        /// Run and WaitFor.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public DictationCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>
        /// Clicks the enabled tool of the menu bar's popup menu (on the window's thread). Each window it opens gets the user's
        /// answer for its kind (type name); a progress window is watched until it closes; any other is cancelled. The windows' types and titles.
        /// </summary>
        internal static List<string> Click(string menuKey, FunctionalityID tool, Dictionary<string, Action<Form>> user = null)
        {
            // The cast requires the key to name a popup menu on the main window's toolbar manager.
            var menu = (PopupMenuTool)FormManager.I.WLMain.ToolbarMan.Tools[menuKey];
            // First throws if the menu has no tool with the functionality's ID, so the test stops
            // before anything is clicked.
            ToolBase found = menu.Tools.First(t => t.Key == tool.ID);
            // Checked before clicking, so a withdrawn command shows up with its own ID as the
            // message.
            Assert.True(found.SharedProps.Enabled, tool.ID + " is disabled");
            // Keeps the first exception thrown by an answer; the lambda captures it so it outlives
            // the windows' modal loops.
            Exception failure = null;
            Action<Form> answer = form =>
            {
                try
                {
                    // The key is the runtime type's short name, so "MessageBoxForm" matches
                    // whatever namespace that class is in. A progress window is left alone so it
                    // can close itself, and every other unanswered window is cancelled so the
                    // command can go on.
                    if (user != null && user.TryGetValue(form.GetType().Name, out Action<Form> answerOfKind))
                        answerOfKind(form);
                    else if (!(form is FrmProgressWindow))
                        form.DialogResult = DialogResult.Cancel;
                }
                catch (Exception ex)
                {
                    // an answer that fails (an assertion) closes its window; the failure is thrown once the command has returned
                    failure = failure ?? ex;
                    // Cancel is set even after a failed answer, so the failing window still closes
                    // and the command can return.
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            // The same answer is handed to ModalAnswers twenty times; the using block disposes the
            // scope even when the click or the rethrow below throws.
            using (var modal = new ModalAnswers(Enumerable.Repeat(answer, 20).ToArray()))
            {
                found.PerformClick();
                // The answer's exception is rethrown only once the click has returned.
                // ExceptionDispatchInfo keeps the original assertion's stack trace.
                if (failure != null)
                    ExceptionDispatchInfo.Capture(failure).Throw();
                // Entries read "TypeName: Title", for example "FrmDictationStates: Change
                // dictation state", which is the form the tests compare against.
                return modal.Seen;
            }
        }

        /// <summary>Answers a file dialog: the user types the file's path and presses Open (or Save).</summary>
        internal static Action<Form> ChooseFile(string path)
        {
            return form =>
            {
                // The dialog's one editable drop-down combo box is taken as the file name box;
                // Single throws if there is none or more than one.
                form.Controls.OfType<ComboBox>().Single(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // The English caption picks the button, Open in an open dialog and Save in a save
                // dialog, compared exactly.
                form.Controls.OfType<Button>().Single(button => button.Text == "Open" || button.Text == "Save").PerformClick();
            };
        }

        /// <summary>A finished dictation of the user's own (sound and properties) in the folder, selected in the list.</summary>
        private string OwnDictation(string folderID)
        {
            // The instance overload always makes a WAV dictation in the given folder.
            return OwnDictation(m_worklist, folderID, ".wav");
        }

        internal static string OwnDictation(StartedWorklist worklist, string folderID, string extension)
        {
            // The path comes from the user settings, so the file lands in the folder the Worklist
            // shows for that ID.
            string folder = UserSettController.I.getFolderItem(folderID).Path;
            // Eight hex digits from a new GUID keep the names apart across calls, for example
            // "own3fa9c1d2.wav".
            string dictation = Path.Combine(folder, "own" + Guid.NewGuid().ToString("N").Substring(0, 8) + extension);
            // written beside, then moved in: the folder watcher reads what appears
            string written = Path.GetTempFileName();
            // Identifier and value alternate; the current Windows user is written as both author
            // and last user.
            var properties = new[] { "Author", Environment.UserName, "LastUserName", Environment.UserName, "Status", "2" };
            // One DictationProperties element per pair: i = 0 takes entries 0 and 1 (Author), i =
            // 1 takes 2 and 3, i = 2 takes 4 and 5 (Status).
            File.WriteAllText(written, "<NewDataSet>" + string.Concat(Enumerable.Range(0, 3).Select(i => "<DictationProperties><PropertyIdentifier>"
                + properties[2 * i] + "</PropertyIdentifier><PropertyValue>" + properties[2 * i + 1] + "</PropertyValue></DictationProperties>")) + "</NewDataSet>");
            // The XML is moved in first, so by the time the sound file appears its properties are
            // already beside it.
            File.Move(written, Path.ChangeExtension(dictation, ".xml"));
            // The move has freed the temporary path, so it is reused for the 64 zero bytes of
            // sound.
            File.WriteAllBytes(written, new byte[64]);
            File.Move(written, dictation);
            // The folder's node must have a dictation list before it is selected.
            Assert.True(worklist.WaitFor(() => FolderTreeController.getNode(folderID).DictationList != null));
            // Selecting the node switches the main grid to that folder's file list.
            worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            Assert.True(worklist.WaitFor(() => MainGridController.ActiveController is FileListController));
            // The reload puts the new row into the list; the lambda returns 0 only to give Run a
            // result.
            worklist.Run(() => { FunctionalityHandlers.refreshWithDSReload(); return 0; });
            // Checked again after the reload, before the controller is cast below.
            Assert.True(worklist.WaitFor(() => MainGridController.ActiveController is FileListController));
            string selected = worklist.Run(() =>
            {
                var list = (FileListController)MainGridController.ActiveController;
                list.SelectDictationRow(dictation);
                return list.SelectedDictationFileSpec;
            });
            // The path is compared ignoring case, as Windows file names are.
            Assert.Equal(dictation, selected, ignoreCase: true);
            // The sound file's path; its .xml sits beside it under the same name.
            return dictation;
        }

        /// <summary>Answers the folder dialog: the user picks the folder in its tree and presses OK.</summary>
        private static Action<Form> PickFolder(string folderID)
        {
            return form =>
            {
                // An assertion that fails here, inside Click's answer, cancels the dialog and is
                // rethrown once the command returns.
                Assert.IsType<FrmFolderInputTree>(form);
                string path = UserSettController.I.getFolderItem(folderID).Path;
                var tree = form.Controls.Find("tree", true).OfType<WorklistTree>().Single();
                // The node is matched by physical path, ignoring case; First throws if no node in
                // the tree shows the folder.
                PhysFolderNode node = Nodes(tree.Nodes).OfType<PhysFolderNode>().First(n => string.Equals(n.FolderPath, path, StringComparison.OrdinalIgnoreCase));
                node.Selected = true;
                // OK is expected to be enabled once a folder is chosen.
                Assert.True(((Button)form.AcceptButton).Enabled);
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        /// <summary>
        /// Pre-order, depth first: each node comes before its children, so PickFolder's First takes
        /// the highest matching node.
        /// </summary>
        private static IEnumerable<UltraTreeNode> Nodes(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                yield return node;
                foreach (UltraTreeNode child in Nodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>Copy and Move to folder: the folder dialog lists the user's folders and takes the one chosen.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CopyOrMoveToFolder_AsksForTheFolder(bool move)
        {
            string dictation = OwnDictation(StartedWorklist.DictationsFolderID);
            // Only the folder dialog is answered; any other window the command opens is cancelled
            // by Click.
            var seen = m_worklist.Run(() => Click(MainToolbarInitHelper.MNU_EDIT_TOP, move ? FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER : FunctionalityID.MNU_EDIT_COPY_TO_FOLDER,
                new Dictionary<string, Action<Form>> { [nameof(FrmFolderInputTree)] = PickFolder(StartedWorklist.OtherFolderID) }));
            // seen[0] is the first window the command opened, titled for copy or move to match the
            // command.
            Assert.Equal("FrmFolderInputTree: " + (move ? WLStrings.FORM_TITLE_MOVE_TO_FOLDER : WLStrings.FORM_TITLE_COPY_TO_FOLDER), seen[0]);
        }

        /// <summary>
        /// The row commands of the menus and the toolbar follow the list's selection as the user adds and takes away rows:
        /// a row offers what it allows, a row that allows less leaves the rest withdrawn, no row none; Paste follows the clipboard.
        /// </summary>
        [Fact]
        public void RowCommands_FollowTheListsSelection()
        {
            string plain = OwnDictation(StartedWorklist.DictationsFolderID);
            string instructed = OwnDictation(StartedWorklist.DictationsFolderID);
            // ChangeExtension with null drops ".wav", so "ownab12cd34.wav" gets "ownab12cd34i.wav"
            // beside it; only this row then offers playing the instruction.
            File.WriteAllBytes(Path.ChangeExtension(instructed, null) + "i.wav", new byte[64]);
            // Commands every single selected row is expected to offer, each paired with its menu.
            var rowCommands = new[] { (MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY), (MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_DELETE_DICT),
                (MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_DICT_PROPERTIES), (MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE) };
            var playInstruction = (MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR);
            m_worklist.Run(() =>
            {
                // Finds the grid row whose dictation FILESPEC equals the path, ignoring case;
                // Single throws if there is none or more than one.
                UltraGridRow row(string dictation) => MainGridController.ActiveGrid.Rows
                    .Single(r => string.Equals(((DSFILELIST.DICTATIONRow)((DataRowView)r.ListObject).Row).FILESPEC, dictation, StringComparison.OrdinalIgnoreCase));
                // Reads a tool's enabled state the same way Click checks it.
                bool offered((string menu, FunctionalityID id) tool) =>
                    ((PopupMenuTool)FormManager.I.WLMain.ToolbarMan.Tools[tool.menu]).Tools.First(t => t.Key == tool.id.ID).SharedProps.Enabled;

                // The selection is cleared first, so only the instructed row is selected.
                MainGridController.ActiveGrid.ClearSelection();
                row(instructed).Selected = true;
                Assert.All(rowCommands.Append(playInstruction), tool => Assert.True(offered(tool), tool.Item2.ID));
                Assert.True(WorklistMainClass.I.MainToolbarVM.GetFunctionalityEnabled(MainFunctionality.Delete));
                // Copying now fills the clipboard, so Paste can be checked once no row is
                // selected.
                Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY);
                // The plain row is added before the instructed one is taken away, so the selection
                // never passes through empty.
                row(plain).Selected = true;
                row(instructed).Selected = false;
                Assert.Equal(new[] { plain }, MainGridController.ActiveController.SelectedDictationFileSpecs, StringComparer.OrdinalIgnoreCase);
                Assert.All(rowCommands, tool => Assert.True(offered(tool), tool.Item2.ID));
                // The plain row has no instruction file, so playing the instruction stays
                // withdrawn while the other row commands stay offered.
                Assert.False(offered(playInstruction));

                // With no row selected, every row command is withdrawn, and so is the toolbar view
                // model's Delete.
                row(plain).Selected = false;
                Assert.All(rowCommands, tool => Assert.False(offered(tool), tool.Item2.ID));
                Assert.False(WorklistMainClass.I.MainToolbarVM.GetFunctionalityEnabled(MainFunctionality.Delete));
                // Paste stays offered because the earlier Copy left a dictation on the clipboard.
                Assert.True(offered((MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE)));
                return 0;
            });
        }

        [Fact]
        public void ChangeState_SetsTheStateTheUserChose()
        {
            string dictation = OwnDictation(StartedWorklist.DictationsFolderID);
            enDictationState chosen = enDictationState.None;
            var seen = m_worklist.Run(() => Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_CHANGE_STATE, new Dictionary<string, Action<Form>>
            {
                [nameof(FrmDictationStates)] = form =>
                {
                    // The first radio button in the panel is taken; its Tag carries the state it
                    // sets, which is recorded before the click for the check below.
                    RadioButton option = form.Controls.Find("panRadioButtons", true).Single().Controls.OfType<RadioButton>().First();
                    chosen = ((DictationStateOption)option.Tag).State;
                    option.PerformClick();
                    // OK asks for confirmation in a window of its own: clicked once this answer has returned
                    form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
                },
                ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.OK,
            }));
            // The first two windows are the state dialog and then its confirmation, both under the
            // same title.
            Assert.Equal(new[] { "FrmDictationStates: Change dictation state", "MessageBoxForm: Change dictation state" }, seen.Take(2));
            // The state is read back through the property object of the selected dictation.
            Assert.Equal(chosen, DictContWrapper.getDictationPropertyObject(dictation).State);
        }

        [Fact]
        public void Import_ListsTheChosenDictation_AndTakesTheChosenFolder()
        {
            // The source file sits under the user root, in a folder of its own.
            string source = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "import", "letter.wav");
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllBytes(source, new byte[64]);
            // Both values are filled in by the import window's answer and asserted only after
            // Click returns.
            int listed = 0;
            bool importEnabled = false;
            var seen = m_worklist.Run(() => Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_IMPORT_DICT, new Dictionary<string, Action<Form>>
            {
                // the user adds the dictation, chooses the folder and imports, each button waiting on the windows it opens
                [nameof(FrmImportDict)] = form => form.BeginInvoke((Action)(() =>
                {
                    ((Button)form.Controls.Find("btnBrowse", true).Single()).PerformClick();
                    // Read after Browse has returned; 1 means the chosen file was added to the
                    // list.
                    listed = form.Controls.Find("griFiles", true).OfType<UltraGrid>().Single().Rows.Count;
                    ((Button)form.Controls.Find("btnChangeDestinationFolder", true).Single()).PerformClick();
                    // False if the accept button is missing or not a Button.
                    importEnabled = form.AcceptButton is Button import && import.Enabled;
                    ((Button)form.AcceptButton).PerformClick();
                })),
                ["DialogForm"] = ChooseFile(source),
                [nameof(FrmFolderInputTree)] = PickFolder(StartedWorklist.OtherFolderID),
            }));
            // "DialogForm: Open" is the file dialog that Browse opened, answered by ChooseFile.
            Assert.Equal(new[] { "FrmImportDict: Import dictations", "DialogForm: Open" }, seen.Take(2));
            Assert.Equal(1, listed);
            // The folder dialog comes later in the sequence, so it is only looked for anywhere in
            // it.
            Assert.Contains("FrmFolderInputTree: " + WLStrings.FORM_TITLE_IMPORT_TO_FOLDER, seen);
            Assert.True(importEnabled);
        }

        [Fact]
        public void SendNow_ShowsTheDeliveryProgress()
        {
            m_worklist.Run(() =>
            {
                // The FTP profile list is stored as Base64 of its XML; a single profile is saved
                // and then made active by its name.
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPProfiles,
                    XMLProfileListHelper.toBase64(new ProfileCollection { new FTPProfile { ProfileName = "Typing pool" } }), true);
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPActiveProfileID, "Typing pool", true);
                // Send now opens no modal window, so Click sees nothing.
                Assert.Empty(Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_SEND_NOW));
                // The delivery progress window is shown without blocking, and exactly one is
                // expected.
                Assert.True(Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Visible);
                return 0;
            });
            // the delivery's steps, the last one its end, listed under their captions
            Func<UltraGrid> steps = () => Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Controls.OfType<UltraGrid>().Single();
            // Waits until the delivery has stopped and the finished step's row has appeared in the
            // grid.
            Assert.True(m_worklist.WaitFor(() => !DeliveryController.I.IsDeliveryRunning && steps().Rows
                .Any(row => (string)row.Cells["PRG_STEPNAME"].Value == WLStrings.DELIVERY_STEP_FINISHED)));
            m_worklist.Run(() =>
            {
                // The step column's header caption is checked on the same thread as the window.
                Assert.Equal("Step", steps().DisplayLayout.Bands[0].Columns["PRG_STEPNAME"].Header.Caption);
                FrmDeliveryProgress progress = Application.OpenForms.OfType<FrmDeliveryProgress>().Single();
                // Once closed, the window is no longer visible.
                progress.Close();
                Assert.False(progress.Visible);
                return 0;
            });
        }
    }
}
