/*
 * Record args plus a flag saying whether any spoken instruction exists; built without a read-only
 * flag, which the navigation checks never read.
 */
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class SpokenInstructionCanExecuteArgs : RecordCanExecuteArgs
    {
        public SpokenInstructionCanExecuteArgs(string filePath, AudioState state, bool hasSpokenInstruction)
            : base(filePath, state)
        {
            this.HasSpokenInstruction = hasSpokenInstruction;
        }

        public bool HasSpokenInstruction { get; private set; }
    }
}
