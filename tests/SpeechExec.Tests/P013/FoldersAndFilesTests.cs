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

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The started Worklist's folders, list and dictation files, run through its own tools on dictations made for the run.
    /// </summary>
    [Collection("Lib user folders")]
    public class FoldersAndFilesTests : IClassFixture<StartedWorklist>
    {
        private readonly StartedWorklist m_worklist;

        public FoldersAndFilesTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>Selects the folder in the tree once its dictations are loaded; the file names the list then shows, once they hold the name.</summary>
        private string[] ListedAfterSelecting(string folderID, string name)
        {
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(folderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            m_worklist.WaitFor(() => Listed().Contains(name));
            return m_worklist.Run(Listed);
        }

        private static string[] Listed()
        {
            return MainGridController.ActiveGrid.Rows.Cast<UltraGridRow>()
                .Select(row => Path.GetFileName(((DSFILELIST.DICTATIONRow)((DataRowView)row.ListObject).Row).FILESPEC)).ToArray();
        }

        /// <summary>A dictation of its own in the folder: its sound file and its property file with the given properties.</summary>
        private static string Dictation(string folder, string name, params string[] idsAndValues)
        {
            string sound = Path.Combine(folder, name);
            File.WriteAllBytes(sound, new byte[64]);
            string properties = "";
            for (int i = 0; i < idsAndValues.Length; i += 2)
                properties += "<DictationProperties><PropertyIdentifier>" + idsAndValues[i] + "</PropertyIdentifier><PropertyValue>" + idsAndValues[i + 1] + "</PropertyValue></DictationProperties>";
            File.WriteAllText(Path.ChangeExtension(sound, ".xml"), "<NewDataSet>" + properties + "</NewDataSet>");
            return sound;
        }

        [Fact]
        public void ANewUsersDefaultFolder_ListsItsDictations_AndShowsOnesAddedLater()
        {
            string folder = m_worklist.Run(() => UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_SUSPENDED_FOLDER));
            string folderID = m_worklist.Run(() => UserSettController.I.getFolderItem(FolderType.AUTH_SUSPENDED_FOLDER).ID);
            Assert.NotEqual(folder.ToLower(), folder);
            string first = Path.GetFileName(Dictation(folder, "Letter " + Guid.NewGuid().ToString("N") + ".wav", "LastUserName", "JS"));
            Assert.Contains(first, ListedAfterSelecting(folderID, first));
            string second = Path.GetFileName(Dictation(folder, "Memo " + Guid.NewGuid().ToString("N") + ".wav", "LastUserName", "JS"));
            Assert.True(m_worklist.WaitFor(() => Listed().Contains(second)));
        }

        [Fact]
        public void ADictationWhosePropertiesLackItsLastUser_IsListed()
        {
            string folder = m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path);
            string name = Path.GetFileName(Dictation(folder, "nolastuser.wav", "Author", "JS"));
            Assert.Contains(name, ListedAfterSelecting(StartedWorklist.OtherFolderID, name));
        }

        [Fact]
        public void TheManualDpmPath_IsDownloadedIntoTheFinishedFolder_WhenItAppears()
        {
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
                    answers = new ModalAnswers();
                    return 0;
                });
                string staging = manual + "-staging";
                Directory.CreateDirectory(staging);
                Dictation(staging, "dpm0001.wav", "Author", "JS");
                Directory.Move(staging, manual);
                string finished = m_worklist.Run(() => UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER));
                Assert.True(m_worklist.WaitFor(() => Directory.GetFiles(finished, "dpm0001.wav", SearchOption.AllDirectories).Length == 1));
                Assert.All(m_worklist.Run(() => answers.Seen), seen => Assert.StartsWith("FrmProgressWindow", seen));
            }
            finally
            {
                m_worklist.Run(() => { DPMPathWatcher.I.Stop(); answers?.Dispose(); return 0; });
                Directory.Delete(manual, true);
            }
        }
    }
}
