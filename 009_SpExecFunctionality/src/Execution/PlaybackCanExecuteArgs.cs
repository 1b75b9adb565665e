/*
 * Extends the audio-state args with a playback position and a total sound length, stored exactly
 * as given with no range or ordering check; both stay fixed after construction.
 */
using SpExec.Functionality.Recorder.Args;
using SpExec.Recorder.Types.Audio;

namespace SpExec.Functionality.Execution
{
    public sealed class PlaybackCanExecuteArgs : AudioStateCanExecuteArgs
    {
        public PlaybackCanExecuteArgs(AudioState state, int soundPosition, int soundLength)
            : base(state)
        {
            this.SoundPosition = soundPosition;
            this.SoundLength = soundLength;
        }

        public int SoundPosition { get; private set; }

        public int SoundLength { get; private set; }
    }
}
