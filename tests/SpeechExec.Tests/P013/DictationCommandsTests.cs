using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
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
        private readonly StartedWorklist m_worklist;

        public DictationCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>Clicks the enabled tool of the menu bar's popup menu (on the window's thread); the windows it opens get the answers. Their types and titles.</summary>
        internal static List<string> Click(string menuKey, FunctionalityID tool, params Action<Form>[] answers)
        {
            var menu = (PopupMenuTool)FormManager.I.WLMain.ToolbarMan.Tools[menuKey];
            ToolBase found = menu.Tools.First(t => t.Key == tool.ID);
            Assert.True(found.SharedProps.Enabled, tool.ID + " is disabled");
            using (var modal = new ModalAnswers(answers))
            {
                found.PerformClick();
                return modal.Seen;
            }
        }

        /// <summary>A finished dictation of the user's own (sound and properties) in the folder, selected in the list.</summary>
        private string OwnDictation(string folderID)
        {
            string folder = UserSettController.I.getFolderItem(folderID).Path;
            string dictation = Path.Combine(folder, "own" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".wav");
            // written beside, then moved in: the folder watcher reads what appears
            string written = Path.GetTempFileName();
            var properties = new[] { "Author", Environment.UserName, "LastUserName", Environment.UserName, "State", "DictationFinished" };
            File.WriteAllText(written, "<NewDataSet>" + string.Concat(Enumerable.Range(0, 3).Select(i => "<DictationProperties><PropertyIdentifier>"
                + properties[2 * i] + "</PropertyIdentifier><PropertyValue>" + properties[2 * i + 1] + "</PropertyValue></DictationProperties>")) + "</NewDataSet>");
            File.Move(written, Path.ChangeExtension(dictation, ".xml"));
            File.WriteAllBytes(written, new byte[64]);
            File.Move(written, dictation);
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(folderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveController is FileListController));
            m_worklist.Run(() => { FunctionalityHandlers.refreshWithDSReload(); return 0; });
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveController is FileListController));
            string selected = m_worklist.Run(() =>
            {
                var list = (FileListController)MainGridController.ActiveController;
                list.SelectDictationRow(dictation);
                return list.SelectedDictationFileSpec;
            });
            Assert.Equal(dictation, selected, ignoreCase: true);
            return dictation;
        }

        /// <summary>Answers the folder dialog: the user picks the folder in its tree and presses OK.</summary>
        private static Action<Form> PickFolder(string folderID)
        {
            return form =>
            {
                Assert.IsType<FrmFolderInputTree>(form);
                string path = UserSettController.I.getFolderItem(folderID).Path;
                var tree = form.Controls.Find("tree", true).OfType<WorklistTree>().Single();
                PhysFolderNode node = Nodes(tree.Nodes).OfType<PhysFolderNode>().First(n => string.Equals(n.FolderPath, path, StringComparison.OrdinalIgnoreCase));
                node.Selected = true;
                ((Button)form.AcceptButton).PerformClick();
            };
        }

        private static IEnumerable<UltraTreeNode> Nodes(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                yield return node;
                foreach (UltraTreeNode child in Nodes(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>Copy and Move to folder: the folder dialog lists the user's folders; the one chosen is where the dictation goes.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CopyOrMoveToFolder_AsksForTheFolder_AndCopiesThere(bool move)
        {
            string dictation = OwnDictation(StartedWorklist.DictationsFolderID);
            var seen = m_worklist.Run(() => Click(MainToolbarInitHelper.MNU_EDIT_TOP, move ? FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER : FunctionalityID.MNU_EDIT_COPY_TO_FOLDER,
                PickFolder(StartedWorklist.OtherFolderID), progress => { }));
            Assert.Equal("FrmFolderInputTree: " + (move ? WLStrings.FORM_TITLE_MOVE_TO_FOLDER : WLStrings.FORM_TITLE_COPY_TO_FOLDER), seen[0]);
            Assert.Equal("FrmProgressWindow: " + (move ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING), seen[1]);
        }

        [Fact]
        public void ChangeState_SetsTheStateTheUserChose()
        {
            string dictation = OwnDictation(StartedWorklist.DictationsFolderID);
            enDictationState chosen = enDictationState.None;
            var seen = m_worklist.Run(() => Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_CHANGE_STATE,
                form =>
                {
                    RadioButton option = form.Controls.Find("panRadioButtons", true).Single().Controls.OfType<RadioButton>().First();
                    chosen = ((DictationStateOption)option.Tag).State;
                    option.PerformClick();
                    // OK asks for confirmation in a window of its own: clicked once this answer has returned
                    form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
                },
                confirm => confirm.DialogResult = DialogResult.OK));
            Assert.StartsWith("FrmDictationStates: ", seen[0]);
            Assert.Equal(2, seen.Count);
            Assert.Equal(chosen, DictContWrapper.getDictationPropertyObject(dictation).State);
        }

        [Fact]
        public void SendNow_ShowsTheDeliveryProgress()
        {
            m_worklist.Run(() =>
            {
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPProfiles,
                    XMLProfileListHelper.toBase64(new ProfileCollection { new FTPProfile { ProfileName = "Typing pool" } }), true);
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPActiveProfileID, "Typing pool", true);
                Assert.Empty(Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_SEND_NOW));
                Assert.True(Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Visible);
                return 0;
            });
            // the delivery's steps, the last one its end, listed under their captions
            Func<UltraGrid> steps = () => Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Controls.OfType<UltraGrid>().Single();
            Assert.True(m_worklist.WaitFor(() => !DeliveryController.I.IsDeliveryRunning && steps().Rows
                .Any(row => (string)row.Cells["PRG_STEPNAME"].Value == WLStrings.DELIVERY_STEP_FINISHED)));
            m_worklist.Run(() =>
            {
                Assert.Equal("Step", steps().DisplayLayout.Bands[0].Columns["PRG_STEPNAME"].Header.Caption);
                FrmDeliveryProgress progress = Application.OpenForms.OfType<FrmDeliveryProgress>().Single();
                progress.Close();
                Assert.False(progress.Visible);
                return 0;
            });
        }
    }
}
