/*
 * Tests the list and the DPM download on one shared Worklist. Dictations are written straight into
 * the watched folders, and the tests wait for the list or the finished folder to catch up. A
 * separate class checks that a second start of the Worklist keeps the folder tree as the first
 * start left it. Each dictation is a 64-byte sound plus a property XML built from identifier and
 * value pairs. The DPM test points the watcher at a manual path on the UI thread and makes that
 * folder appear in one move.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.DPMPathWatcher;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The started Worklist's folders, list and dictation files, run through its own tools on dictations made for the run.
    /// </summary>
    [Collection("Lib user folders")]
    public class FoldersAndFilesTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// Created once by xUnit and shared by all tests of the class.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public FoldersAndFilesTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>The folder of the tree node, once the start has loaded and watches it.</summary>
        private string LoadedFolder(string folderID)
        {
            // Polls until the folder is watched, then reads its path from the tree node on the UI
            // thread.
            Assert.True(m_worklist.WaitFor(() => FolderDSManager.I.getWatchedFolderDS(folderID) != null));
            return m_worklist.Run(() => ((PhysFolderNode)FolderTreeController.getNode(folderID)).FolderPath);
        }

        /// <summary>Selects the folder in the tree; the file names the list then shows, once they hold the name.</summary>
        private string[] ListedAfterSelecting(string folderID, string name)
        {
            m_worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            // The wait's result is ignored: the list is returned either way, and the caller's
            // Contains assertion reports a missing name.
            m_worklist.WaitFor(() => Listed().Contains(name));
            return m_worklist.Run(Listed);
        }

        private static string[] Listed()
        {
            // File names only, taken from each row's FILESPEC.
            return MainGridController.ActiveGrid.Rows.Cast<UltraGridRow>()
                .Select(row => Path.GetFileName(((DSFILELIST.DICTATIONRow)((DataRowView)row.ListObject).Row).FILESPEC)).ToArray();
        }

        /// <summary>A dictation of its own in the folder: its sound file and its property file with the given properties.</summary>
        private static string Dictation(string folder, string name, params string[] idsAndValues)
        {
            string sound = Path.Combine(folder, name);
            File.WriteAllBytes(sound, new byte[64]);
            string properties = "";
            // Pairs are read two at a time, so an odd number of arguments throws; ("LastUserName",
            // "JS") gives one DictationProperties element.
            for (int i = 0; i < idsAndValues.Length; i += 2)
                properties += "<DictationProperties><PropertyIdentifier>" + idsAndValues[i] + "</PropertyIdentifier><PropertyValue>" + idsAndValues[i + 1] + "</PropertyValue></DictationProperties>";
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"), "<NewDataSet>" + properties + "</NewDataSet>");
            return sound;
        }

        [Fact]
        public void ANewUsersDefaultFolder_ListsItsDictations_AndShowsOnesAddedLater()
        {
            // The folder used is whichever folder the user settings give for the suspended type,
            // not a fixed ID.
            string folderID = m_worklist.Run(() => UserSettController.I.getFolderItem(FolderType.AUTH_SUSPENDED_FOLDER).ID);
            string folder = LoadedFolder(folderID);
            // The path must not be all lower case, so it keeps its letters' case as loaded.
            Assert.NotEqual(folder.ToLower(), folder);
            // A GUID in the name keeps it apart from files an earlier test or run left in this
            // folder.
            string first = Path.GetFileName(Dictation(folder, "Letter " + Guid.NewGuid().ToString("N") + ".wav", "LastUserName", "JS"));
            Assert.Contains(first, ListedAfterSelecting(folderID, first));
            string second = Path.GetFileName(Dictation(folder, "Memo " + Guid.NewGuid().ToString("N") + ".wav", "LastUserName", "JS"));
            // Added after the folder is selected, the second file must appear without another
            // selection.
            Assert.True(m_worklist.WaitFor(() => Listed().Contains(second)));
        }

        [Fact]
        public void ADictationWhosePropertiesLackItsLastUser_IsListed()
        {
            string folder = LoadedFolder(StartedWorklist.OtherFolderID);
            // Only Author is given, with no LastUserName, and the dictation must still be listed.
            string name = Path.GetFileName(Dictation(folder, "nolastuser.wav", "Author", "JS"));
            Assert.Contains(name, ListedAfterSelecting(StartedWorklist.OtherFolderID, name));
        }

        [Fact]
        public void TheManualDpmPath_IsDownloadedIntoTheFinishedFolder_WhenItAppears()
        {
            // A unique path that does not exist yet, so the watcher sees it appear.
            string manual = Path.Combine(Path.GetTempPath(), "se-manualdpm-" + Guid.NewGuid().ToString("N"));
            ModalAnswers answers = null;
            try
            {
                m_worklist.Run(() =>
                {
                    // what Preferences' OK does with the DPM page's manual path
                    UserSettController.I.setItem(new BoolSettingItem(SettingIDs.DPM_AutoDownloadEnabled, "true"), false, true);
                    UserSettController.I.setItem(new BoolSettingItem(SettingIDs.DPM_AssignPathAutomaticallyEnabled, "false"), false, true);
                    UserSettController.I.setItem(new StringSettingItem(SettingIDs.DPM_ManuallyAssignedPath, manual), false, true);
                    DPMPathWatcher.I.DPMPath = manual;
                    DPMPathWatcher.I.Start();
                    // Created on the UI thread; its Seen list is read below for the forms that
                    // opened.
                    answers = new ModalAnswers();
                    return 0;
                });
                // The dictation is built in a sibling staging folder and moved in whole, so the
                // manual path appears already holding it.
                string staging = manual + "-staging";
                Directory.CreateDirectory(staging);
                Dictation(staging, "dpm0001.wav", "Author", "JS");
                Directory.Move(staging, manual);
                string finished = m_worklist.Run(() => UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER));
                // Searched recursively, since the test does not fix the subfolder the download
                // writes into.
                Assert.True(m_worklist.WaitFor(() => Directory.GetFiles(finished, "dpm0001.wav", SearchOption.AllDirectories).Length == 1));
                // the progress windows and the download's closing notice, which comes after the files (answered, it lets the window close at the end)
                Assert.True(m_worklist.WaitFor(() => answers.Seen.Exists(seen => seen.StartsWith("FrmDPMDLPartFinished:"))));
                // Apart from progress windows and the closing notice, no other form may have
                // opened.
                Assert.All(m_worklist.Run(() => answers.Seen.ToArray()), seen => Assert.Matches("^(FrmProgressWindow|FrmDPMDLPartFinished):", seen));
            }
            finally
            {
                // Runs even on failure: it stops the watcher and disposes the answers on the UI
                // thread, then removes the manual folder.
                m_worklist.Run(() => { DPMPathWatcher.I.Stop(); answers?.Dispose(); return 0; });
                Directory.Delete(manual, true);
            }
        }
    }

    /// <summary>The Worklist started twice for one user in the same run, as a user starts it again; the first hides the folder tree.</summary>
    [Collection("Lib user folders")]
    public class WorklistSecondStartTests
    {
        [Fact]
        public void TheSecondStart_ReachesTheMainWindowWithTheFolderTreeAsTheFirstLeftIt()
        {
            // One user folder for both starts, deleted at the end.
            string userFolder = Path.Combine(Path.GetTempPath(), "se-wlsecond-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var first = new StartedWorklist(userFolder, false))
                {
                    // Clicks the View tree tool, which the next line expects to hide the folder
                    // tree.
                    first.Run(() => { first.Form.ToolbarMan.Tools[FunctionalityID.MNU_VIEW_TREE.ID].PerformClick(); return 0; });
                    Assert.False(first.Run(() => first.Form.FolderTree.Visible));
                }
                using (var second = new StartedWorklist(userFolder, false))
                    Assert.Equal(new[] { true, false }, second.Run(() => new[] { second.Form.Visible, second.Form.FolderTree.Visible }));
            }
            finally
            {
                Directory.Delete(userFolder, true);
            }
        }
    }
}
