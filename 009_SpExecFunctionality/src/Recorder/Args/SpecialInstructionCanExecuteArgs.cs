/*
 * Audio state plus two flags for special-instruction commands: a set file name is enough to
 * record, while playing and deleting need the file to exist. Both flags are fixed at construction.
 */
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class SpecialInstructionCanExecuteArgs : AudioStateCanExecuteArgs
    {
        public SpecialInstructionCanExecuteArgs(AudioState state, bool isSpecialInstructionFileNameSet, bool specialInstructionFileExists)
            : base(state)
        {
            this.IsSpecialInstructionFileNameSet = isSpecialInstructionFileNameSet;
            this.SpecialInstructionFileExists = specialInstructionFileExists;
        }

        public bool SpecialInstructionFileExists { get; private set; }

        public bool SpecialInstructionFileOpen { get; private set; }

        public bool IsSpecialInstructionFileNameSet { get; private set; }
    }
}
