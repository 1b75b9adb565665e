using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Audio
{
    /// <summary>The audio formats available to record and convert to, and the file extensions they are stored under.</summary>
    public static class AudioFormatHelper
    {
        private const string WAV_EXTENSION = "WAV";

        private static List<SupportedAudioFormat> s_allSubformats = new List<SupportedAudioFormat>();

        /// <summary>Reads the available formats again from the supported audio formats.</summary>
        public static void refreshAudioFormats()
        {
            s_allSubformats = new List<SupportedAudioFormat>(SupportedAudioFormats.All);
        }

        public static int NumOfAllSubformats
        {
            get { return s_allSubformats.Count; }
        }

        public static IList<SupportedAudioFormat> AllSubformats
        {
            get { return s_allSubformats.AsReadOnly(); }
        }

        /// <summary>The extension (without the dot) a dictation in <paramref name="format"/> is stored under; WAV for a format not listed.</summary>
        public static string getFileExtensionByAudioFormat(WAVEFORMATEX format)
        {
            SupportedAudioFormat found = s_allSubformats.Find(f => f.Matches(format));
            return found != null ? found.Extension : WAV_EXTENSION;
        }
    }
}
