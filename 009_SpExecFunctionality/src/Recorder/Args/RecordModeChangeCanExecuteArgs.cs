/*
 * Snapshot for the mode-change and marking checks: whether this is a recorder, whether the file is
 * read-only, the audio state, and whether forced append mode is on; both checks fail when the file
 * is read-only or force-append is set.
 */
using SpExec.Functionality.Execution;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class RecordModeChangeCanExecuteArgs : CanExecuteArgs
    {
        public RecordModeChangeCanExecuteArgs(bool isRecorder, bool isFileReadOnly, AudioState state, bool isForceAppendMode)
        {
            this.IsRecorder = isRecorder;
            this.IsFileReadOnly = isFileReadOnly;
            this.State = state;
            this.IsForceAppendMode = isForceAppendMode;
        }

        public bool IsRecorder { get; private set; }

        public bool IsFileReadOnly { get; private set; }

        public AudioState State { get; private set; }

        public bool IsForceAppendMode { get; private set; }
    }
}
