namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources {
    /// <summary>The error texts of the recognition and correction windows.</summary>
    internal class RecognitionUIErrorStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal RecognitionUIErrorStrings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.RecognitionUIErrorStrings", typeof(RecognitionUIErrorStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string ERROR_GENERIC_TITLE {
            get { return ResourceManager.GetString("ERROR_GENERIC_TITLE", Culture); }
        }
    }
}
