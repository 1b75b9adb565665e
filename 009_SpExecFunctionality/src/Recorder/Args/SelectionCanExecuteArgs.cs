/*
 * Selection snapshot for the unmark, delete-selection and undo-delete checks, where -1 in a
 * selection end means no selection.
 */
using SpExec.Functionality.Execution;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class SelectionCanExecuteArgs : CanExecuteArgs
    {
        /// <summary>
        /// Leaves both selection ends at 0, which the unmark check treats as set, and IsRecorder
        /// false, so delete-selection is disabled with these args.
        /// </summary>
        public SelectionCanExecuteArgs(AudioState state, bool deleteHappened)
        {
            this.State = state;
            this.DeleteHappened = deleteHappened;
        }

        /// <summary>
        /// DeleteHappened stays false here, so undo is disabled with these args.
        /// </summary>
        public SelectionCanExecuteArgs(AudioState state, int selectionStart, int selectionEnd, bool isFileReadOnly, bool isRecorder)
        {
            this.State = state;
            this.SelectionStart = selectionStart;
            this.SelectionEnd = selectionEnd;
            this.IsFileReadOnly = isFileReadOnly;
            this.IsRecorder = isRecorder;
        }

        public AudioState State { get; private set; }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public bool DeleteHappened { get; private set; }

        public bool IsFileReadOnly { get; private set; }

        public bool IsRecorder { get; private set; }
    }
}
