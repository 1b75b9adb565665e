/*
 * Immutable record of one failed outbox item: the kind of failure (Email, Ftp, or Unspecified when
 * the item could not be read), the dictation's name and the message.
 */
namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>One outbox item that could not be sent, and why.</summary>
    public class DeliveryFailInfo
    {
        public DeliveryFailInfo(DeliveryFailInfoType failInfoType, string dictationName, string failMessage)
        {
            FailInfoType = failInfoType;
            DictationName = dictationName;
            FailMessage = failMessage;
        }

        public DeliveryFailInfoType FailInfoType { get; }

        public string DictationName { get; }

        public string FailMessage { get; }
    }
}
