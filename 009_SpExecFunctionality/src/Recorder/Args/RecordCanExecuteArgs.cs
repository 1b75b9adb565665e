/*
 * Carries audio state, file path and read-only flag for the record, playback and navigation
 * checks; only FilePath stays settable after construction.
 */
using SpExec.Functionality.Execution;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class RecordCanExecuteArgs : CanExecuteArgs
    {
        /// <summary>
        /// IsFileReadOnly stays false here, so the record and save checks treat the file as
        /// writable.
        /// </summary>
        public RecordCanExecuteArgs(string filePath, AudioState state)
        {
            this.FilePath = filePath;
            this.State = state;
        }

        /// <summary>
        /// Leaves FilePath null, which disables every path-dependent check until a caller assigns
        /// it.
        /// </summary>
        public RecordCanExecuteArgs(AudioState state, bool isFileReadOnly)
        {
            this.State = state;
            this.IsFileReadOnly = isFileReadOnly;
        }

        public RecordCanExecuteArgs(string filePath, AudioState state, bool isFileReadOnly)
            : this(filePath, state)
        {
            this.IsFileReadOnly = isFileReadOnly;
        }

        public AudioState State { get; private set; }

        public string FilePath { get; set; }

        public bool IsFileReadOnly { get; private set; }
    }
}
