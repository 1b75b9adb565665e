/*
 * Defines argument objects that carry the state a can-execute check needs: the selected
 * dictations, whether any recorder is displayed, and speech recognition flags. Each one derives
 * from CanExecuteArgs, is filled only through its constructor, and cannot be changed afterwards
 * from outside.
 */
using Zentevik.GALNENIA.SpeechExec.DictController;

namespace SpExec.Functionality.Execution
{
    public class DictationCanExecuteArgs : CanExecuteArgs
    {
        /// <summary>
        /// Wraps the single dictation in a one-element array, so consumers always read
        /// SelectedDictations as an array.
        /// </summary>
        public DictationCanExecuteArgs(IDictationProperty selectedDictation)
        {
            this.SelectedDictations = new[] { selectedDictation };
        }

        /// <summary>
        /// Stores the given array as is: null or an empty array reaches consumers unchanged.
        /// </summary>
        public DictationCanExecuteArgs(IDictationProperty[] selectedDictations)
        {
            this.SelectedDictations = selectedDictations;
        }

        public IDictationProperty[] SelectedDictations { get; private set; }
    }

    public class RecorderCanExecuteArgs : CanExecuteArgs
    {
        public RecorderCanExecuteArgs(bool isAnyRecorderDisplayed)
        {
            this.IsAnyRecorderDisplayed = isAnyRecorderDisplayed;
        }

        public bool IsAnyRecorderDisplayed { get; private set; }
    }
    public class SrCanExecuteArgs : CanExecuteArgs
    {
        public SrCanExecuteArgs(bool isDragonAvailable, bool isSrTurnedOn, bool isAnyRecorderDisplayed)
        {
            this.IsDragonAvailable = isDragonAvailable;
            this.IsSrTurnedOn = isSrTurnedOn;
            this.IsAnyRecorderDisplayed = isAnyRecorderDisplayed;
        }

        public bool IsDragonAvailable { get; private set; }

        public bool IsSrTurnedOn { get; private set; }

        public bool IsAnyRecorderDisplayed { get; private set; }
    }
}
