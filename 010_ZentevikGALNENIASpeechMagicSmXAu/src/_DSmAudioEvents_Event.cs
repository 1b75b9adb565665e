namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The .NET events of the engine's event interface; subscriptions go through the event provider.
    /// SoundLength and State carry the interface prefix, because the engine has properties of those names.
    /// </summary>
    [ComEventInterface(typeof(_DSmAudioEvents), typeof(_DSmAudioEvents_EventProvider))]
    [ComVisible(false)]
    public interface _DSmAudioEvents_Event
    {
        event _DSmAudioEvents_ControlDeviceEventHandler ControlDevice;
        event _DSmAudioEvents_EOSEventHandler EOS;
        event _DSmAudioEvents_ErrorEventHandler Error;
        event _DSmAudioEvents_RecordModeEventHandler RecordMode;
        event _DSmAudioEvents_SoundLengthEventHandler _DSmAudioEvents_Event_SoundLength;
        event _DSmAudioEvents_SoundPositionEventHandler SoundPosition;
        event _DSmAudioEvents_StateEventHandler _DSmAudioEvents_Event_State;
        event _DSmAudioEvents_VolumeEventHandler Volume;
        event _DSmAudioEvents_DownloadLengthEventHandler DownloadLength;
        event _DSmAudioEvents_SpokenInstructionEventHandler SpokenInstruction;
        event _DSmAudioEvents_VolumeStereoEventHandler VolumeStereo;
        event _DSmAudioEvents_AppModeDataEventHandler AppModeData;
    }
}
