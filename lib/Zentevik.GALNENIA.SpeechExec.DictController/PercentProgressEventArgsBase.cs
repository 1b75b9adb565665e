using System;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>Base of the event arguments that report a progress in percent.</summary>
    public abstract class PercentProgressEventArgsBase : EventArgs
    {
        protected PercentProgressEventArgsBase(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public int ProgressPercentage { get; }
    }
}
