using System.ComponentModel;

namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>Progress of a sending run; the handler sets Cancel to stop the run.</summary>
    public class DeliveryProgressEventArgs : CancelEventArgs
    {
        public int iPercentageCompleted;

        /// <summary>True when the event only asks whether to cancel, with no new progress.</summary>
        public bool requestForCancellationOnly;
    }
}
