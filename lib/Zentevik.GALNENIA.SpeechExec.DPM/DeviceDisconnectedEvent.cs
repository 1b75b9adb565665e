/*
 * Handler signature for DeviceDisconnected; DpmHandler passes device id 1.
 */
namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    public delegate void DeviceDisconnectedEvent(long Id);
}
