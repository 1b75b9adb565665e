namespace SpExec.Recorder.Extended.UI.Wpf.Interfaces
{
    public interface ISequencedRecorder
    {
        /// <summary>
        /// Starts a new dictation sequence.
        /// </summary>
        void StartNewSequence();
    }
}
