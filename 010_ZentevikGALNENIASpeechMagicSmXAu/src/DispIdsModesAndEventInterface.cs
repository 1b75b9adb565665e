/*
 * Declares the COM interop surface of an audio component. An enum lists the dispatch ids of its
 * methods and properties, and three enums hold the values of its operation mode, record mode and
 * session type. A dispatch-only event interface gives each of the component's twelve events a
 * fixed DispId. One delegate type per event matches that event's parameters, so managed code can
 * subscribe with them.
 */
namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FUNC members name methods and PROP members name properties. The mix of hex and decimal
    /// literals is only notation: 0x0000000a is 10, which follows 9. No member has the value 12 or
    /// 0x1F minus one, so ids are not contiguous, and a new member must not reuse an existing
    /// value.
    /// </summary>
    public enum SmXISmAudioDispIds
    {
        DISPID_FUNC_AUD_INITIALIZE = 1,
        DISPID_FUNC_AUD_DEINITIALIZE = 2,
        DISPID_FUNC_AUD_ACTIVATECONTROLDEVICE = 3,
        DISPID_FUNC_AUD_DEACTIVATECONTROLDEVICE = 4,
        DISPID_FUNC_AUD_NEWFILE = 5,
        DISPID_FUNC_AUD_OPENFILE = 6,
        DISPID_FUNC_AUD_SAVEFILE = 7,
        DISPID_FUNC_AUD_SAVEFILEAS = 8,
        DISPID_FUNC_AUD_CLOSEFILE = 9,
        DISPID_FUNC_AUD_PLAY = 0x0000000a,
        DISPID_FUNC_AUD_PLAYFROMTO = 11,
        DISPID_FUNC_AUD_PLAYLIST = 13,
        DISPID_FUNC_AUD_STOP = 14,
        DISPID_FUNC_AUD_RECORD = 15,
        DISPID_FUNC_AUD_FASTFORWARD = 0x00000010,
        DISPID_FUNC_AUD_FASTREWIND = 0x00000011,
        DISPID_FUNC_AUD_DELETEFROMTO = 0x00000012,
        DISPID_FUNC_AUD_UNDOLASTDELETE = 0x00000013,
        DISPID_PROP_AUD_AUDIOFEEDBACK = 20,
        DISPID_PROP_AUD_AUDIOFORMAT = 0x00000015,
        DISPID_PROP_AUD_AUTOBACKSPACEINTERVAL = 0x00000016,
        DISPID_PROP_AUD_DEFAULTCONTROLDEVICEHANDLING = 0x00000017,
        DISPID_PROP_AUD_EOSTIME = 0x00000018,
        DISPID_PROP_AUD_FILEMODIFIED = 0x00000019,
        DISPID_PROP_AUD_FILENAME = 0x0000001a,
        DISPID_PROP_AUD_GLOBALPLAYBACKSPEED = 0x0000001b,
        DISPID_PROP_AUD_GLOBALTONE = 0x0000001c,
        DISPID_PROP_AUD_GLOBALWAVEVOLUME = 0x0000001d,
        DISPID_PROP_AUD_LASTERROR = 0x0000001f,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALAUDIO = 0x00000020,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALPOSLEN = 0x00000021,
        DISPID_PROP_AUD_OPENTEMPCOPY = 0x00000022,
        DISPID_PROP_AUD_RECORDMODE = 0x00000023,
        DISPID_PROP_AUD_SOUNDLENGTH = 0x00000024,
        DISPID_PROP_AUD_SOUNDPOSITION = 0x00000025,
        DISPID_PROP_AUD_STATE = 0x00000026,
        DISPID_PROP_AUD_VORLEVEL = 0x00000027,
        DISPID_PROP_AUD_WINDINGSPEED = 40,
        DISPID_PROP_AUD_ISSOMETHINGTOUNDO = 0x00000029,
        DISPID_FUNC_AUD_WINDFROMTO = 0x0000002a,
        DISPID_PROP_AUD_DOWNLOADLENGTH = 0x0000002b,
        DISPID_PROP_AUD_ISDOWNLOADCOMPLETE = 0x0000002c,
        DISPID_PROP_AUD_NOTIFICATIONINTERVALDOWNLOADLEN = 0x0000002d,
        DISPID_PROP_AUD_OPENREADONLY = 0x0000002e,
        DISPID_PROP_AUD_ISRESOURCEAVAILABLE = 0x0000002f,
        DISPID_PROP_AUD_GLOBALFOOTCONTROLSERIALPORT = 0x00000030,
        DISPID_FUNC_AUD_RECORDPAUSE = 0x00000031,
        DISPID_PROP_AUD_LEDSTATE = 50,
        DISPID_FUNC_AUD_RECORDSPOKENINSTRUCTION = 0x00000033,
        DISPID_PROP_AUD_SPOKENINSTRUCTIONLIST = 0x00000034,
        DISPID_PROP_AUD_NEWFILETYPE = 0x00000035,
        DISPID_PROP_AUD_CUSTOMAUDIOFORMAT = 0x00000036,
        DISPID_PROP_AUD_HANDSFREEMODE = 0x00000037,
        DISPID_PROP_AUD_ACRECSTDINDICATION = 0x00000038,
        DISPID_PROP_AUD_RECSTDAFTERNEW = 0x00000039,
        DISPID_PROP_AUD_CONTROLDEVICEBUTTONS = 0x0000003a,
        DISPID_PROP_AUD_ENCRYPTIONPASSWORD = 0x0000003b,
        DISPID_PROP_AUD_ISENCRYPTED = 60,
        DISPID_PROP_AUD_RECORDINDEXMARKER = 0x0000003d,
        DISPID_PROP_AUD_CHANNELCONFIGURATION = 0x0000003e,
        DISPID_PROP_AUD_GLOBALWAVEINVOLUME = 0x0000003f,
        DISPID_PROP_AUD_GLOBALWAVEBALANCE = 0x00000040,
        DISPID_PROP_AUD_PREFERREDWAVEOUTDEVICEID = 0x00000041,
        DISPID_PROP_AUD_PREFERREDWAVEINDEVICEID = 0x00000042,
        DISPID_PROP_AUD_GLOBALWAVEINMUTE = 0x00000043,
        DISPID_PROP_AUD_DEFAULTPLAYBACKDEVICEVOLUME = 0x00000044,
        DISPID_PROP_AUD_DSSPRO256ENABLED = 0x00000045,
        DISPID_FUNC_AUD_OPENAPP = 70,
        DISPID_FUNC_AUD_GETWAVEINDEVICES = 0x00000047,
        DISPID_FUNC_AUD_GETWAVEOUTDEVICES = 0x00000048,
        DISPID_FUNC_AUD_GETSESSIONTYPE = 0x00000049,
        DISPID_FUNC_AUD_CURRENTAUDIOANDMIXERMODE = 0x0000004a,
        DISPID_FUNC_AUD_CURRENTCONTROLMODE = 0x0000004b
    }

    /// <summary>
    /// All values start at 1, so default(SmXOperationMode), which is 0, matches no named member;
    /// the same holds for the two enums below.
    /// </summary>
    [Guid("0929D6D0-788B-4215-A086-D030726AD693")]
    public enum SmXOperationMode
    {
        smxaudOperationModeLocal = 1,
        smxaudOperationModeRemote = 2,
        smxaudOperationModeDisconnected = 3,
        smxaudOperationModeNotSupported = 4
    }

    [Guid("62F65625-0F8A-4D0D-B67F-312719F268B1")]
    public enum SmXRecordMode
    {
        /// <summary>
        /// Insert and overwrite are the two record modes the RecordMode event reports through its
        /// NewRecordMode argument.
        /// </summary>
        smxInsert = 1,
        smxOverwrite = 2
    }

    [Guid("92CF2177-B971-406B-B6F2-4CB38EF9C6AE")]
    public enum SmXSessionType
    {
        smxaudSessionTypeLocal = 1,
        smxaudSessionTypeCitrix = 2,
        smxaudSessionTypeWTS = 3,
        smxaudSessionTypeVMware = 4
    }

    /// <summary>
    /// InterfaceType 2 is ComInterfaceType.InterfaceIsIDispatch, so events arrive through IDispatch
    /// and are matched by DispId, not by method order. Reordering these methods is harmless, but
    /// changing a DispId breaks the binding.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1000), Guid("43B12584-3A7F-44B8-AB9B-378DA01AC57D"), InterfaceType((short) 2)]
    public interface _DSmAudioEvents
    {
        /// <summary>
        /// ControlDevice carries both the device event and the device that raised it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void ControlDevice(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void EOS();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void Error(SmXAudioError Error);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void RecordMode(SmXRecordMode NewRecordMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void SoundLength(int NewLength);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void SoundPosition(int NewPosition);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void State(SmXAudioState NewState);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void Volume(int NewLevel);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void DownloadLength(int NewLength);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void SpokenInstruction();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void VolumeStereo(int left, int right);
        /// <summary>
        /// AppModeData passes its payload as a byte array, the only event argument of that kind
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void AppModeData(byte[] data);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegate types out of what COM sees; each mirrors exactly one
    /// event of _DSmAudioEvents, with the same parameter types and order.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_AppModeDataEventHandler(byte[] data);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ControlDeviceEventHandler(SmXAudioControlDeviceEvent ControlDeviceEvent, SmXAudioControlDevice ControlSource);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_DownloadLengthEventHandler(int NewLength);

    /// <summary>
    /// EOS and SpokenInstruction carry no data, so their handlers take no parameters.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_EOSEventHandler();

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_ErrorEventHandler(SmXAudioError Error);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_RecordModeEventHandler(SmXRecordMode NewRecordMode);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundLengthEventHandler(int NewLength);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SoundPositionEventHandler(int NewPosition);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_SpokenInstructionEventHandler();

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_StateEventHandler(SmXAudioState NewState);

    [ComVisible(false)]
    public delegate void _DSmAudioEvents_VolumeEventHandler(int NewLevel);

    /// <summary>
    /// VolumeStereo gives separate left and right levels, where the Volume event gives a single
    /// level.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DSmAudioEvents_VolumeStereoEventHandler(int left, int right);
}
