/*
 * Tests that the supported audio formats load from the formats file and map to file extensions.
 * SupportedAudioFormats.initialize loads the list and AudioFormatHelper.refreshAudioFormats
 * rebuilds the helper's view of it, so every check runs after both calls. Both tests change the
 * same static state, and the second test shows what is left when loading fails.
 */
using System;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The supported audio formats as the Worklist loads them at start and its conversion reads them.</summary>
    public class CommonAudioFormatsTests
    {
        [Fact]
        public void ShippedFormatsFile_GivesTheFormatsAndTheirExtensions()
        {
            SupportedAudioFormats.initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportedAudioFormats.xml"));
            // The helper's count and extension lookups are read only after this refresh.
            AudioFormatHelper.refreshAudioFormats();

            // The shipped file gives 5 subformats. The built-in set, seen in the failure test, has
            // 3.
            Assert.Equal(5, AudioFormatHelper.NumOfAllSubformats);
            Assert.Equal("DSS", AudioFormatHelper.getFileExtensionByAudioFormat(SupportedAudioFormats.STANDARDPLAY.WaveFormatEx));
            Assert.Equal("DS2", AudioFormatHelper.getFileExtensionByAudioFormat(SupportedAudioFormats.QUALITYPLAY.WaveFormatEx));
            Assert.Equal("WAV", AudioFormatHelper.getFileExtensionByAudioFormat(SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx));
            // This format is built on the spot and is not one of the named formats, yet it still
            // maps to WAV.
            Assert.Equal("WAV", AudioFormatHelper.getFileExtensionByAudioFormat(new WAVEFORMATEX { wFormatTag = 85, nChannels = 1, nSamplesPerSec = 8000 }));
            Assert.True(SupportedAudioFormats.isQualityPlay(SupportedAudioFormats.QUALITYPLAY.WaveFormatEx));
            Assert.False(SupportedAudioFormats.isQualityPlay(SupportedAudioFormats.STANDARDPLAY.WaveFormatEx));
            // The GSM format from the file has real data, not the empty value.
            Assert.True(SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx != WAVEFORMATEX.Empty);
        }

        [Fact]
        public void MissingFormatsFile_Throws_AndTheBuiltInFormatsRemain()
        {
            // A random GUID name in the temp folder is sure not to exist. ThrowsAny also accepts
            // IOException subclasses such as FileNotFoundException.
            Assert.ThrowsAny<IOException>(() => SupportedAudioFormats.initialize(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml")));
            AudioFormatHelper.refreshAudioFormats();

            // After the failed load, the refresh still finds the 3 built-in subformats.
            Assert.Equal(3, AudioFormatHelper.NumOfAllSubformats);
            Assert.Equal("DSS", AudioFormatHelper.getFileExtensionByAudioFormat(SupportedAudioFormats.STANDARDPLAY.WaveFormatEx));
        }
    }
}
