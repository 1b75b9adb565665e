using System.IO;
using System.Linq;
using SpExec.Functionality.Main;
using SpeechExec.Core.UI.WinForms.Forms;
using SpeechExec.Tests.WebDriveClient;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace SpeechExec.Tests.P013
{
    public partial class SpeechDriveWorklistTests
    {
        /// <summary>
        /// The user changes a listed dictation that another client changed meanwhile: the server refuses the user's upload, and
        /// the Worklist (a state change has no work of the user's to save) takes the server's version and says so.
        /// </summary>
        [Fact]
        public void AChangeOnBothClients_ShowsTheConflict_AndTheServersVersionIsTaken()
        {
            PhysFolderNode mine = Folder("My dictations");
            Assert.Equal(new string[] { null }, Configure(true, "dictate"));
            string dictation = Unique("both");
            OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, dictation, enDictationState.DictationFinished));
            Assert.True(ListShows(mine, MainFunctionality.Refresh, dictation));
            // the other client suspends it again, without the user's refresh
            OnServer(dictation, enDictationState.DictationSuspended);

            // the user sends it to the transcription service (the question's first choice) and closes the message that follows
            var seen = Click(MainFunctionality.WebDriveSendToTS, form =>
            {
                if (form is FrmTaskDialog question)
                    question.ExecuteButtonFunctionality(0);
                else if (form.GetType().Name == "MessageBoxForm")
                    form.Close();
            });

            Assert.Equal(new[] { nameof(FrmTaskDialog), "FrmProgressWindow", "MessageBoxForm" }, seen.Select(window => window.Split(':')[0]));
            Assert.Equal(enDictationState.DictationSuspended, SetStatus(Path.Combine(mine.FolderPath, dictation)));
        }
    }
}
