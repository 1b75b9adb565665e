using System;
using System.ComponentModel;
using SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    /// <summary>
    /// The online recognition window's view model: it turns the toolbar's and the SpeechMike's recorder actions into
    /// the next recognition state (OnlineViewModelStateHelper's transition table), and takes the state the engine
    /// reports as its current state.
    /// </summary>
    public class OnlineViewModel : Component
    {
        private readonly OnlineViewModelStateHelper _stateHelper = new OnlineViewModelStateHelper();

        public event EventHandler EnableSpeechMikeSupport;
        public event EventHandler DisableSpeechMikeSupport;
        public event EventHandler PreviewStopRecord;
        public event TemplatedVoidDelegate<bool> SpeechMikeLedOnOff;

        /// <summary>The state the recognition is in.</summary>
        public RecognitionState CurrentState { get; private set; } = RecognitionState.Stopped;

        /// <summary>The state asked for and not yet reported by the engine (None when there is none).</summary>
        public RecognitionState NextState { get; private set; } = RecognitionState.None;

        /// <summary>The state the engine last reported.</summary>
        public RecognitionState DragonState { get; private set; } = RecognitionState.Stopped;

        /// <summary>True when the document may not be dictated into.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>A recorder action from the SpeechMike.</summary>
        public void ProcessSpeechMikeAction(RecorderToolbarItems action, bool isRecordStandbyEnabled)
        {
            Trace.LogEnter("OnlineViewModel", "ProcessSpeechMikeAction", "{0}, {1}", action, isRecordStandbyEnabled);
            RequestState(_stateHelper.GetNextState(action, this, DragonState, true, isRecordStandbyEnabled));
        }

        /// <summary>A recorder action from the toolbar.</summary>
        public void ProcessToolbarAction(RecorderToolbarItems action)
        {
            Trace.LogEnter("OnlineViewModel", "ProcessToolbarAction", "{0}", action);
            RequestState(_stateHelper.GetNextState(action, this, DragonState, false, false));
        }

        /// <summary>The engine reports its state; an accepted one becomes the current state.</summary>
        public void OnDragonStateChanged(RecognitionState dragonState)
        {
            Trace.LogEnter("OnlineViewModel", "OnDragonStateChanged", "{0}", dragonState);
            DragonState = dragonState;
            RecognitionState accepted = _stateHelper.GetNextStateForDragonEvent(dragonState);
            if (accepted == RecognitionState.None)
                return;
            // Record standby is the view model's own state: it is taken once the engine has stopped.
            ChangeState(accepted == RecognitionState.Stopped && NextState == RecognitionState.RecStandby ? RecognitionState.RecStandby : accepted);
        }

        private void RequestState(RecognitionState newState)
        {
            if (newState == RecognitionState.None || newState == CurrentState)
                return;

            if (_stateHelper.IsStopNeeded(CurrentState, newState, DragonState))
                PreviewStopRecord?.Invoke(this, EventArgs.Empty);

            NextState = newState;
            // Stopped <-> RecStandby: the engine stays stopped and reports nothing, so the state changes now.
            if (_stateHelper.IsOnlyUIStateChange(CurrentState, newState))
                ChangeState(newState);
        }

        private void ChangeState(RecognitionState newState)
        {
            ActionsBeforeViewModelStateChange actions = _stateHelper.GetActionsBeforeViewModelStateChange(CurrentState, newState);
            if ((actions & ActionsBeforeViewModelStateChange.EnableSpeechMikeSupport) != 0)
                EnableSpeechMikeSupport?.Invoke(this, EventArgs.Empty);
            if (newState == RecognitionState.Rewinding || newState == RecognitionState.FastForwarding)
                DisableSpeechMikeSupport?.Invoke(this, EventArgs.Empty);

            CurrentState = newState;
            if (NextState == newState)
                NextState = RecognitionState.None;
            SpeechMikeLedOnOff?.Invoke(newState == RecognitionState.Recording);
        }
    }
}
