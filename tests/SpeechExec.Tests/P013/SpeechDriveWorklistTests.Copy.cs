using System.IO;
using System.Linq;
using SpExec.Functionality.Main;
using SpExec.WebDrive.Client.ViewModels;
using SpeechExec.Tests.WebDriveClient;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    public partial class SpeechDriveWorklistTests
    {
        [Fact]
        public void CopyingADictationIntoAnotherSpeechDriveFolder_ReachesTheServer()
        {
            PhysFolderNode mine = Folder("My dictations"), inbox = Folder("Inbox");
            string copied = Unique("copied");
            OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, copied));
            Assert.True(ListShows(mine, MainFunctionality.Refresh, copied));
            // the user plays it, so its sound is downloaded (Edit › Copy takes the dictation's sound)
            Click(MainFunctionality.PlayDictation);
            Assert.True(m_worklist.WaitFor(() => File.Exists(Path.Combine(mine.FolderPath, copied))), "not downloaded");

            // Edit › Copy, then Edit › Paste in the other SpeechDrive folder
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY));
            m_worklist.Run(() => inbox.Selected = true);
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE));

            Assert.Equal(new[] { "FrmProgressWindow: " + WLStrings.PROGRESS_TITLE_COPYING }, seen);
            OtherClient(other =>
            {
                other.Use();
                string folder = other.FolderPath(SpeechDriveServerFixture.Inbox);
                var refreshed = new RefreshFolderVM(other.View).Refresh(new[] { folder }, true).Single();
                Assert.Contains(Path.Combine(folder, copied + ".xml"), refreshed.DownloadedFiles);
            });
        }
    }
}
