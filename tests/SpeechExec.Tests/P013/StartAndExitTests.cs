using System;
using System.Threading.Tasks;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>File › Exit, on a Worklist started for it.</summary>
    [Collection("Lib user folders")]
    public class StartAndExitTests
    {
        [Fact]
        public void FileExit_FlushesTheTelemetryAndEndsTheProgram()
        {
            using (var worklist = new StartedWorklist())
            {
                Task flushingBefore = FunctionalityHandlers.TelemetryFlushingTask;
                SettingsCommandsTests.Click(worklist, MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_EXIT_APP);

                Assert.True(worklist.WaitForEnd());
                Assert.True(worklist.Form.IsDisposed);
                Assert.NotSame(flushingBefore, FunctionalityHandlers.TelemetryFlushingTask);
                Assert.True(FunctionalityHandlers.TelemetryFlushingTask.Wait(TimeSpan.FromSeconds(10)));
            }
        }
    }
}
