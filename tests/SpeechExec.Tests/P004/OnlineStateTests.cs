/*
 * Tests the online view model and its transition helper on their own, with no window and no
 * engine. A recorder or toolbar action only sets NextState; CurrentState moves only when
 * OnDragonStateChanged reports the engine's state, so each test makes its calls in that order. The
 * helper tests call GetNextState, GetNextStateForDragonEvent and IsStopNeeded directly, giving
 * them a model put into a chosen state through ViewModelIn.
 */
using System.Collections.Generic;
using SpeechExec.Recognition.Settings.UI.Enums;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The online view model: recorder actions become requested states, the engine's reports become the current state.</summary>
    public class OnlineViewModelTests
    {
        /// <summary>
        /// Rec asks for Recording but leaves CurrentState at Stopped. The engine's report then
        /// makes Recording current, clears NextState to None and raises the LED event once with
        /// true.
        /// </summary>
        [Fact]
        public void SpeechMikeRecordStartsRecordingOnceTheEngineReportsIt()
        {
            var vm = new OnlineViewModel();
            var leds = new List<bool>();
            // Collects each LED value in order, so both the count and the values can be compared.
            vm.SpeechMikeLedOnOff += on => leds.Add(on);

            vm.ProcessSpeechMikeAction(RecorderToolbarItems.Rec, false);
            Assert.Equal(RecognitionState.Recording, vm.NextState);
            Assert.Equal(RecognitionState.Stopped, vm.CurrentState);

            // The engine's report completes the pending request.
            vm.OnDragonStateChanged(RecognitionState.Recording);
            Assert.Equal(RecognitionState.Recording, vm.CurrentState);
            Assert.Equal(RecognitionState.None, vm.NextState);
            Assert.Equal(new[] { true }, leds);
        }

        [Fact]
        public void StopInRecordStandbyModeStopsTheEngineAndThenStandsBy()
        {
            var vm = new OnlineViewModel();
            int stops = 0;
            vm.PreviewStopRecord += (s, e) => stops++;
            // Puts the model into Recording with the same two calls as the first test, so Stop
            // acts on a running recording.
            vm.ProcessSpeechMikeAction(RecorderToolbarItems.Rec, false);
            vm.OnDragonStateChanged(RecognitionState.Recording);

            // With true as the second argument, Stop raises PreviewStopRecord exactly once and
            // asks for RecStandby instead of Stopped.
            vm.ProcessSpeechMikeAction(RecorderToolbarItems.Stop, true);
            Assert.Equal(1, stops);
            Assert.Equal(RecognitionState.RecStandby, vm.NextState);

            // The engine reports Stopped, yet the requested RecStandby is what becomes current.
            vm.OnDragonStateChanged(RecognitionState.Stopped);
            Assert.Equal(RecognitionState.RecStandby, vm.CurrentState);
        }

        [Fact]
        public void LeavingFastForwardEnablesTheSpeechMikeAgain()
        {
            var vm = new OnlineViewModel();
            int enabled = 0, disabled = 0;
            vm.EnableSpeechMikeSupport += (s, e) => enabled++;
            vm.DisableSpeechMikeSupport += (s, e) => disabled++;

            // Entering FastForwarding disables SpeechMike support and moving on to Stopped enables
            // it again, each exactly once.
            vm.OnDragonStateChanged(RecognitionState.FastForwarding);
            vm.OnDragonStateChanged(RecognitionState.Stopped);

            Assert.Equal(1, disabled);
            Assert.Equal(1, enabled);
        }

        [Fact]
        public void AReadOnlyDocumentIsNotRecordedInto()
        {
            var vm = new OnlineViewModel { IsReadOnly = true };

            // On a read-only model a toolbar Rec makes no request, so NextState stays None.
            vm.ProcessToolbarAction(RecorderToolbarItems.Rec);

            Assert.Equal(RecognitionState.None, vm.NextState);
        }
    }

    /// <summary>The transition table of the online view model.</summary>
    public class OnlineViewModelStateHelperTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh helper.
        /// </summary>
        private readonly OnlineViewModelStateHelper _helper = new OnlineViewModelStateHelper();

        [Theory]
        [InlineData(RecognitionState.Stopped, RecognitionState.RecStandby)]
        [InlineData(RecognitionState.Playing, RecognitionState.RecStandby)]
        [InlineData(RecognitionState.Recording, RecognitionState.Stopped)]
        public void SpeechMikeRecordTogglesRecordStandby(RecognitionState current, RecognitionState expected)
        {
            var vm = ViewModelIn(current);

            // SpeechMike Rec with both flags true: Stopped or Playing goes to RecStandby, while
            // Recording goes to Stopped.
            Assert.Equal(expected, _helper.GetNextState(RecorderToolbarItems.Rec, vm, current, true, true));
        }

        [Fact]
        public void ToolbarPlayPauseTogglesPlayback()
        {
            // Toolbar PlayPause with both flags false toggles between Stopped and Playing.
            Assert.Equal(RecognitionState.Playing, _helper.GetNextState(RecorderToolbarItems.PlayPause, ViewModelIn(RecognitionState.Stopped), RecognitionState.Stopped, false, false));
            Assert.Equal(RecognitionState.Stopped, _helper.GetNextState(RecorderToolbarItems.PlayPause, ViewModelIn(RecognitionState.Playing), RecognitionState.Playing, false, false));
        }

        [Fact]
        public void OnlyTheEnginesRecorderStatesAreAccepted()
        {
            // Engine events pass through only for recorder states. Playing is kept, while
            // RecStandby and WaitingForReco map to None.
            Assert.Equal(RecognitionState.Playing, _helper.GetNextStateForDragonEvent(RecognitionState.Playing));
            Assert.Equal(RecognitionState.None, _helper.GetNextStateForDragonEvent(RecognitionState.RecStandby));
            Assert.Equal(RecognitionState.None, _helper.GetNextStateForDragonEvent(RecognitionState.WaitingForReco));
        }

        [Theory]
        [InlineData(RecognitionState.Recording, RecognitionState.RecStandby, RecognitionState.Recording, true)]
        [InlineData(RecognitionState.RecStandby, RecognitionState.Recording, RecognitionState.Stopped, false)]
        [InlineData(RecognitionState.Playing, RecognitionState.Recording, RecognitionState.Playing, true)]
        [InlineData(RecognitionState.Stopped, RecognitionState.Playing, RecognitionState.Stopped, false)]
        public void TheEngineIsStoppedOnlyWhileItRuns(RecognitionState current, RecognitionState next, RecognitionState engine, bool expected)
        {
            // In every row the result follows the engine state alone. It is true when the engine
            // is Recording or Playing and false when it is Stopped, whatever current and next are;
            // for example, Recording → RecStandby with the engine Recording gives true.
            Assert.Equal(expected, _helper.IsStopNeeded(current, next, engine));
        }

        /// <summary>
        /// The helper takes the model as well as the state, so the model is given that CurrentState
        /// by reporting it as an engine event.
        /// </summary>
        private static OnlineViewModel ViewModelIn(RecognitionState state)
        {
            var vm = new OnlineViewModel();
            vm.OnDragonStateChanged(state);
            return vm;
        }
    }
}
