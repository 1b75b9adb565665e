/*
 * Describes one audio format by a name, a display text, a file extension and a WAVEFORMATEX
 * header, and compares recorded headers against it. ParseWaveFormat turns seven comma-separated
 * numbers into that header, so a format can be built from text as well as from code, and Matches
 * then decides by codec tag, channel count and sample rate alone.
 */
using System;
using System.Globalization;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats
{
    /// <summary>An audio format the application records and converts to, with the file extension it is stored under.</summary>
    public class SupportedAudioFormat
    {
        public SupportedAudioFormat(string name, string displayName, string extension, WAVEFORMATEX waveFormatEx)
        {
            Name = name;
            DisplayName = displayName;
            Extension = extension;
            WaveFormatEx = waveFormatEx;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>The file extension without the dot, e.g. "WAV".</summary>
        public string Extension { get; private set; }

        public WAVEFORMATEX WaveFormatEx { get; private set; }

        /// <summary>Whether <paramref name="format"/> is this format: same codec, channels and sample rate.</summary>
        public bool Matches(WAVEFORMATEX format)
        {
            // Average bytes per second, block alignment, bits per sample and extra size are not
            // compared, so two headers with the same tag, one channel and 11025 Hz match even when
            // those other fields differ.
            return format.wFormatTag == WaveFormatEx.wFormatTag && format.nChannels == WaveFormatEx.nChannels
                && format.nSamplesPerSec == WaveFormatEx.nSamplesPerSec;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>Reads "tag,channels,samplesPerSec,avgBytesPerSec,blockAlign,bitsPerSample,extraSize".</summary>
        public static WAVEFORMATEX ParseWaveFormat(string text)
        {
            string[] parts = text.Split(',');
            // Exactly seven values are accepted, so "1,2,3" throws FormatException here, and a
            // value that is not a whole number or is too large for its field throws from Parse.
            if (parts.Length != 7)
                throw new FormatException("An audio format needs 7 values: " + text);
            return new WAVEFORMATEX
            {
                wFormatTag = ushort.Parse(parts[0], CultureInfo.InvariantCulture),
                nChannels = ushort.Parse(parts[1], CultureInfo.InvariantCulture),
                nSamplesPerSec = uint.Parse(parts[2], CultureInfo.InvariantCulture),
                nAvgBytesPerSec = uint.Parse(parts[3], CultureInfo.InvariantCulture),
                nBlockAlign = ushort.Parse(parts[4], CultureInfo.InvariantCulture),
                wBitsPerSample = ushort.Parse(parts[5], CultureInfo.InvariantCulture),
                extraInfoSize = ushort.Parse(parts[6], CultureInfo.InvariantCulture)
            };
        }
    }
}
