namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions
{
    /// <summary>No licence dongle that holds the product's licence is connected.</summary>
    public class DongleNotFoundException : DongleBaseException
    {
        public DongleNotFoundException(string localizedMessage) : base(localizedMessage)
        {
        }
    }
}
