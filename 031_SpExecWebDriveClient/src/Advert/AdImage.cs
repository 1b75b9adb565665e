/*
 * Holds a locally cached image file path and the URL it comes from; both are set once in the
 * constructor, after a debug trace, and are read-only from outside.
 */
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Advert
{
    public class AdImage
    {
        public AdImage(string localCacheFilePath, string url)
        {
            Trace.LogEnter(nameof(AdImage), nameof(AdImage), "localCacheFilePath = {0}, url = {1}", localCacheFilePath, url);
            this.LocalCacheFilePath = localCacheFilePath;
            this.Url = url;
        }

        /// <summary>
        /// Ad local file path
        /// </summary>
        public string LocalCacheFilePath { get; private set; }

        /// <summary>
        /// Ad download URL
        /// </summary>
        public string Url { get; private set; }
    }
}
