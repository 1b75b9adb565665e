using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>Progress of a long operation in percent; a handler sets Cancel to stop it.</summary>
    public class ProgressCancelEventArgs : EventArgs
    {
        public ProgressCancelEventArgs(int progress, bool cancel)
        {
            Progress = progress;
            Cancel = cancel;
        }

        public int Progress { get; }

        public bool Cancel { get; set; }
    }
}
