/*
 * Settable finish inputs; ShouldCheckSoundPosition defaults to false, which makes IsFinishEnabled
 * return true without reading the positions.
 */
using SpExec.Functionality.Execution;

namespace SpExec.Functionality.Recorder.Args
{
    public class FinishCanExecuteArgs : CanExecuteArgs
    {
        public bool ShouldCheckSoundPosition { get; set; }

        public int SoundPosition { get; set; }

        public int SoundLength { get; set; }
    }
}
