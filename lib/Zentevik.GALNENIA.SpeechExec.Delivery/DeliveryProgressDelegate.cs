/*
 * Callback a sending run uses to report progress and ask whether to cancel.
 */
namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    public delegate void DeliveryProgressDelegate(DeliveryProgressEventArgs e);
}
