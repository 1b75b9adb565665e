/*
 * Declares a void handler type that receives one enAudioControlDeviceEvent value.
 */
using Zentevik.GALNENIA.SpeechExec.Dictation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal delegate void CommonDeviceButtonEventHandler(enAudioControlDeviceEvent deviceEvent);
}
