using System.Collections.Generic;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats
{
    /// <summary>
    /// The audio formats the application offers. The formats the code names are built in; the supported audio
    /// formats file (SupportedAudioFormats.xml beside the program or in the SpeechExec root folder) can redefine
    /// them and add more:
    /// &lt;SUPPORTEDAUDIOFORMATS&gt;&lt;FORMAT NAME="..." DISPLAYNAME="..." EXTENSION="WAV" WAVEFORMAT="tag,channels,samplesPerSec,avgBytesPerSec,blockAlign,bitsPerSample,extraSize"/&gt;&lt;/SUPPORTEDAUDIOFORMATS&gt;.
    /// </summary>
    public static class SupportedAudioFormats
    {
        public const string STANDARDPLAY_NAME = "STANDARDPLAY";
        public const string QUALITYPLAY_NAME = "QUALITYPLAY";
        public const string GSM610_11025HZMONO_NAME = "GSM610_11025HzMono";

        private static readonly List<SupportedAudioFormat> s_formats = new List<SupportedAudioFormat>();

        static SupportedAudioFormats()
        {
            setDefaults();
        }

        /// <summary>The DSS format of the recorders (Standard Play).</summary>
        public static SupportedAudioFormat STANDARDPLAY
        {
            get { return getByName(STANDARDPLAY_NAME); }
        }

        /// <summary>The DSS Pro format of the recorders (Quality Play), stored as DS2.</summary>
        public static SupportedAudioFormat QUALITYPLAY
        {
            get { return getByName(QUALITYPLAY_NAME); }
        }

        public static SupportedAudioFormat GSM610_11025HzMono
        {
            get { return getByName(GSM610_11025HZMONO_NAME); }
        }

        /// <summary>All formats, in the order of the file.</summary>
        public static IList<SupportedAudioFormat> All
        {
            get { return s_formats.AsReadOnly(); }
        }

        /// <summary>Loads the formats of the file over the built-in ones; throws when the file can't be read.</summary>
        public static void initialize(string supportedAudioFormatsFile)
        {
            setDefaults();
            var doc = new XmlDocument();
            doc.Load(supportedAudioFormatsFile);
            foreach (XmlElement element in doc.SelectNodes("/SUPPORTEDAUDIOFORMATS/FORMAT"))
            {
                var format = new SupportedAudioFormat(element.GetAttribute("NAME"), element.GetAttribute("DISPLAYNAME"),
                    element.GetAttribute("EXTENSION"), SupportedAudioFormat.ParseWaveFormat(element.GetAttribute("WAVEFORMAT")));
                int index = s_formats.FindIndex(f => f.Name == format.Name);
                if (index >= 0)
                    s_formats[index] = format;
                else
                    s_formats.Add(format);
            }
        }

        /// <summary>Whether the format is the Quality Play (DS2) format.</summary>
        public static bool isQualityPlay(WAVEFORMATEX format)
        {
            return QUALITYPLAY.Matches(format);
        }

        private static SupportedAudioFormat getByName(string name)
        {
            return s_formats.Find(f => f.Name == name);
        }

        private static void setDefaults()
        {
            s_formats.Clear();
            s_formats.Add(new SupportedAudioFormat(STANDARDPLAY_NAME, "DSS Standard Play", "DSS",
                SupportedAudioFormat.ParseWaveFormat("289,1,12000,1750,42,0,0")));
            s_formats.Add(new SupportedAudioFormat(QUALITYPLAY_NAME, "DS2 Quality Play", "DS2",
                SupportedAudioFormat.ParseWaveFormat("289,1,16000,3500,42,0,0")));
            s_formats.Add(new SupportedAudioFormat(GSM610_11025HZMONO_NAME, "GSM 6.10, 11025 Hz, mono", "WAV",
                SupportedAudioFormat.ParseWaveFormat("49,1,11025,2239,65,0,2")));
        }
    }
}
