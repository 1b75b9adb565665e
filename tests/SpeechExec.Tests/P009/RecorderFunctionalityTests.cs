/*
 * Checks the rules RecorderFunctionality gives for enabling recorder actions, from the audio
 * state, file name and read-only flag carried by each args object. While recording or playing,
 * only stop is on. Open needs a closed recorder and a non-empty name, and a read-only file can be
 * played but not recorded, saved or marked. Marking needs a stopped or paused state with the first
 * flag set and forced append off. Finish is allowed within 500 ms of the end when the position is
 * checked.
 */
using SpExec.Functionality.Execution;
using SpExec.Functionality.Recorder;
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Types.Audio;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.P009
{
    public class RecorderFunctionalityTests
    {
        /// <summary>
        /// Any non-empty name will do; no file of that name is created or read.
        /// </summary>
        private const string File = "dictation.dss";

        // The recorder window asks a new instance for each rule, as here.
        private static RecorderFunctionality Rules => ObjectFactory.GetInstance<RecorderFunctionality>(true);

        [Fact]
        public void WhileRecordingOrPlayingOnlyStopIsEnabled()
        {
            foreach (var state in new[] { AudioState.Record, AudioState.Playback })
            {
                Assert.True(Rules.IsStopEnabled(new RecordCanExecuteArgs(File, state)));
                Assert.False(Rules.IsPlaybackEnabled(new RecordCanExecuteArgs(File, state)));
                // The third argument is the read-only flag, false here, so the state alone
                // disables record.
                Assert.False(Rules.IsRecordEnabled(new RecordCanExecuteArgs(File, state, false)));
                Assert.False(Rules.IsFastForwardEnabled(new RecordCanExecuteArgs(File, state)));
            }
            Assert.True(Rules.IsPlaybackEnabled(new RecordCanExecuteArgs(File, AudioState.Stop)));
            Assert.True(Rules.IsRecordEnabled(new RecordCanExecuteArgs(File, AudioState.Stop, false)));
            // Close disables stop too, so stop is on only while something runs.
            Assert.False(Rules.IsStopEnabled(new RecordCanExecuteArgs(File, AudioState.Close)));
            // A null file name disables play even in Stop.
            Assert.False(Rules.IsPlaybackEnabled(new RecordCanExecuteArgs(null, AudioState.Stop)));
        }

        [Fact]
        public void OpenNeedsAClosedRecorderAndAFileName()
        {
            Assert.True(Rules.IsOpenEnabled(new OpenCanExecuteArgs(AudioState.Close, File)));
            // An empty name counts as no name.
            Assert.False(Rules.IsOpenEnabled(new OpenCanExecuteArgs(AudioState.Close, "")));
            Assert.False(Rules.IsOpenEnabled(new OpenCanExecuteArgs(AudioState.Stop, File)));
        }

        [Fact]
        public void AReadOnlyFileCanBePlayedButNotRecordedSavedOrMarked()
        {
            Assert.False(Rules.IsRecordEnabled(new RecordCanExecuteArgs(File, AudioState.Stop, true)));
            Assert.False(Rules.IsSaveEnabled(new RecordCanExecuteArgs(AudioState.Stop, true)));
            // The second argument, read-only, is true; everything else allows marking, so that
            // flag alone turns it off.
            Assert.False(Rules.IsMarkingEnabled(new RecordModeChangeCanExecuteArgs(true, true, AudioState.Stop, false)));
            Assert.True(Rules.IsPlaybackEnabled(new RecordCanExecuteArgs(File, AudioState.Stop, true)));
        }

        [Fact]
        public void MarkingOnlyInAStoppedOrPausedRecorderWithoutForcedAppend()
        {
            foreach (var state in new[] { AudioState.Stop, AudioState.Pause, AudioState.RecordPause, AudioState.AppendPaused, AudioState.OpenedRecording })
                Assert.True(Rules.IsMarkingEnabled(new RecordModeChangeCanExecuteArgs(true, false, state, false)));
            foreach (var state in new[] { AudioState.Record, AudioState.Playback, AudioState.Close })
                Assert.False(Rules.IsMarkingEnabled(new RecordModeChangeCanExecuteArgs(true, false, state, false)));
            // With the first argument false, marking is off even in Stop; the next line shows the
            // same for the forced-append flag.
            Assert.False(Rules.IsMarkingEnabled(new RecordModeChangeCanExecuteArgs(false, false, AudioState.Stop, false)));
            Assert.False(Rules.IsMarkingEnabled(new RecordModeChangeCanExecuteArgs(true, false, AudioState.Stop, true)));
        }

        [Fact]
        public void FinishOnlyWithinHalfASecondOfTheEndWhenThePositionCounts()
        {
            // 9500 of 10000 ms is exactly 500 ms from the end and passes, while 9499 is 501 ms
            // away and fails, so the bound is inclusive.
            Assert.True(Rules.IsFinishEnabled(new FinishCanExecuteArgs { ShouldCheckSoundPosition = true, SoundPosition = 9500, SoundLength = 10000 }));
            Assert.False(Rules.IsFinishEnabled(new FinishCanExecuteArgs { ShouldCheckSoundPosition = true, SoundPosition = 9499, SoundLength = 10000 }));
            // Without the position check, finish is allowed even at position 0.
            Assert.True(Rules.IsFinishEnabled(new FinishCanExecuteArgs { ShouldCheckSoundPosition = false, SoundPosition = 0, SoundLength = 10000 }));
        }
    }
}
