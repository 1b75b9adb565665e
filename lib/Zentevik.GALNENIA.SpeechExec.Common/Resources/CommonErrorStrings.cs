/*
 * Serves localized error texts. A ResourceManager for the embedded CommonErrorStrings resource is
 * built on first use and kept, and each property looks up its own key under Culture on every read.
 * A null Culture lets ResourceManager use the current UI culture, and a key missing from the
 * resources yields null.
 */
using System.Globalization;
using System.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Common.Resources
{
    /// <summary>The common error texts of the product (texts in CommonErrorStrings.resx).</summary>
    public static class CommonErrorStrings
    {
        /// <summary>
        /// Null until ResourceManager is first read; it then holds the one instance that all
        /// lookups use.
        /// </summary>
        private static ResourceManager s_resourceManager;

        /// <summary>
        /// The base name must match the embedded resource's full name in this assembly, or
        /// GetString throws MissingManifestResourceException instead of returning a text.
        /// </summary>
        public static ResourceManager ResourceManager =>
            s_resourceManager ?? (s_resourceManager = new ResourceManager("Zentevik.GALNENIA.SpeechExec.Common.Resources.CommonErrorStrings", typeof(CommonErrorStrings).Assembly));

        /// <summary>
        /// Setting it changes the language of every later property read, while texts already
        /// fetched keep their old language. It is separate from CommonStrings.Culture, so both must
        /// be set for one language.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property passes its key as a literal that equals its own name. A changed literal
        /// without a matching resource entry makes the property return null rather than fail at
        /// compile time.
        /// </summary>
        public static string ERROR_ACCESS_TO_THE_PATH_DENIED => ResourceManager.GetString("ERROR_ACCESS_TO_THE_PATH_DENIED", Culture);
        public static string ERROR_AD_ACCESS_DENIED => ResourceManager.GetString("ERROR_AD_ACCESS_DENIED", Culture);
        public static string ERROR_AD_NOT_REACHABLE => ResourceManager.GetString("ERROR_AD_NOT_REACHABLE", Culture);
        public static string ERROR_DEST_DIR_INACCESSIBLE_OR_NOT_EXIST => ResourceManager.GetString("ERROR_DEST_DIR_INACCESSIBLE_OR_NOT_EXIST", Culture);
        public static string ERROR_DICTATION_DELETE_HAS_FAILED => ResourceManager.GetString("ERROR_DICTATION_DELETE_HAS_FAILED", Culture);
        public static string ERROR_NO_DEFAULT_EMAIL_PROGRAM => ResourceManager.GetString("ERROR_NO_DEFAULT_EMAIL_PROGRAM", Culture);
        public static string ERROR_SOURCE_FILE_INACCESSIBLE_OR_NOT_EXIST => ResourceManager.GetString("ERROR_SOURCE_FILE_INACCESSIBLE_OR_NOT_EXIST", Culture);
        public static string ErrorEmailsNotMatching => ResourceManager.GetString("ErrorEmailsNotMatching", Culture);
        public static string ErrorInvalidEmailSyntax => ResourceManager.GetString("ErrorInvalidEmailSyntax", Culture);
        public static string ErrorInvalidFieldSyntax => ResourceManager.GetString("ErrorInvalidFieldSyntax", Culture);
        public static string ErrorInvalidFirstNameSyntax => ResourceManager.GetString("ErrorInvalidFirstNameSyntax", Culture);
        public static string ErrorInvalidLastNameSyntax => ResourceManager.GetString("ErrorInvalidLastNameSyntax", Culture);
        public static string ErrorInvalidPasswordSyntax => ResourceManager.GetString("ErrorInvalidPasswordSyntax", Culture);
        public static string ErrorInvalidPasswordSyntaxForSpeechProfile => ResourceManager.GetString("ErrorInvalidPasswordSyntaxForSpeechProfile", Culture);
        public static string ErrorPasswordsNotMatching => ResourceManager.GetString("ErrorPasswordsNotMatching", Culture);
        public static string ErrorValueTooLong => ResourceManager.GetString("ErrorValueTooLong", Culture);
        public static string ErrorValueTooShort => ResourceManager.GetString("ErrorValueTooShort", Culture);
        /// <summary>
        /// The SPX_E_ keys sort before the lowercase-letter "Error..." keys under ordinal order,
        /// just as ERROR_ sorts before Error, and the list keeps that ordinal key order.
        /// </summary>
        public static string SPX_E_INVALIDFILENAME => ResourceManager.GetString("SPX_E_INVALIDFILENAME", Culture);
        public static string SPX_E_INVALIDLICENSE => ResourceManager.GetString("SPX_E_INVALIDLICENSE", Culture);
        public static string SPX_E_NOT_INITIALIZED => ResourceManager.GetString("SPX_E_NOT_INITIALIZED", Culture);
    }
}
