/*
 * Signature of handlers told when a recorder connects or disconnects.
 */
namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    public delegate void DpmConnectionStatusChangedEventHandler(DpmConnectionStatusArgs e);
}
