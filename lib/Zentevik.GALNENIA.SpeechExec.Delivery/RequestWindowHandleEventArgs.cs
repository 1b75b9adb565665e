namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>Asks the caller for the handle of the window that owns the dialogs of a mail client.</summary>
    public class RequestWindowHandleEventArgs
    {
        public int Handle;
    }
}
