namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    public enum DeliveryFailInfoType
    {
        /// <summary>The outbox item could not be read.</summary>
        Unspecified,
        Email,
        Ftp
    }
}
