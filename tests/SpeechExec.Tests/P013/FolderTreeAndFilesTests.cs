using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's folder tree and the user's dictation files, through the tools of its menus.</summary>
    [Collection("Lib user folders")]
    public class FolderTreeAndFilesTests : IClassFixture<StartedWorklist>
    {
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
            m_worklist.Run(() =>
            {
                foreach (SettingID setting in settings)
                    UserSettController.I.setItem(new BoolSettingItem(setting, "true"), false, true);
                return 0;
            });
        }

        private string[] Subfolders(PhysFolderNode node)
        {
            return m_worklist.Run(() => node.Nodes.OfType<PhysFolderNode>().Select(n => n.FolderPath.TrimEnd('/', '\\')).ToArray());
        }

        [Fact]
        public void CreateSubfolder_ShowsTheNewFolderInTheTree()
        {
            PhysFolderNode folder = SelectedFolder(StartedWorklist.OtherFolderID);
            Assert.Empty(Subfolders(folder));
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FOLDER_TOP, FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER));
            string created = Directory.GetDirectories(folder.FolderPath).Single();
            Assert.Equal(new[] { created }, Subfolders(folder));
        }

        [Fact]
        public void DeleteFolder_RemovesTheFolderFromTheTree()
        {
            string doomed = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.EmptyFolderID).Path), "Old letters");
            Directory.CreateDirectory(doomed);
            Allow(SettingIDs.WL_AllowAuthorToDeleteDictManually, SettingIDs.WL_AllowToDeleteDictManuallyAll);
            PhysFolderNode parent = SelectedFolder(StartedWorklist.EmptyFolderID);
            m_worklist.Run(() => parent.Nodes.OfType<PhysFolderNode>().Single().Selected = true);
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FOLDER_TOP, FunctionalityID.MNU_FOLDER_DELETE,
                new Dictionary<string, Action<Form>> { ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.OK }));
            Assert.Single(seen);
            Assert.False(Directory.Exists(doomed));
            Assert.Empty(Subfolders(parent));
        }
    }
}
