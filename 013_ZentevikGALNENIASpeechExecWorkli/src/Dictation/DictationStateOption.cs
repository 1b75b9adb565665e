/*
 * Pairs a dictation state with a display name from UICommonStrings and an optional warning, so
 * that it can be offered as a selectable option. Setting State is what fills Name, and both
 * constructors go through that setter. Equality and hashing look only at State, so two options
 * with the same state but different warnings are equal. ToString returns Name, so list controls
 * show the display text.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Dictation
{
    public class DictationStateOption
    {
        /// <summary>
        /// Written only by the State setter. It stays null for a state the switch does not map.
        /// </summary>
        string _name;
        enDictationState _state;
        string _warningMessage;
        
        /// <summary>
        /// Assigns through the State property rather than the field, so Name is filled here.
        /// </summary>
        public DictationStateOption(enDictationState state)
        {
            Trace.LogEnter("DictationStateOption", "DictationStateOption");
            State = state;
        }
        public DictationStateOption(enDictationState state, string warningMessage)
            : this(state)
        {
            Trace.LogEnter("DictationStateOption", "DictationStateOption", "{0}", warningMessage);
            _warningMessage = warningMessage;
        }
        

        // The state in a user readable format.
        public string Name
        {
            get
            {
                return _name;
            }
        }

        // Represents the dictation state as it is specified by DictController interface.
        public enDictationState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                // A state with no case leaves _name unchanged: null on a new object, or the
                // previous name when State is reassigned. SpeechRecognitionFinished is shown with
                // the correction-pending text.
                switch (value)
                {
                    case enDictationState.DictationInProgress:
                        _name = UICommonStrings.DICT_STATE_DICTATION_INPROGRESS;
                        break;
                    case enDictationState.DictationSuspended:
                        _name = UICommonStrings.DICT_STATE_DICTATION_SUSPENDED;
                        break;
                    case enDictationState.TranscriptionPending:
                        _name = UICommonStrings.DICT_STATE_TRANSCRIPTION_PENDING;
                        break;
                    case enDictationState.TranscriptionInProgress:
                        _name = UICommonStrings.DICT_STATE_TRANSCRIPTION_INPROGRESS;
                        break;
                    case enDictationState.TranscriptionSuspended:
                        _name = UICommonStrings.DICT_STATE_TRANSCRIPTION_SUSPENDED;
                        break;
                    case enDictationState.TranscriptionFinished:
                        _name = UICommonStrings.DICT_STATE_TRANSCRIPTION_FINISHED;
                        break;
                    case enDictationState.SpeechRecognitionFinished:
                        _name = UICommonStrings.DICT_STATE_CORRECTION_PENDING;
                        break;
                    case enDictationState.CorrectionInProgress:
                        _name = UICommonStrings.DICT_STATE_CORRECTION_INPROGRESS;
                        break;
                    case enDictationState.CorrectionSuspended:
                        _name = UICommonStrings.DICT_STATE_CORRECTION_SUSPENDED;
                        break;
                    case enDictationState.AdaptationPending:
                        _name = UICommonStrings.DICT_STATE_WAITING_FOR_ADAPTATION;
                        break;
                    case enDictationState.AdaptationInProgress:
                        _name = UICommonStrings.DICT_STATE_ADAPTATION_IN_PROGRESS;
                        break;
                    case enDictationState.Sent:
                        _name = UICommonStrings.DICT_STATE_QUEUED_FOR_TRANSCRIPTION_SERVICE;
                        break;
                    case enDictationState.TranscriptionServiceInProgress:
                        _name = UICommonStrings.DICT_STATE_TRANSCRIPTION_SERVICE_IN_PROGRESS;
                        break;
                }
            }
        }
        public string WarningMessage
        {
            get { return _warningMessage; }
            set { _warningMessage = value; }
        }
        /// <summary>
        /// Both null and empty count as no warning.
        /// </summary>
        public bool HasWarning
        {
            get { return !String.IsNullOrEmpty(_warningMessage); }
        }

        /// <summary>
        /// The warning is ignored here, so an option with a warning equals one without it when both
        /// states match.
        /// </summary>
        public override bool Equals(object y)
        {
            if (this == y) { return true; }
            if (y == null) { return false; }

            DictationStateOption other = y as DictationStateOption;

            if (other == null) { return false; }

            return this.State == other.State;
        }

        /// <summary>
        /// Uses only State, which keeps it consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return State.GetHashCode();
        }

        /// <summary>
        /// Can return null for a state the setter did not map.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
