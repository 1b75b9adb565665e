/*
 * Starts the Worklist with particular user settings and checks two moments in its life: the
 * automatic update check while the main window first shows, and File › Exit. Each test builds and
 * disposes its own StartedWorklist rather than sharing a fixture, because Exit ends that program's
 * window thread and a shared instance would not survive it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>What the Worklist does when its main window first shows, and File › Exit, each on a Worklist started for it.</summary>
    [Collection("Lib user folders")]
    public class StartAndExitTests
    {
        [Fact]
        public void TheStart_ChecksForUpdates_WhenTheUsersAutomaticCheckIsOn()
        {
            // A fresh folder name on each run means the offered file never meets one left by an
            // earlier run; finally deletes the folder with its contents.
            string offered = Path.Combine(Path.GetTempPath(), "se-updates-" + Guid.NewGuid().ToString("N"));
            string name = "Zentevik.GALNENIA.SpeechExec.Worklist_99.1.exe";
            Directory.CreateDirectory(offered);
            File.WriteAllText(Path.Combine(offered, name), "the newer version");
            // The variable names the folder holding the offered file; finally clears it before
            // deleting the folder, so later tests start without it.
            Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", offered);
            try
            {
                // the check runs on its own (its progress window closes by itself): the user is asked whether to download the
                // newer version, and declines
                var questions = new List<string>();
                // Every modal window passed to this handler while the main window first shows
                // comes through here; only message boxes are recorded by their title and answered
                // No, and this handler does nothing to other windows.
                Action<Form> answer = window =>
                {
                    if (window.GetType().Name != "MessageBoxForm")
                        return;
                    questions.Add(window.Text);
                    window.DialogResult = DialogResult.No;
                };
                // The settings callback turns the user's automatic check on before the start, and
                // the same handler is passed three times as answers for windows opened at show
                // time.
                using (var worklist = new StartedWorklist(settings => settings.setItem(SettingIDs.UPD_CheckAutoForSpeechexecEnabled, "true"), answer, answer, answer))
                    Assert.True(worklist.Run(() => worklist.Form.Visible));
                // Exactly one question is expected, titled with the checking-for-updates caption.
                Assert.Equal(new[] { WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES }, questions);
                // Declining must leave nothing under the offered file name in the temp folder.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), name)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("UPDATE_STANDIN_FOLDER", null);
                Directory.Delete(offered, true);
            }
        }

        [Fact]
        public void FileExit_FlushesTheTelemetryAndEndsTheProgram()
        {
            using (var worklist = new StartedWorklist())
            {
                // The task from before the click is kept, so the NotSame check can prove that Exit
                // started a flush of its own.
                Task flushingBefore = FunctionalityHandlers.TelemetryFlushingTask;
                SettingsCommandsTests.Click(worklist, MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_EXIT_APP);

                // WaitForEnd joins the window thread, which ends only after Application.Run
                // returns and deinitializeInstance has run.
                Assert.True(worklist.WaitForEnd());
                Assert.True(worklist.Form.IsDisposed);
                Assert.NotSame(flushingBefore, FunctionalityHandlers.TelemetryFlushingTask);
                // The new flush must finish within ten seconds, which rules out a flush that never
                // completes.
                Assert.True(FunctionalityHandlers.TelemetryFlushingTask.Wait(TimeSpan.FromSeconds(10)));
            }
        }
    }
}
