/*
 * Mirrors the Win32 WAVEFORMATEX structure for interop. Sequential layout with Pack = 2 keeps the
 * seven fields in declared order with no padding: 2+2+4+4+2+2+2 gives the 18-byte native size.
 * Equality is value-based over all fields.
 */
using System.Runtime.InteropServices;

namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>The format of waveform audio data, laid out as the Win32 structure.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct WAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        /// <summary>Size of the extra format information after the structure (cbSize).</summary>
        public ushort extraInfoSize;

        public static readonly WAVEFORMATEX Empty = new WAVEFORMATEX();

        /// <summary>
        /// All seven fields are compared, including extraInfoSize. Any extra format bytes that
        /// follow the structure are not part of it.
        /// </summary>
        public static bool operator ==(WAVEFORMATEX a, WAVEFORMATEX b)
        {
            return a.wFormatTag == b.wFormatTag && a.nChannels == b.nChannels && a.nSamplesPerSec == b.nSamplesPerSec
                && a.nAvgBytesPerSec == b.nAvgBytesPerSec && a.nBlockAlign == b.nBlockAlign
                && a.wBitsPerSample == b.wBitsPerSample && a.extraInfoSize == b.extraInfoSize;
        }

        public static bool operator !=(WAVEFORMATEX a, WAVEFORMATEX b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is WAVEFORMATEX && this == (WAVEFORMATEX)obj; }

        /// <summary>
        /// Only the tag, sample rate and channel count are hashed, so equal values hash alike. For
        /// PCM mono at 16000 Hz: 65536 ^ 16000 ^ 256 = 81792.
        /// </summary>
        public override int GetHashCode() { return (wFormatTag << 16) ^ (int)nSamplesPerSec ^ (nChannels << 8); }
    }
}
