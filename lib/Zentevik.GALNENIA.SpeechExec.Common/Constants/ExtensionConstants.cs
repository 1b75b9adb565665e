using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Common.Constants
{
    /// <summary>The extensions of the audio files that are dictations.</summary>
    public static class ExtensionConstants
    {
        /// <summary>The media extensions; the index of one is its id.</summary>
        public static readonly string[] MediaExtensions = { ".dss", ".ds2", ".wav", ".mp3", ".wma", ".m4a", ".dra", ".amr" };

        public static bool fileHasMediaExtension(string fileName)
        {
            return getMediaExtensionID(Path.GetExtension(fileName ?? "")) >= 0;
        }

        /// <summary>The id of a media extension (with its dot); -1 for another extension.</summary>
        public static int getMediaExtensionID(string extension)
        {
            return Array.FindIndex(MediaExtensions, e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
