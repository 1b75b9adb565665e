/*
 * Handler signature for DeviceConnected and DeviceReady, given the device id.
 */
namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    public delegate void DeviceReadyEvent(long Id);
}
