/*
 * Checks the state text and level of the recognition and correction volume meters. The recognition
 * meter keeps a level only while recording: any other state resets the level to zero, and later
 * writes stay at zero. A recognition state without a text of its own shows STOPPED. The correction
 * meter maps AudioState values to texts, with Playback giving an empty text.
 */
using SpExec.Recorder.Types.Audio;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The volume meters' state texts ("AUDIO_STATE_" + the state's name) and levels.</summary>
    public class VolumeMeterTests
    {
        [Fact]
        public void TheRecognitionMeterShowsTheStateAndLevelOnlyWhileRecording()
        {
            var vm = new RecognitionVolumeMeterVM { State = RecognitionState.Recording };
            vm.VolumeVM.Value = 40;
            Assert.Equal("RECORDING", vm.LocalizedStateText);
            Assert.Equal(40, vm.VolumeVM.Value);

            // Leaving Recording zeroes the level that was 40, and the write of 30 below is held at
            // 0.
            vm.State = RecognitionState.Playing;
            Assert.Equal("PLAYBACK", vm.LocalizedStateText);
            Assert.Equal(0, vm.VolumeVM.Value);
            vm.VolumeVM.Value = 30;
            Assert.Equal(0, vm.VolumeVM.Value);
        }

        [Fact]
        public void AStateWithoutTextShowsStoppedAndALongTextItsShortForm()
        {
            // PlaybackMoveForward has no text of its own, so STOPPED is shown, while
            // CorrectionCommandNotPossible shows its short form.
            Assert.Equal("STOPPED", new RecognitionVolumeMeterVM { State = RecognitionState.PlaybackMoveForward }.LocalizedStateText);
            Assert.Equal("NOT POSSIBLE", new RecognitionVolumeMeterVM { State = RecognitionState.CorrectionCommandNotPossible }.LocalizedStateText);
        }

        [Theory]
        [InlineData(AudioState.Stop, "STOPPED")]
        [InlineData(AudioState.Pause, "PAUSED")]
        [InlineData(AudioState.Record, "RECORDING")]
        [InlineData(AudioState.Playback, "")]
        public void TheCorrectionMeterShowsTheAudioState(AudioState state, string expected)
        {
            Assert.Equal(expected, new CorrectionVolumeMeterVM { State = state }.LocalizedStateText);
        }
    }
}
