/*
 * Carries a conversion's percentage, fixed at construction, and a Cancel flag that a handler may
 * set.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The progress of a conversion; Cancel stops it.</summary>
    public class ConversionProgressEventArgs : EventArgs
    {
        public ConversionProgressEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public int ProgressPercentage { get; private set; }

        public bool Cancel { get; set; }
    }
}
