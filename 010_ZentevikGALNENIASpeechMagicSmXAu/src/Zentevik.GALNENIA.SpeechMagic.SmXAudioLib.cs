/*
 * Declares the .NET interop surface for a COM audio component. ISmAudio is a dual interface
 * covering file handling, transport control (play, record, wind, delete with undo), global volume
 * and tone settings, and device queries. SmAudioClass is a creatable class that exposes the same
 * members plus twelve events, and the enums and the wave-format struct are the types those members
 * take and return. A caller creates SmAudioClass with new, which makes the runtime create the COM
 * object named by its CLSID, and then calls members on the class or through ISmAudio; every call
 * goes through the runtime's COM wrapper, not managed code. Because everything here binds to an
 * existing COM type library, the GUIDs, DispIds, member order and struct layout must stay exactly
 * as they are.
 */
namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// ComImport marks this as a description of an existing COM interface, identified by its IID,
    /// not a managed interface to implement. FDual means the server accepts calls both through its
    /// vtable and through IDispatch by DispId. Managed calls go through the vtable, so declaration
    /// order must match the server's slot order; inserting, removing or reordering a member shifts
    /// every later call onto the wrong slot. The DispIds skip values (no 12, none from 20 to 26)
    /// and must not be renumbered.
    /// </summary>
    [Guid("17872239-4DB1-4194-BB3A-D6CA93AC9AD3")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [ComImport()]
    public interface ISmAudio {

        /// <summary>
        /// InternalCall, here and on every member below, tells the runtime that it supplies the
        /// body and forwards the call to the COM object. Because no member uses PreserveSig, a
        /// failing HRESULT from the server is thrown as a .NET exception instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Initialize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Deinitialize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void ActivateControlDevice();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void DeactivateControlDevice();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void NewFile();

        /// <summary>
        /// The file name is marshaled as a BSTR, the COM length-prefixed string type, which the
        /// interop layer allocates for the call and frees afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void OpenFile([MarshalAs(UnmanagedType.BStr)] string FileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void SaveFile();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void SaveFileAs([MarshalAs(UnmanagedType.BStr)] string NewFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void CloseFile();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Play();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void PlayFromTo(int From, int To);

        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a COM VARIANT, so this
        /// signature does not fix what shape of data the list must have.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void PlayList([MarshalAs(UnmanagedType.Struct)] object PlayList);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void Stop();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void Record();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void FastForward();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void FastRewind();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        void DeleteFromTo(int From, int To);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        void UndoLastDelete();
        /// <summary>
        /// Each property becomes a get and a set accessor sharing one DispId, so every read or
        /// write is a cross-component COM call, not a field access.
        /// </summary>
        [DispId(27)]
        int GlobalPlaybackSpeed { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(28)]
        int GlobalTone { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(29)]
        int GlobalWaveVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        /// <summary>
        /// SoundLength and State have getters only, so assigning to them does not compile.
        /// </summary>
        [DispId(36)]
        int SoundLength { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// C# enums accept any underlying int, so a state value from the server with no matching
        /// SmXAudioState member still arrives without error.
        /// </summary>
        [DispId(38)]
        SmXAudioState State { [MethodImpl(MethodImplOptions.InternalCall)] get; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        void WindFromTo(int From, int To);
        /// <summary>
        /// In COM interop, bool marshals as VARIANT_BOOL, so true reaches the server as -1 and
        /// false as 0.
        /// </summary>
        [DispId(46)]
        bool OpenReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        /// <summary>
        /// The server exposes IsResourceAvailable as a property that takes an argument, which C#
        /// can only express as an explicit accessor method. SpecialName flags it as an accessor in
        /// metadata, and callers write
        /// get_IsResourceAvailable(SmXAudioResource.smxaudAudioInputDevice).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(47)]
        bool get_IsResourceAvailable([In()] SmXAudioResource enResource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        void RecordPause();
        /// <summary>
        /// Values read back may print under an alias name, because SmXAudioLEDState gives two of
        /// its values two names each.
        /// </summary>
        [DispId(50)]
        SmXAudioLEDState LEDState { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        void RecordSpokenInstruction();
        /// <summary>
        /// Returns whatever VARIANT the server fills, boxed as object, so check its runtime type
        /// before casting.
        /// </summary>
        [DispId(52)]
        object SpokenInstructionList { [MethodImpl(MethodImplOptions.InternalCall)] get; }


        /// <summary>
        /// CustomAudioFormat's getter returns the struct by value while its setter takes it by
        /// reference, so the pair cannot be one C# property and is declared as two accessor methods
        /// under DispId 54. FBindable and FRequestEdit are type-library flags: the property sends
        /// change notifications and asks permission before it changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(54)]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        SmXAudioWAVEFORMATEX get_CustomAudioFormat();

        /// <summary>
        /// ref with [In] passes the struct in one direction only. The marshaler converts it to
        /// native layout for the call and does not copy it back, so any change the server makes is
        /// not seen by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        [DispId(54)]
        void set_CustomAudioFormat([In()] ref SmXAudioWAVEFORMATEX pVal);

        /// <summary>
        /// ControlDeviceButtons is a boolean property indexed by device, so it is a get_/set_ pair
        /// sharing DispId 58. For example,
        /// set_ControlDeviceButtons(SmXAudioControlDevice.smxaudFootControl, false) writes the
        /// entry indexed by value 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(58)]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        bool get_ControlDeviceButtons(SmXAudioControlDevice ControlSource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(58)]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        void set_ControlDeviceButtons(SmXAudioControlDevice ControlSource, [In()] bool pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        void RecordIndexMarker();
        [DispId(64)]
        int GlobalWaveBalance { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(67)]
        bool GlobalWaveInMute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(68)]
        int DefaultPlaybackDeviceVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(70)]
        void OpenApp();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(71)]
        WaveDevice[] GetWaveInDevices();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(72)]
        WaveDevice[] GetWaveOutDevices();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(73)]
        SmXSessionType GetSessionType();
    }

    /// <summary>
    /// ComImport with FCanCreate makes this a creatable COM class. new SmAudioClass() has the
    /// runtime create the object registered under this CLSID and throws a COMException when that
    /// class is not registered. The ComSourceInterfaces string names the outgoing event interface
    /// by its full managed type name, ended by the double null the attribute expects; renaming or
    /// moving that interface breaks event hookup.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8D246791-4053-4BB5-9563-95DF96B8868F")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("Zentevik.GALNENIA.SpeechMagic.SmXAudioLib._DSmAudioEvents\0\0")]
    [ComImport()]
    public class SmAudioClass : ISmAudio, SmAudio, _DSmAudioEvents_Event {
        
        /// <summary>
        /// Every extern member below repeats an ISmAudio member with the same DispId and has no
        /// managed body. Calling it on the class makes the same COM call as calling it through
        /// ISmAudio, so the class and the interface must be edited together.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Initialize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Deinitialize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void ActivateControlDevice();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void DeactivateControlDevice();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void NewFile();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void OpenFile([MarshalAs(UnmanagedType.BStr)] string FileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void SaveFile();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void SaveFileAs([MarshalAs(UnmanagedType.BStr)] string NewFileName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CloseFile();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Play();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void PlayFromTo(int From, int To);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void PlayList([MarshalAs(UnmanagedType.Struct)] object PlayList);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern void Stop();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        public virtual extern void Record();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern void FastForward();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void FastRewind();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void DeleteFromTo(int From, int To);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void UndoLastDelete();
        [DispId(27)]
        public virtual extern int GlobalPlaybackSpeed { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(28)]
        public virtual extern int GlobalTone { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(29)]
        public virtual extern int GlobalWaveVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(36)]
        public virtual extern int SoundLength { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        [DispId(38)]
        public virtual extern SmXAudioState State { [MethodImpl(MethodImplOptions.InternalCall)] get; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern void WindFromTo(int From, int To);
        [DispId(46)]
        public virtual extern bool OpenReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(47)]
        public virtual extern bool get_IsResourceAvailable([In()] SmXAudioResource enResource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern void RecordPause();
        [DispId(50)]
        public virtual extern SmXAudioLEDState LEDState { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void RecordSpokenInstruction();
        [DispId(52)]
        public virtual extern object SpokenInstructionList { [MethodImpl(MethodImplOptions.InternalCall)] get; }


        /// <summary>
        /// This is the same get_/set_ pair as in ISmAudio with both accessors on DispId 54; the
        /// attribute order differs from the interface, which has no effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        [DispId(54)]
        public virtual extern SmXAudioWAVEFORMATEX get_CustomAudioFormat();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        [DispId(54)]
        public virtual extern void set_CustomAudioFormat([In()] ref SmXAudioWAVEFORMATEX pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        [DispId(58)]
        public virtual extern bool get_ControlDeviceButtons(SmXAudioControlDevice ControlSource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable | TypeLibFuncFlags.FRequestEdit)]
        [DispId(58)]
        public virtual extern void set_ControlDeviceButtons(SmXAudioControlDevice ControlSource, [In()] bool pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern void RecordIndexMarker();
        [DispId(64)]
        public virtual extern int GlobalWaveBalance { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(67)]
        public virtual extern bool GlobalWaveInMute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [DispId(68)]
        public virtual extern int DefaultPlaybackDeviceVolume { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }


        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(70)]
        public virtual extern void OpenApp();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(71)]
        public virtual extern WaveDevice[] GetWaveInDevices();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(72)]
        public virtual extern WaveDevice[] GetWaveOutDevices();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(73)]
        public virtual extern SmXSessionType GetSessionType();

        /// <summary>
        /// None of these events has a managed backing field. Adding the first handler makes the
        /// runtime connect a sink to the server's event source, and the server then raises the
        /// event through that connection.
        /// </summary>
        public virtual extern event _DSmAudioEvents_ControlDeviceEventHandler ControlDevice;

        public virtual extern event _DSmAudioEvents_EOSEventHandler EOS;

        public virtual extern event _DSmAudioEvents_ErrorEventHandler Error;

        public virtual extern event _DSmAudioEvents_RecordModeEventHandler RecordMode;

        /// <summary>
        /// Named _DSmAudioEvents_Event_SoundLength, not SoundLength, because the class already has
        /// a SoundLength property and C# forbids two members with one name. Subscribe using this
        /// long name; it lines up with DISPID_EVENT_AUD_SOUNDLENGTH (5).
        /// </summary>
        public virtual extern event _DSmAudioEvents_SoundLengthEventHandler _DSmAudioEvents_Event_SoundLength;

        public virtual extern event _DSmAudioEvents_SoundPositionEventHandler SoundPosition;

        /// <summary>
        /// Renamed for the same reason as the SoundLength event, since a State property already
        /// exists; it lines up with DISPID_EVENT_AUD_STATE (7).
        /// </summary>
        public virtual extern event _DSmAudioEvents_StateEventHandler _DSmAudioEvents_Event_State;

        public virtual extern event _DSmAudioEvents_VolumeEventHandler Volume;

        public virtual extern event _DSmAudioEvents_DownloadLengthEventHandler DownloadLength;

        public virtual extern event _DSmAudioEvents_SpokenInstructionEventHandler SpokenInstruction;

        public virtual extern event _DSmAudioEvents_VolumeStereoEventHandler VolumeStereo;

        public virtual extern event _DSmAudioEvents_AppModeDataEventHandler AppModeData;
    }

    /// <summary>
    /// Picks which device the ControlDeviceButtons accessors address. Values start at 1, so
    /// default(SmXAudioControlDevice) is 0, which names no device.
    /// </summary>
    [Guid("B4EB4FF1-3EDF-4F08-ABE4-2057350E367F")]
    public enum SmXAudioControlDevice {
        
        smxaudSpeechMike = 1,
        
        smxaudFootControl = 2,
    }

    /// <summary>
    /// Through value 56, each control has an odd Pressed code followed by a Released code one
    /// higher. For a Pressed code p, the release is p + 1: smxaudFastRewindPressed is 11 and
    /// smxaudFastRewindReleased is 12. Inserting a member mid-list would shift that pairing for
    /// every later value.
    /// </summary>
    [Guid("29088B47-60F0-4550-88E3-05ACC2F39A71")]
    public enum SmXAudioControlDeviceEvent {
        
        smxaudStopPressed = 1,
        
        smxaudStopReleased = 2,
        
        smxaudPlayPressed = 3,
        
        smxaudPlayReleased = 4,
        
        smxaudRecordPressed = 5,
        
        smxaudRecordReleased = 6,
        
        smxaudInsertPressed = 7,
        
        smxaudInsertReleased = 8,
        
        smxaudEOLPressed = 9,
        
        smxaudEOLReleased = 10,
        
        smxaudFastRewindPressed = 11,
        
        smxaudFastRewindReleased = 12,
        
        smxaudFastForwardPressed = 13,
        
        smxaudFastForwardReleased = 14,
        
        smxaudPriorityPressed = 15,
        
        smxaudPriorityReleased = 16,
        
        smxaudCommandPressed = 17,
        
        smxaudCommandReleased = 18,
        
        smxaudPlayStopTogglePressed = 19,
        
        smxaudPlayStopToggleReleased = 20,
        
        smxaudTriggerPressed = 21,
        
        smxaudTriggerReleased = 22,
        
        smxaudDirectStopPressed = 23,
        
        smxaudDirectStopReleased = 24,
        
        smxaudDirectPlayPressed = 25,
        
        smxaudDirectPlayReleased = 26,
        
        smxaudDirectRecordPressed = 27,
        
        smxaudDirectRecordReleased = 28,
        
        smxaudDLSPressed = 29,
        
        smxaudDLSReleased = 30,
        
        smxaudDELPressed = 31,
        
        smxaudDELReleased = 32,
        
        smxaudJogDialUpPressed = 33,
        
        smxaudJogdialUpReleased = 34,
        
        smxaudJogDialDownPressed = 35,
        
        smxaudJogDialDownReleased = 36,
        
        smxaudJogDialPressed = 37,
        
        smxaudJogDialReleased = 38,
        
        smxaudInsertRecordPressed = 39,
        
        smxaudInsertRecordReleased = 40,
        
        smxaudInstructionPressed = 41,
        
        smxaudInstructionReleased = 42,
        
        smxaudFunction1Pressed = 43,
        
        smxaudFunction1Released = 44,
        
        smxaudFunction2Pressed = 45,
        
        smxaudFunction2Released = 46,
        
        smxaudFunction3Pressed = 47,
        
        smxaudFunction3Released = 48,
        
        smxaudFunction4Pressed = 49,
        
        smxaudFunction4Released = 50,
        
        smxaudSmart1Pressed = 51,
        
        smxaudSmart1Released = 52,
        
        smxaudSmart2Pressed = 53,
        
        smxaudSmart2Released = 54,
        
        smxaudProgrammable1Pressed = 55,
        
        smxaudProgrammable1Released = 56,
        
        /// <summary>
        /// Codes 57 to 60 are state changes rather than button presses, but they still come in
        /// odd-then-even opposite pairs. Codes 61 and 62 return to the Pressed/Released pattern.
        /// </summary>
        smxaudSMAOutOfRange = 57,
        
        smxaudSMABackInRange = 58,
        
        smxaudMotionControlPickedUp = 59,
        
        smxaudMotionControlLaidDown = 60,
        
        smxaudSmart3Pressed = 61,
        
        smxaudSmart3Released = 62,
    }

    /// <summary>
    /// Result codes as signed 32-bit HRESULTs. Only 0 and 1 are success codes; every other member
    /// is negative, and a set sign bit marks failure in COM. The runtime turns some standard
    /// failure codes into specific exception types, such as smxaudINVALIDARG into ArgumentException
    /// and smxaudNOTIMPL into NotImplementedException, and others into COMException. The
    /// exception's HResult can be cast to this enum to find the member.
    /// </summary>
    [Guid("B9A5BB8A-7F68-4F45-924E-61A4102D7B14")]
    public enum SmXAudioError {
        
        smxaudOK = 0,
        
        smxaudPOINTER = -2147467261,
        
        smxaudNOTIMPL = -2147467263,
        
        smxaudINVALIDARG = -2147024809,
        
        smxaudFAIL = -2147467259,
        
        /// <summary>
        /// smxaudFALSE is a success code. Because no member uses PreserveSig, a call that returns
        /// it completes normally, and the caller cannot see the value.
        /// </summary>
        smxaudFALSE = 1,
        
        /// <summary>
        /// The component-specific codes are neither contiguous nor in declaration order:
        /// smxaudOutOfDiskspace is lower than smxaudDiskspaceWarning, which is declared before it.
        /// Compare against members instead of testing numeric ranges.
        /// </summary>
        smxaudNotInitialized = -2147218943,
        
        smxaudIncorrectState = -2147218942,
        
        smxaudCouldNotStartPlayback = -2147218941,
        
        smxaudCouldNotCreateNewSoundFile = -2147218940,
        
        smxaudCouldNotOpenSoundFile = -2147218939,
        
        smxaudCouldNotSaveSoundFile = -2147218938,
        
        smxaudNoSoundCard = -2147218937,
        
        smxaudOutOfMemory = -2147217944,
        
        smxaudFileNotFound = -2147217943,
        
        smxaudOutOfRange = -2147217942,
        
        smxaudInvalidFile = -2147217941,
        
        smxaudWaveOutputDevicesInUse = -2147217940,
        
        smxaudWaveInputDevicesInUse = -2147217939,
        
        smxaudWaveInputDevicesUnsuitable = -2147217938,
        
        smxaudWaveOutputDevicesUnsuitable = -2147217937,
        
        smxaudNothingToUndo = -2147217936,
        
        smxaudFileExists = -2147217935,
        
        smxaudPathNotFound = -2147217934,
        
        smxaudFileReadOnly = -2147217933,
        
        smxaudFileInUse = -2147217932,
        
        smxaudUnsupportedFileFormat = -2147217931,
        
        smxaudUnsupportedWaveFormat = -2147217930,
        
        smxaudDriveWriteProtected = -2147217929,
        
        smxaudMCIUnspecific = -2147217928,
        
        smxaudDriverNotInstalled = -2147217927,
        
        smxaudDeviceOpen = -2147217926,
        
        smxaudInternal = -2147216946,
        
        smxaudUnexpected = -2147216945,
        
        smxaudDiskspaceWarning = -2147218934,
        
        smxaudOutOfDiskspace = -2147218936,
        
        smxaudRealtimeViolation = -2147218935,
        
        smxaudFailureStop = -2147218932,
        
        smxaudIncorrectUsage = -2147218930,
        
        smxaudNoMoreData = -2147218929,
        
        smxaudSpokenInstructionsNotSupported = -2147218928,
        
        smxaudPassword = -2147218927,
    }

    /// <summary>
    /// Values 0 to 3 name a default or custom choice rather than an encoding, and the named
    /// encodings start at 100, leaving 4 to 99 without members.
    /// </summary>
    [Guid("18BE32A1-1CED-4E18-BEC3-C006D7A7FF3C")]
    public enum SmXAudioFormat {
        
        smxUnspecified = 0,
        
        smxZentevikDefault = 1,
        
        smxSystemDefault = 2,

        smxCustomAudioFormat = 3,
        
        smxCELPFB = 100,
        
        smxCELP = 101,
        
        smxLPCBB = 102,
        
        smxPCM16Bit16kHzMono = 103,
        
        smxPCM16Bit11025HzMono = 104,
        
        smxPCM16Bit8kHzMono = 105,
        
        smxPCM16Bit22050HzMono = 106,
        
        smxCELP8kHzMono = 107,
        
        smxSTANDARDPLAY = 108,
        
        smxLONGPLAYmobile = 109,
        
        smxGSM610_11025HzMono = 110,
        
        smxGSM610_8kHzMono = 111,
        
        smxIMAADPCM4Bit8kHzMono = 112,
        
        smxCCITTALaw8Bit8kHzMono = 113,
        
        smxCCITTuLaw8Bit8kHzMono = 114,
        
        smxQUALITYPLAY = 115,
        
        smxZentevikSpeexHQ = 116,

        smxZentevikSpeexLQ = 117,
    }

    /// <summary>
    /// Two of the LED modes carry two names: eModeOff has smxaudStop's value (1), and eModeRecord
    /// has smxaudRecordInsert's value (5).
    /// </summary>
    [Guid("303DA2A4-AB0F-4283-B264-666D6ADE86FE")]
    public enum SmXAudioLEDState {
        
        smxaudDefault = 0,
        
        smxaudStop = 1,
        
        smxaudPlay = 2,
        
        smxaudFastForward = 3,
        
        smxaudFastRewind = 4,
        
        smxaudRecordInsert = 5,
        
        smxaudRecordOverwrite = 6,
        
        smxaudRecordPauseInsert = 7,
        
        smxaudRecordPauseOverwrite = 8,
        
        smxaudCmd = 9,
        
        smxaudCmdPause = 10,

        /// <summary>
        /// Because two names share value 1, ToString or Enum.GetName on a value of 1 may return
        /// either name, so compare values rather than formatted text.
        /// </summary>
        eModeOff = smxaudStop,

        eModeRecord = smxaudRecordInsert,
    }

    /// <summary>
    /// These are the resources get_IsResourceAvailable is asked about. The parameter accepts any
    /// int cast to this type, and that value is passed to the server as it stands.
    /// </summary>
    [Guid("A8A528C3-3F32-4DDA-B503-EBE046CD846F")]
    public enum SmXAudioResource {
        
        smxaudPSPMCIAudioDriver = 0,
        
        smxaudPSPMCIControlDriver = 1,
        
        smxaudAudioInputDevice = 2,
        
        smxaudAudioOutputDevice = 3,
        
        /// <summary>
        /// Values jump from 3 to 6, so 4 and 5 have no member.
        /// </summary>
        smxaudSpeechMikePro = 6,

        smxaudSpeechMikeProUSB = 7,
        
        smxaudFootControlUSBAdapter = 8,
        
        smxaudSpeechMikeClassicUSBInternational = 9,
        
        smxaudSpeechMikeClassicUSBAmerican = 10,
        
        smxaudSpeechMikeClassicInternational = 11,
        
        smxaudSpeechMikeClassicAmerican = 12,
        
        smxaudVECFootControlUSB = 13,
        
        smxaudDVIFootControlUSB = 14,
        
        smxaudSpeechMikeProUSBBarcode = 15,
        
        smxaudSpeechMikeClassicUSBBarcodeInternational = 16,
        
        smxaudSpeechMikeClassicUSBBarcodeAmerican = 17,
        
        smxaudFootControlUSB = 18,
        
        smxaudDPM2 = 19,
        
        smxaudSpeechMikeII = 20,
    }

    /// <summary>
    /// There is no member for 0, so default(SmXAudioState) matches no named state.
    /// </summary>
    [Guid("67D2658B-4011-4C42-8700-4CC8D8BD34B1")]
    public enum SmXAudioState {
        smxStop = 1,
        
        smxPlayback = 2,
        
        smxFastForward = 3,
        
        smxFastRewind = 4,
        
        smxRecord = 5,
        
        smxNoSoundFile = 6,
        
        smxVORStop = 7,
        
        smxRecordPause = 8,

        smxRecordSpokenInstruction = 9,

        /// <summary>
        /// Stopped is an alias of smxStop (1). Both names compare equal, and formatting the value 1
        /// may print either one.
        /// </summary>
        Stopped = smxStop,
    }

    /// <summary>
    /// Mirrors the Windows WAVEFORMATEX fields followed by a fixed 100-byte extra block. With
    /// Pack=4, the seven fields occupy bytes 0 to 17, with the two ints at offsets 4 and 8. cbExtra
    /// fills bytes 18 to 117, and the native size pads to 120, a multiple of 4. Changing a field
    /// type, the field order or SizeConst changes that layout and breaks the CustomAudioFormat
    /// accessors.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    [Guid("79BF8A60-CEFF-4606-A478-6078886CDCA0")]
    public struct SmXAudioWAVEFORMATEX {
        /// <summary>
        /// For 16-bit, 16 kHz mono PCM: nChannels is 1, nSamplesPerSec 16000 and wBitsPerSample 16.
        /// nBlockAlign is 1 × 16 / 8 = 2, and nAvgBytesPerSec is 16000 × 2 = 32000.
        /// </summary>
        public short wFormatTag;
        
        public short nChannels;
        
        public int nSamplesPerSec;
        
        public int nAvgBytesPerSec;
        
        public short nBlockAlign;
        
        public short wBitsPerSample;
        
        /// <summary>
        /// cbSize counts the format-specific bytes after the standard fields, which sit in cbExtra.
        /// It is 0 for plain PCM, and a value above 100 describes more bytes than cbExtra holds.
        /// </summary>
        public short cbSize;
        
        /// <summary>
        /// Marshaled inline as exactly SizeConst bytes. An array shorter than 100 is rejected when
        /// the struct is marshaled, so allocate new byte[100] even when cbSize is 0.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType=UnmanagedType.U1, SizeConst=100)]
        public byte[] cbExtra;
    }

    /// <summary>
    /// Values start at 1, so default(SmXChannelConfiguration) is 0 and names no channel choice.
    /// </summary>
    [Guid("5B24A42A-9743-4344-9F39-3F3835EF5FA1")]
    public enum SmXChannelConfiguration {
        
        smxaudChannelSelectMono = 1,
        
        smxaudChannelSelectStereo = 2,
        
        smxaudChannelSelectLeft = 3,
        
        smxaudChannelSelectRight = 4,
    }

    /// <summary>
    /// These are the dispatch IDs of the outgoing event interface. The values 1 to 12 follow the
    /// same order as the twelve events declared on SmAudioClass, from ControlDevice as 1 to
    /// AppModeData as 12.
    /// </summary>
    public enum SmXDSmAudioEventDispIds {
        
        DISPID_EVENT_AUD_CONTROLDEVICE = 1,
        
        DISPID_EVENT_AUD_EOS = 2,
        
        DISPID_EVENT_AUD_ERROR = 3,
        
        DISPID_EVENT_AUD_RECORDMODE = 4,
        
        DISPID_EVENT_AUD_SOUNDLENGTH = 5,
        
        DISPID_EVENT_AUD_SOUNDPOSITION = 6,
        
        DISPID_EVENT_AUD_STATE = 7,
        
        DISPID_EVENT_AUD_VOLUME = 8,
        
        DISPID_EVENT_AUD_DOWNLOADLENGTH = 9,
        
        DISPID_EVENT_AUD_SPOKENINSTRUCTION = 10,
        
        DISPID_EVENT_AUD_VOLUME_STEREO = 11,
        
        DISPID_EVENT_AUD_APP_MODE_DATA = 12,
    }

    /// <summary>
    /// smxaudDictation is 0, so it is also the value of default(SmXFileType) and of any field left
    /// unset.
    /// </summary>
    [Guid("3C4FB64A-1D01-48C4-8059-7D0D88E8AF28")]
    public enum SmXFileType {
        smxaudDictation = 0,

        smxaudSpecialInstruction = 1,
    }
}
