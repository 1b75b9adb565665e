/*
 * Base args holding only the audio state, fixed at construction; the close, properties and custom
 * checks read nothing else.
 */
using SpExec.Functionality.Execution;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Recorder.Args
{
    public class AudioStateCanExecuteArgs : CanExecuteArgs
    {
        public AudioStateCanExecuteArgs(AudioState state)
        {
            this.State = state;
        }

        public AudioState State { get; private set; }
    }
}
