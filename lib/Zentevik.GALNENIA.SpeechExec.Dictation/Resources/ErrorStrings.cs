/*
 * Gives typed access to this assembly's ErrorStrings resources. Each property looks up its key
 * through one ResourceManager, created on first use, in the culture set in Culture; when Culture
 * is null, the current UI culture is used.
 */
namespace Zentevik.GALNENIA.SpeechExec.Dictation.Resources
{
    /// <summary>The recorder's error messages, keyed by the enError names and a few more.</summary>
    public class ErrorStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ErrorStrings()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and reused for every lookup after that.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Dictation.Resources.ErrorStrings", typeof(ErrorStrings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string CannotPlayVBRMP3File
        {
            // Returns null when no resource has this key.
            get { return ResourceManager.GetString("CannotPlayVBRMP3File", Culture); }
        }

        public static string WebLicenseNotFound
        {
            get { return ResourceManager.GetString("WebLicenseNotFound", Culture); }
        }
    }
}
