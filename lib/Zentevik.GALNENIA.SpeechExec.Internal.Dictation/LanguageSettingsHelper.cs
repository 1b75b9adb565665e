using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zentevik.GALNENIA.SpeechExec.Internal.Dictation
{
    /// <summary>The culture of each supported UI language.</summary>
    public static class LanguageSettingsHelper
    {
        private static Dictionary<SupportedLanguageEnum, CultureInfo> s_languages;

        public static void Initialize()
        {
            s_languages = new Dictionary<SupportedLanguageEnum, CultureInfo>
            {
                { SupportedLanguageEnum.English, CultureInfo.GetCultureInfo("en") },
                { SupportedLanguageEnum.German, CultureInfo.GetCultureInfo("de") },
                { SupportedLanguageEnum.French, CultureInfo.GetCultureInfo("fr") },
            };
        }

        public static void Deinitialize()
        {
            s_languages = null;
        }

        /// <summary>The culture of the language; ArgumentException when the value is no supported language (e.g. not chosen yet).</summary>
        public static CultureInfo GetLanguageInformation(SupportedLanguageEnum language)
        {
            CultureInfo culture;
            if (s_languages == null || !s_languages.TryGetValue(language, out culture))
                throw new ArgumentException("Unsupported UI language: " + language, nameof(language));
            return culture;
        }

        /// <summary>The two-letter code stored for the language (see GetLanguageInformation).</summary>
        public static string GetStoredUILanguageCode(SupportedLanguageEnum language)
        {
            return GetLanguageInformation(language).TwoLetterISOLanguageName;
        }
    }
}
