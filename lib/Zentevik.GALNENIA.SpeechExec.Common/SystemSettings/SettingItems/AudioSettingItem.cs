/*
 * Converts an audio-format setting between its stored comma-separated text and a WAVEFORMATEX
 * value, field by field in a fixed order.
 */
using System.Globalization;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>A setting holding an audio format, stored as "tag,channels,samplesPerSec,avgBytesPerSec,blockAlign,bitsPerSample,extraSize".</summary>
    public class AudioSettingItem : SettingItemBase
    {
        public AudioSettingItem(SettingID id, string value) : base(id, value) { }

        public WAVEFORMATEX WaveFormatEX
        {
            get
            {
                string[] parts = Value.Split(',');
                // Any count other than seven, such as an empty value that splits into a single
                // part, yields WAVEFORMATEX.Empty instead of a partial format. A part that isn't a
                // number still throws from Parse.
                if (parts.Length != 7)
                    return WAVEFORMATEX.Empty;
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
            set
            {
                // Writes the seven fields in the order the getter reads them back. For example, a
                // mono 16-bit 8000 Hz format is stored as 1,1,8000,16000,2,16,0.
                Value = string.Join(",", value.wFormatTag, value.nChannels, value.nSamplesPerSec, value.nAvgBytesPerSec,
                    value.nBlockAlign, value.wBitsPerSample, value.extraInfoSize);
            }
        }
    }
}
