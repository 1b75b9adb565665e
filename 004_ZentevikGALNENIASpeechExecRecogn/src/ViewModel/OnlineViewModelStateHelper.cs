/*
 * Maps recorder actions to the next RecognitionState, with one transition table for toolbar clicks
 * and another for SpeechMike events; GetNextState picks the table from isSpeechMikeEvent. Both
 * tables read only the view model's CurrentState, NextState and IsReadOnly, plus, on the
 * SpeechMike path, the record standby flag and the recognizer's dragonState. RecognitionState.None
 * is the common result for "this action causes no transition". The remaining methods take a
 * current, proposed and recognizer state and answer narrower questions: whether a recognizer state
 * is accepted, whether audio must be stopped, which actions must run before the change, and
 * whether the UI should be updated.
 */
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using SpeechExec.Recognition.Settings.UI.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    /// <summary>
    /// Has no fields, so every answer depends only on the arguments passed in, and repeated calls
    /// with the same inputs give the same state.
    /// </summary>
    public class OnlineViewModelStateHelper
    {
        /// <summary>
        /// decides the next state based on the incoming action and the present state : State transitions for DRA/SP
        /// </summary>
        /// <param name="incomingAction">incoming action / event </param>
        /// <param name="viewModel">corresponding nuance viewmodel</param>
        /// <param name="dragonState">current dragon state</param>
        /// <param name="isSpeechMikeEvent">Is Speechmike action</param>
        /// <param name="isRecordStandbyEnabled">True, if record standby is enabled</param>
        /// <returns> corresponding next state based on the transition table</returns>
        public RecognitionState GetNextState(RecorderToolbarItems incomingAction, OnlineViewModel viewModel, RecognitionState dragonState,
            bool isSpeechMikeEvent, bool isRecordStandbyEnabled)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "GetNextState", "{0}, {1}", new object[] { isSpeechMikeEvent, isRecordStandbyEnabled });
            // isRecordStandbyEnabled only reaches the SpeechMike table. A toolbar Rec therefore
            // toggles straight between Recording and Stopped even when record standby is switched
            // on.
            return isSpeechMikeEvent ?
                 GetNextStateForSpeechMikeEvent(incomingAction, viewModel, dragonState, isRecordStandbyEnabled) :
                 GetNextStateForToolbarEvent(incomingAction, viewModel, dragonState);
        }

        /// <summary>
        /// Get next state for toolbar events.
        /// </summary>
        /// <param name="incomingAction">Incoming action.</param>
        /// <param name="viewModel">ViewModel.</param>
        /// <param name="dragonState">Dragon state.</param>
        /// <returns>Next state.</returns>
        public RecognitionState GetNextStateForToolbarEvent(RecorderToolbarItems incomingAction, OnlineViewModel viewModel, RecognitionState dragonState)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "GetNextStateForToolbarEvent");
            // Each case either returns a state or breaks. A break falls through to the final
            // return of None, so a blocked or unlisted action yields no transition.
            switch (incomingAction)
            {
                // Rec and Record are treated the same way.
                case RecorderToolbarItems.Rec:
                case RecorderToolbarItems.Record:
                    {
                        // This check comes before the IsReadOnly test, so a view model in
                        // RecStandbyAfterPlaying moves to Recording even when it is read-only.
                        if (viewModel.CurrentState == RecognitionState.RecStandbyAfterPlaying)
                        {
                            /*  In record standby, switch to recording always
                             */
                            return RecognitionState.Recording;
                        }

                        // Works as a toggle. With CurrentState Playing or Stopped the result is
                        // Recording, and with Recording it is Stopped. A read-only view model
                        // breaks and gets None.
                        if (!viewModel.IsReadOnly)
                        {
                            return viewModel.CurrentState != RecognitionState.Recording ?
                                RecognitionState.Recording :
                                RecognitionState.Stopped;
                        }
                    }
                    break;
                case RecorderToolbarItems.Stop:
                    {
                        // Pressing Stop while already Stopped yields None, so repeated Stop clicks
                        // cause no further transition.
                        if (viewModel.CurrentState != RecognitionState.Stopped)
                        {
                            return RecognitionState.Stopped;
                        }
                    }
                    break;
                case RecorderToolbarItems.RecordStandby:
                    {
                        // Only read-only is checked, not the current state, so RecordStandby is
                        // returned even if the view model is already in that state.
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.RecordStandby;
                        }
                    }
                    break;
                // Both rewind buttons map to the single Rewinding state.
                case RecorderToolbarItems.Rewind:
                case RecorderToolbarItems.FastRewind:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.Rewinding;
                        }
                    }
                    break;
                case RecorderToolbarItems.FastForward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.FastForwarding;
                        }
                    }
                    break;
                // The four playback speed and move actions each map to the state with the same
                // name and are blocked only by read-only.
                case RecorderToolbarItems.PlayBackSpeedDecrease:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackSpeedDecrease;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackSpeedIncrease:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackSpeedIncrease;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackMoveForward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackMoveForward;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackMoveBackward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackMoveBackward;
                        }
                    }
                    break;
                // Not gated by IsReadOnly, so a read-only document can still be played. Only
                // Playing turns into Stopped, and any other state, Recording included, turns into
                // Playing.
                case RecorderToolbarItems.PlayPause:
                    {
                        if (viewModel.CurrentState != RecognitionState.Playing)
                        {
                            return RecognitionState.Playing;
                        }

                        return RecognitionState.Stopped;
                    }
                // Toggle: the first press starts ScanningAfterRecording, and a second press while
                // in that state returns Stopped. ScanPlay below follows the same pattern with
                // ScanningAfterPlaying.
                case RecorderToolbarItems.ScanRec:
                    {
                        if (viewModel.CurrentState != RecognitionState.ScanningAfterRecording)
                        {
                            return RecognitionState.ScanningAfterRecording;
                        }
                        return RecognitionState.Stopped;
                    }
                case RecorderToolbarItems.ScanPlay:
                    {
                        if (viewModel.CurrentState != RecognitionState.ScanningAfterPlaying)
                        {
                            return RecognitionState.ScanningAfterPlaying;
                        }
                        return RecognitionState.Stopped;
                    }

            }

            // Reached by every break above and by actions with no case, for example PlayStop or
            // the scan-off actions coming from the toolbar.
            return RecognitionState.None;
        }

        /// <summary>
        /// Get the next state for the events sent from Speechmike.
        /// </summary>
        /// <param name="incomingAction">RecorderToolbarItems</param>
        /// <param name="viewModel">OnlineViewModel</param>
        /// <param name="dragonState">RecognitionState</param>
        /// <param name="isRecordStandbyEnabled">If record standby is enabled.</param>
        /// <returns>Next state</returns>
        public RecognitionState GetNextStateForSpeechMikeEvent(RecorderToolbarItems incomingAction, OnlineViewModel viewModel,
            RecognitionState dragonState, bool isRecordStandbyEnabled)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "GetNextStateForSpeechMikeEvent", "{0}", new object[] { isRecordStandbyEnabled });
            // Unlike the toolbar table, results here also depend on the record standby setting, on
            // the pending NextState held by the view model, and on dragonState.
            switch (incomingAction)
            {
                case RecorderToolbarItems.RecordStandby:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.RecordStandby;
                        }
                    }
                    break;
                // Only Rewind is listed, so FastRewind and Record coming from a SpeechMike reach
                // the final return and yield None.
                case RecorderToolbarItems.Rewind:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.Rewinding;
                        }
                    }
                    break;
                case RecorderToolbarItems.FastForward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.FastForwarding;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackSpeedDecrease:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackSpeedDecrease;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackSpeedIncrease:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackSpeedIncrease;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackMoveForward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackMoveForward;
                        }
                    }
                    break;
                case RecorderToolbarItems.PlayBackMoveBackward:
                    {
                        if (!viewModel.IsReadOnly)
                        {
                            return RecognitionState.PlaybackMoveBackward;
                        }
                    }
                    break;
                // RecooderStart only ever starts recording; while already Recording it breaks and
                // returns None. It is not gated by IsReadOnly.
                case RecorderToolbarItems.RecooderStart:
                    {
                        if (viewModel.CurrentState != RecognitionState.Recording)
                        {
                            return RecognitionState.Recording;
                        }
                    }
                    break;
                case RecorderToolbarItems.Rec:
                    {
                        // With record standby enabled, Rec cycles through standby. For example,
                        // Stopped or Playing give RecStandby, and Recording or RecStandby give
                        // Stopped. States not listed, such as Rewinding, break and return None.
                        if (isRecordStandbyEnabled)
                        {
                            switch (viewModel.CurrentState)
                            {
                                case RecognitionState.RecStandbyAfterPlaying:
                                    {
                                        // If the recognizer is still recording and a move to
                                        // RecStandby is already pending, a second Rec stops
                                        // instead of requesting standby again.
                                        if (dragonState == RecognitionState.Recording
                                            && viewModel.NextState == RecognitionState.RecStandby) return RecognitionState.Stopped;
                                        else return RecognitionState.RecStandby;
                                    }
                                case RecognitionState.Stopped:
                                case RecognitionState.Playing:
                                case RecognitionState.ScanningAfterRecording:
                                case RecognitionState.ScanningAfterPlaying:
                                    {
                                        return RecognitionState.RecStandby;
                                    }

                                case RecognitionState.Recording:
                                case RecognitionState.RecStandby:
                                    {
                                        return RecognitionState.Stopped;
                                    }
                            }
                        }
                        else
                        {
                            // With standby disabled this is a plain toggle, and unlike the toolbar
                            // path it does not check IsReadOnly.
                            if (viewModel.CurrentState != RecognitionState.Recording)
                            {
                                return RecognitionState.Recording;
                            }

                            return RecognitionState.Stopped;
                        }
                    }
                    break;
                // Stop and PlayStop share one table, but PlayStop never leads into RecStandby.
                case RecorderToolbarItems.Stop:
                case RecorderToolbarItems.PlayStop:
                    {
                        switch (viewModel.CurrentState)
                        {
                            case RecognitionState.Recording:
                            case RecognitionState.RecStandbyAfterPlaying:
                                {
                                    // For example, Recording with standby enabled gives RecStandby
                                    // for Stop and Stopped for PlayStop. With standby disabled,
                                    // both give Stopped.
                                    if (isRecordStandbyEnabled &&
                                        incomingAction != RecorderToolbarItems.PlayStop)
                                    {
                                        return RecognitionState.RecStandby;
                                    }
                                    else
                                    {
                                        return RecognitionState.Stopped;
                                    }
                                }
                            case RecognitionState.Stopped:
                                {
                                    // From Stopped, standby is entered only if Recording is
                                    // pending as NextState. Otherwise the result stays Stopped,
                                    // which the caller receives as a same-state result.
                                    if (isRecordStandbyEnabled &&
                                        incomingAction != RecorderToolbarItems.PlayStop &&
                                        viewModel.NextState == RecognitionState.Recording)
                                    {
                                        return RecognitionState.RecStandby;
                                    }
                                    else
                                    {
                                        return RecognitionState.Stopped;
                                    }
                                }
                            case RecognitionState.Playing:
                            case RecognitionState.ScanningAfterRecording:
                            case RecognitionState.ScanningAfterPlaying:
                                {
                                    return RecognitionState.Stopped;
                                }
                            // While in RecStandby, a pending None or Recording keeps standby, and
                            // a pending RecStandby yields None because that change is already
                            // under way. Any other pending state gives Stopped. States with no
                            // case here, such as Rewinding, break to None.
                            case RecognitionState.RecStandby:
                                {
                                    if (viewModel.NextState == RecognitionState.None ||
                                        viewModel.NextState == RecognitionState.Recording)
                                    {
                                        return RecognitionState.RecStandby;
                                    }
                                    else if (viewModel.NextState == RecognitionState.RecStandby)
                                    {
                                        return RecognitionState.None;
                                    }
                                    else
                                    {
                                        return RecognitionState.Stopped;
                                    }
                                }
                        }
                    }
                    break;
                // PlayEnd first goes through its own pre-check. If that check returns nothing, all
                // three actions share the CurrentState switch below.
                case RecorderToolbarItems.PlayEnd:
                case RecorderToolbarItems.PlayPause:
                case RecorderToolbarItems.RecPause:
                    {
                        if (incomingAction == RecorderToolbarItems.PlayEnd)
                        {
                            // PlayEnd while Recording never reaches the switch. It gives Playing
                            // only when Stopped is pending, and otherwise None.
                            if (viewModel.CurrentState == RecognitionState.Recording)
                            {
                                if (viewModel.NextState == RecognitionState.Stopped)
                                    return RecognitionState.Playing;
                                else
                                    return RecognitionState.None;
                            }
                            else if (viewModel.CurrentState == RecognitionState.Playing ||
                                    viewModel.CurrentState == RecognitionState.Stopped)
                            {
                                // A pending Recording or RecStandby turns PlayEnd into Recording.
                                // Otherwise control falls into the switch: for example, PlayEnd in
                                // Stopped with NextState None gives Playing.
                                if (viewModel.NextState == RecognitionState.Recording ||
                                    viewModel.NextState == RecognitionState.RecStandby)
                                    return RecognitionState.Recording;
                            }
                        }
                        switch (viewModel.CurrentState)
                        {
                            case RecognitionState.Recording:
                                {
                                    // With standby enabled, PlayPause gives RecStandby, while
                                    // PlayEnd breaks and returns None. With standby disabled, or
                                    // for RecPause, the result is Playing.
                                    if (isRecordStandbyEnabled && incomingAction != RecorderToolbarItems.RecPause)
                                    {
                                        if (incomingAction == RecorderToolbarItems.PlayPause)
                                            return RecognitionState.RecStandby;
                                    }
                                    else
                                    {
                                        return RecognitionState.Playing;
                                    }
                                }
                                break;
                            // Any of the three actions resumes recording from RecStandby.
                            case RecognitionState.RecStandby:
                                {
                                    return RecognitionState.Recording;
                                }
                            case RecognitionState.Stopped:
                            case RecognitionState.ScanningAfterRecording:
                            case RecognitionState.ScanningAfterPlaying:
                                {
                                    return RecognitionState.Playing;
                                }
                            // Only PlayPause stops playback. PlayEnd and RecPause while Playing
                            // yield None.
                            case RecognitionState.Playing:
                                {
                                    if (incomingAction == RecorderToolbarItems.PlayPause)
                                        return RecognitionState.Stopped;
                                    else
                                        return RecognitionState.None;
                                }
                            case RecognitionState.RecStandbyAfterPlaying:
                                {
                                    // The order of the tests matters. RecPause always gives
                                    // Playing. Otherwise a pending Recording with standby enabled
                                    // gives RecStandby, any pending state other than RecStandby
                                    // gives Playing, and a pending RecStandby gives Recording.
                                    if (incomingAction == RecorderToolbarItems.RecPause)
                                    {
                                        return RecognitionState.Playing;
                                    }
                                    else if (isRecordStandbyEnabled && viewModel.NextState == RecognitionState.Recording)
                                    {
                                        return RecognitionState.RecStandby;
                                    }
                                    else if (viewModel.NextState != RecognitionState.RecStandby)
                                    {
                                        return RecognitionState.Playing;
                                    }
                                    else
                                    {
                                        return RecognitionState.Recording;
                                    }
                                }

                        }
                    }
                    break;
                // Same toggles as in the toolbar table, for scanning after recording and after
                // playing.
                case RecorderToolbarItems.ScanRec:
                    {
                        if (viewModel.CurrentState != RecognitionState.ScanningAfterRecording)
                        {
                            return RecognitionState.ScanningAfterRecording;
                        }
                        return RecognitionState.Stopped;
                    }
                case RecorderToolbarItems.ScanPlay:
                    {
                        if (viewModel.CurrentState != RecognitionState.ScanningAfterPlaying)
                        {
                            return RecognitionState.ScanningAfterPlaying;
                        }
                        return RecognitionState.Stopped;
                    }
                case RecorderToolbarItems.ScanRecOff:
                    {
                        // Acts when scanning is either current or only pending. For example,
                        // CurrentState ScanningAfterRecording gives Stopped, while CurrentState
                        // Stopped with ScanningAfterRecording pending gives None. If neither
                        // condition holds, it breaks to None.
                        if ((viewModel.CurrentState == RecognitionState.ScanningAfterRecording) ||
                            (viewModel.NextState == RecognitionState.ScanningAfterRecording))
                        {
                            return (viewModel.CurrentState != RecognitionState.Stopped) ? RecognitionState.Stopped : RecognitionState.None;
                        }
                    }
                    break;
                case RecorderToolbarItems.ScanPlayOff:
                    {
                        // Same rule as ScanRecOff, applied to ScanningAfterPlaying.
                        if ((viewModel.CurrentState == RecognitionState.ScanningAfterPlaying) ||
                            (viewModel.NextState == RecognitionState.ScanningAfterPlaying))
                        {
                            return (viewModel.CurrentState != RecognitionState.Stopped) ? RecognitionState.Stopped : RecognitionState.None;
                        }
                    }
                    break;
            }

            // Also covers inner switches that found no matching CurrentState, for example Rec with
            // standby enabled while Rewinding.
            return RecognitionState.None;
        }

        /// <summary>
        /// Decides the nextstate for given dragonstate. Only a fixed set of dragon states is accepted as next state.
        /// </summary>
        /// <param name="newDragonState">new dragon state</param>
        /// <returns> the dragon state if it is accepted, otherwise None</returns>
        public RecognitionState GetNextStateForDragonEvent(RecognitionState newDragonState)
        {
            // Returns the incoming state unchanged only if it is one of the fourteen listed
            // states. Anything else, including RecStandby, RecStandbyAfterPlaying and None, is
            // turned into None.
            Trace.LogEnter("OnlineViewModelStateHelper", "GetNextStateForDragonEvent");

            // force a certain set of dragonstates as next states, rather than any arbitrary state coming from Nuance, which may be out of sync
            return (newDragonState == RecognitionState.Recording ||
                    newDragonState == RecognitionState.Stopped ||
                    newDragonState == RecognitionState.Rewinding ||
                    newDragonState == RecognitionState.FastForwarding ||
                    newDragonState == RecognitionState.Playing ||
                    newDragonState == RecognitionState.ScanningAfterRecording ||
                    newDragonState == RecognitionState.ScanningAfterPlaying ||
                    newDragonState == RecognitionState.PausedAfterRecording ||
                    newDragonState == RecognitionState.PausedAfterPlaying ||
                    newDragonState == RecognitionState.RecordStandby ||
                    newDragonState == RecognitionState.PlaybackSpeedDecrease ||
                    newDragonState == RecognitionState.PlaybackSpeedIncrease ||
                    newDragonState == RecognitionState.PlaybackMoveForward ||
                    newDragonState == RecognitionState.PlaybackMoveBackward) ?
                    newDragonState : RecognitionState.None;
        }

        /// <summary>
        /// Some actions should be handled by SdkAudioRecorder. Example: Record standby.
        /// </summary>
        public bool IsStopNeeded(RecognitionState currentState, RecognitionState newState, RecognitionState dragonState)
        {
            // Applies three rules in order, and the first two return true early. dragonState is
            // the state reported by the recognizer, while currentState and newState belong to the
            // view model.
            Trace.LogEnter("OnlineViewModelStateHelper", "IsStopNeeded");

            // Ensures that audio recording is stopped when record standby is left.
            if (currentState == RecognitionState.RecStandbyAfterPlaying &&
                dragonState == RecognitionState.Recording &&
                newState != RecognitionState.Recording)
            {
                return true;
            }

            // Ensures that audio recording is stopped when record standby is turned on.
            if (currentState == RecognitionState.RecStandby ||
                currentState == RecognitionState.Recording)
            {
                // For example, currentState Recording, dragonState Recording and newState
                // RecStandby give true, so recording stops when entering standby.
                if (dragonState == RecognitionState.Recording &&
                    newState == RecognitionState.RecStandby)
                {
                    return true;
                }
            }

            // General rule: stopping is needed when both the recognizer and the view model are
            // active, the view model is in neither standby state, and the state actually changes.
            // For example, Playing to Stopped with dragonState Playing gives true, Playing to
            // Playing gives false, and any case with dragonState Stopped gives false. RecStandby
            // to Stopped with dragonState Recording also gives false, because the second rule only
            // covers a move into RecStandby.
            return ((dragonState != RecognitionState.Stopped) && (currentState != RecognitionState.Stopped)
                && (currentState != RecognitionState.RecStandbyAfterPlaying) && (currentState != RecognitionState.RecStandby)
                && (currentState != newState) );
        }

        /// <summary>
        /// Some external actions that should be done before the viewmodel state is going to change.
        /// Exmaple: enable SpeechMike support note.
        /// </summary>
        public ActionsBeforeViewModelStateChange GetActionsBeforeViewModelStateChange(RecognitionState currentState, RecognitionState newState)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "GetActionsBeforeViewModelStateChange");
            // The result is a flags value built with |=. The two blocks test disjoint sets of
            // current states, so at most one flag is ever set.
            var result = ActionsBeforeViewModelStateChange.None;
            
            if (currentState == RecognitionState.ScanningAfterRecording ||
                currentState == RecognitionState.ScanningAfterPlaying ||
                currentState == RecognitionState.Playing ||
                currentState == RecognitionState.Recording)
            {
                if (newState == RecognitionState.Stopped ||
                    newState == RecognitionState.RecStandby)
                {
                    // Leaving ScanningAfterPlaying for Stopped or RecStandby enables previous
                    // navigation. Leaving Playing, Recording or ScanningAfterRecording enables
                    // earlier navigation instead.
                    result |= (currentState == RecognitionState.ScanningAfterPlaying ?
                        ActionsBeforeViewModelStateChange.EnablePreviousNavigation : ActionsBeforeViewModelStateChange.EnableEarlierNavigation);
                }
            }
            if (newState == RecognitionState.Stopped)
            {
                if (currentState == RecognitionState.Rewinding ||
                    currentState == RecognitionState.FastForwarding)
                {
                    // Stopping from Rewinding or FastForwarding enables SpeechMike support. Any
                    // other change into Stopped adds nothing here.
                    result |= ActionsBeforeViewModelStateChange.EnableSpeechMikeSupport;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if it's really needed to wait for response from dragon before
        /// changing the recognition buttons and SpeechMike indicators to reflect the new
        /// viewmodel state.
        /// 
        /// This is currently needed only in the cases where a delayed state change to
        /// RecStandby is made after a state change to Stopped and
        /// similarly in the cases where a delayed state change to Stopped is
        /// made after a state change to RecStandby. In both those cases,
        /// calling ActionsAfterViewModelStateChange at earlier points will change the
        /// state of the recognition buttons and SpeechMike indicators wrongly.
        /// </summary>
        public bool IsOnlyUIStateChange(RecognitionState currentState, RecognitionState newState)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "IsOnlyUIStateChange");

            // True only for a direct switch between Stopped and RecStandby in either direction.
            // RecStandbyAfterPlaying does not count.
            return ((currentState == RecognitionState.Stopped && newState == RecognitionState.RecStandby) ||
                    (currentState == RecognitionState.RecStandby && newState == RecognitionState.Stopped));
        }

        /// <summary>
        /// Check whether UI needs to be updated or not after calling SendActionToOnlineViewModel 
        /// </summary>
        /// <param name="currentState">current state of the recognizer controller</param>
        /// <param name="newState">new state</param>
        /// <param name="dragonState">new dragon state</param>
        /// <returns>true if UI update needed</returns>
        public bool IsUIUpdateNeededAfterOnlineModelStateChange(RecognitionState currentState, RecognitionState newState, RecognitionState dragonState)
        {
            Trace.LogEnter("OnlineViewModelStateHelper", "IsUIUpdateNeededAfterOnlineModelStateChange");
            // Returns false only when all three hold: newState is not None, newState differs from
            // dragonState, and dragonState is Stopped. For example, newState Recording with
            // dragonState Stopped gives false, while newState Stopped with dragonState Stopped
            // gives true.
            return newState == dragonState || newState == RecognitionState.None || dragonState != RecognitionState.Stopped;
        }

    }
}
