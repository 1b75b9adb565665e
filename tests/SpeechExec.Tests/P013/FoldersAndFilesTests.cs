using System;
using System.IO;
using System.Linq;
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
                File.WriteAllBytes(Path.Combine(staging, "dpm0001.wav"), new byte[64]);
                File.WriteAllText(Path.Combine(staging, "dpm0001.xml"), "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier>"
                    + "<PropertyValue>JS</PropertyValue></DictationProperties></NewDataSet>");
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
