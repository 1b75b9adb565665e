/*
 * Maps each application type to the page where it can be downloaded. The static constructor copies
 * the four public string fields into DownloadURLByAppType, so assigning a field later does not
 * change the dictionary, although callers can still edit the dictionary itself. Dictate and
 * Transcribe map to the same page.
 */
using System.Collections.Generic;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;

namespace SELive.ActivationStarter.Constants
{
    public sealed class ApplicationDownloadURLs
    {
        public static string DictateDownloadURL = "https://www.downloads.example/support/product/dictation_and_transcription_set/";
        public static string ProDictateDownloadURL = "https://www.downloads.example/support/product/dictation_software/";
        public static string TranscribeDownloadURL = "https://www.downloads.example/support/product/dictation_and_transcription_set/";
        public static string ProTranscribeDownloadURL = "https://www.downloads.example/support/product/transcription_software/";

        public static readonly Dictionary<SEAppType, string> DownloadURLByAppType;

        static ApplicationDownloadURLs()
        {
            // Any SEAppType that is not added here has no entry, so indexing the dictionary with
            // it throws KeyNotFoundException.
            DownloadURLByAppType = new Dictionary<SEAppType, string>();
            DownloadURLByAppType.Add(SEAppType.Dictate, DictateDownloadURL);
            DownloadURLByAppType.Add(SEAppType.ProDictate, ProDictateDownloadURL);
            DownloadURLByAppType.Add(SEAppType.Transcribe, TranscribeDownloadURL);
            DownloadURLByAppType.Add(SEAppType.ProTranscribe, ProTranscribeDownloadURL);
        }

        private ApplicationDownloadURLs() { }
    }

}
