/*
 * Callback by which the caller is asked to supply an owning window handle.
 */
namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    public delegate void RequestWindowHandleEventHandler(RequestWindowHandleEventArgs e);
}
