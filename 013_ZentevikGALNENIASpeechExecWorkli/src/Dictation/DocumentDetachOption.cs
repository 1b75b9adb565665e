/*
 * Immutable description of a detach choice: the state the dictation moves to, an optional warning,
 * and a flag for removing the speech-recognition mark. The constructors chain, so each one sets
 * the state first.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Dictation
{
    public class DocumentDetachOption
    {
        string _warningMessage;
        enDictationState _destinationState;
        bool _removeIsSrDictation;

        public DocumentDetachOption(enDictationState destinationState)
        {
            Trace.LogEnter("DocumentDetachOption", "DocumentDetachOption");
            _destinationState = destinationState;
        }

        public DocumentDetachOption(enDictationState destinationState, string warningMessage)
            : this(destinationState)
        {
            Trace.LogEnter("DocumentDetachOption", "DocumentDetachOption", "{0}", warningMessage);
            _warningMessage = warningMessage;
        }

        public DocumentDetachOption(enDictationState destinationState, string warningMessage, bool removeIsSrDictation) : this(destinationState, warningMessage)
        {
            Trace.LogEnter("DocumentDetachOption", "DocumentDetachOption", "{0}, {1}", warningMessage, removeIsSrDictation);
            _removeIsSrDictation = removeIsSrDictation;
        }

        public bool HasWarning
        {
            get { return !String.IsNullOrEmpty(_warningMessage); }
        }

        public string WarningMessage
        {
            get { return _warningMessage; }
        }

        public bool RemoveIsSrDictation
        {
            get { return _removeIsSrDictation; }
        }

        public enDictationState DestinationState
        {
            get { return _destinationState; }
        }

        public override string ToString()
        {
            return String.Format("DestinationState: {0}, Warning: {1}, RemoveIsSrDictation: {2}", this.DestinationState, _warningMessage, _removeIsSrDictation);
        }

        /// <summary>
        /// Compares whether a warning exists, not its text, so two options with different non-empty
        /// warnings are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            DocumentDetachOption other = obj as DocumentDetachOption;

            if (other == null) { return false; }

            return other.HasWarning == this.HasWarning && other.DestinationState == this.DestinationState && other.RemoveIsSrDictation == this.RemoveIsSrDictation;
        }

        public override int GetHashCode()
        {
            // Example: for a state whose hash is 5, with a warning and the flag set: 5*397=1985,
            // then 1985^2=1987, then 1987^1=1986. unchecked lets the multiplication wrap instead
            // of throwing.
            return unchecked((this.DestinationState.GetHashCode() * 397) ^ (this.HasWarning ? 2 : 0) ^ (this.RemoveIsSrDictation ? 1 : 0));
        }
    }
}
