namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal delegate void CommonDeviceButtonEventHandler(enAudioControlDeviceEvent deviceEvent);
}
