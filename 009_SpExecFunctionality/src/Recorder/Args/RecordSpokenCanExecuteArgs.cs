/*
 * Adds the spoken-instruction flag to the record args for the spoken-instruction and index-marker
 * record checks; unlike the base fields, this flag stays settable.
 */
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class RecordSpokenCanExecuteArgs : RecordCanExecuteArgs
    {
        public RecordSpokenCanExecuteArgs(string filePath, AudioState state, bool isFileReadOnly, bool isSpokenInstructionEnabled)
            :base(filePath, state, isFileReadOnly)
        {
            this.IsSpokenInstructionEnabled = isSpokenInstructionEnabled;
        }

        public bool IsSpokenInstructionEnabled { get; set; }
    }
}
