/*
 * Carries the audio state and the dictation file name that IsOpenEnabled checks; opening needs
 * state Close and a non-empty name.
 */
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Execution
{
    public sealed class OpenCanExecuteArgs : AudioStateCanExecuteArgs
    {
        public OpenCanExecuteArgs(AudioState state, string dictationFileName)
            : base(state)
        {
            this.DictationFileName = dictationFileName;
        }

        public string DictationFileName { get; private set; }
    }
}
