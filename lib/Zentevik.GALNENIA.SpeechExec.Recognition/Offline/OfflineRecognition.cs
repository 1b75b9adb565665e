using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Offline
{
    /// <summary>Offline (server) recognition of dictations.</summary>
    public static class OfflineRecognition
    {
        /// <summary>What separating the spoken instructions of a dictation into its special instruction gave.</summary>
        public class SpokenInstructionSeparationEventArgs : EventArgs
        {
            /// <summary>Nothing is left of the dictation once its spoken instructions are taken out.</summary>
            public bool IsDictationLengthNullAfterSeparation { get; set; }

            public int NewDictationLength { get; set; }

            public int NewSpecialInstructionLength { get; set; }
        }
    }
}
