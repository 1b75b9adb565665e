namespace Zentevik.GALNENIA.SpeechMagic.SmXAudioLib
{
    using System.Runtime.InteropServices;

    /// <summary>One wave input or output device as listed by GetWaveInDevices/GetWaveOutDevices.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WaveDevice
    {
        public int DeviceID;

        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
    }
}
