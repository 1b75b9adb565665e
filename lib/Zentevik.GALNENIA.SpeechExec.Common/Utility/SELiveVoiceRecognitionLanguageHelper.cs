/*
 * Maps six-character language codes to two tables: a private one of .NET culture names, used only
 * to produce display names, and a public one of the keyword text written for the DPM.
 * KnownLanguages pairs every code in the culture table with its display name from
 * GetLanguageDisplayedValue. CreateSortedLanguageRange takes such a code-to-name dictionary and
 * orders it for a selection list. An instance holds no state, so it reads only the shared static
 * tables.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>
    /// The languages of the online speech recognition: their six-character codes (language and country,
    /// three letters each), their names for display and the keyword the DPM marks a recording with.
    /// </summary>
    public class SELiveVoiceRecognitionLanguageHelper
    {
        /// <summary>
        /// These constants are the keys of both tables. A new language must be added to Cultures,
        /// or KnownLanguages won't list it and it is shown by its raw code. It must also be added
        /// to DPMLanguageCodes, or that table has no keyword for it.
        /// </summary>
        public const string ecLanguage_ces_CZE = "cesCZE";
        public const string ecLanguage_dan_DNK = "danDNK";
        public const string ecLanguage_deu_DEU = "deuDEU";
        public const string ecLanguage_eng_AUS = "engAUS";
        public const string ecLanguage_eng_GBR = "engGBR";
        public const string ecLanguage_eng_USA = "engUSA";
        public const string ecLanguage_fin_FIN = "finFIN";
        public const string ecLanguage_fra_CAN = "fraCAN";
        public const string ecLanguage_fra_FRA = "fraFRA";
        public const string ecLanguage_hun_HUN = "hunHUN";
        public const string ecLanguage_ita_ITA = "itaITA";
        public const string ecLanguage_nld_NLD = "nldNLD";
        public const string ecLanguage_nor_NOR = "norNOR";
        public const string ecLanguage_pol_POL = "polPOL";
        public const string ecLanguage_por_PRT = "porPRT";
        public const string ecLanguage_rus_RUS = "rusRUS";
        public const string ecLanguage_slk_SVK = "slkSVK";
        public const string ecLanguage_spa_ESP = "spaESP";
        public const string ecLanguage_spa_XLA = "spaXLA";
        public const string ecLanguage_swe_SWE = "sweSWE";
        public const string ecLanguage_tur_TUR = "turTUR";

        /// <summary>
        /// Codes and culture names don't match letter for letter; for example, norNOR maps to nb-NO
        /// and spaXLA maps to es-419.
        /// </summary>
        private static readonly Dictionary<string, string> Cultures = new Dictionary<string, string>
        {
            { ecLanguage_ces_CZE, "cs-CZ" },
            { ecLanguage_dan_DNK, "da-DK" },
            { ecLanguage_deu_DEU, "de-DE" },
            { ecLanguage_eng_AUS, "en-AU" },
            { ecLanguage_eng_GBR, "en-GB" },
            { ecLanguage_eng_USA, "en-US" },
            { ecLanguage_fin_FIN, "fi-FI" },
            { ecLanguage_fra_CAN, "fr-CA" },
            { ecLanguage_fra_FRA, "fr-FR" },
            { ecLanguage_hun_HUN, "hu-HU" },
            { ecLanguage_ita_ITA, "it-IT" },
            { ecLanguage_nld_NLD, "nl-NL" },
            { ecLanguage_nor_NOR, "nb-NO" },
            { ecLanguage_pol_POL, "pl-PL" },
            { ecLanguage_por_PRT, "pt-PT" },
            { ecLanguage_rus_RUS, "ru-RU" },
            { ecLanguage_slk_SVK, "sk-SK" },
            { ecLanguage_spa_ESP, "es-ES" },
            { ecLanguage_spa_XLA, "es-419" },
            { ecLanguage_swe_SWE, "sv-SE" },
            { ecLanguage_tur_TUR, "tr-TR" },
        };

        /// <summary>The DPM keyword content of each language code.</summary>
        public static readonly Dictionary<string, string> DPMLanguageCodes = new Dictionary<string, string>
        {
            { ecLanguage_ces_CZE, "CZ" },
            { ecLanguage_dan_DNK, "DK" },
            { ecLanguage_deu_DEU, "DE" },
            { ecLanguage_eng_AUS, "EN-AU" },
            { ecLanguage_eng_GBR, "EN-GB" },
            { ecLanguage_eng_USA, "EN-US" },
            { ecLanguage_fin_FIN, "FI" },
            { ecLanguage_fra_CAN, "FR-CA" },
            { ecLanguage_fra_FRA, "FR" },
            { ecLanguage_hun_HUN, "HU" },
            { ecLanguage_ita_ITA, "IT" },
            { ecLanguage_nld_NLD, "NL" },
            { ecLanguage_nor_NOR, "NO" },
            { ecLanguage_pol_POL, "PL" },
            { ecLanguage_por_PRT, "PT" },
            { ecLanguage_rus_RUS, "RU" },
            { ecLanguage_slk_SVK, "SK" },
            { ecLanguage_spa_ESP, "ES" },
            { ecLanguage_spa_XLA, "ES-LA" },
            { ecLanguage_swe_SWE, "SV" },
            { ecLanguage_tur_TUR, "TR" },
        };

        /// <summary>Every known language code with its name for display.</summary>
        public Dictionary<string, string> KnownLanguages
        {
            // A new dictionary is built on each read, calling GetCultureInfo for all 21 entries,
            // so keep the result rather than reading the property in a loop.
            get { return Cultures.ToDictionary(c => c.Key, c => GetLanguageDisplayedValue(c.Key)); }
        }

        /// <summary>The name of a language code; an unknown code is shown as it is.</summary>
        public string GetLanguageDisplayedValue(string code)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key; a
            // null code comes back as null.
            string culture;
            // An unknown code such as "xxxYYY" is returned unchanged. A culture name in the table
            // that the system doesn't know would make GetCultureInfo throw.
            return code != null && Cultures.TryGetValue(code, out culture) ? CultureInfo.GetCultureInfo(culture).DisplayName : code;
        }

        /// <summary>The preferred languages first, in their order, then the other known ones by name.</summary>
        public IEnumerable<KeyValuePair<string, string>> CreateSortedLanguageRange(string[] preferredCodes, Dictionary<string, string> languages)
        {
            // A list is used rather than a dictionary so the entries keep the order they are added
            // in.
            List<KeyValuePair<string, string>> range = new List<KeyValuePair<string, string>>();
            // A null array counts as no preferred codes, so the result is then just the sorted
            // languages.
            foreach (string code in preferredCodes ?? new string[0])
            {
                // Preferred codes missing from languages are skipped, and repeats keep their first
                // place. For example, {"deuDEU", "xxx", "deuDEU"} puts deuDEU once at the front.
                if (languages.ContainsKey(code) && range.All(r => r.Key != code))
                    range.Add(new KeyValuePair<string, string>(code, languages[code]));
            }
            // The remaining entries are sorted by display name with the default string comparer,
            // which depends on the current culture.
            range.AddRange(languages.Where(l => range.All(r => r.Key != l.Key)).OrderBy(l => l.Value));
            // The result is already a built list, so enumerating it twice does not sort it again.
            return range;
        }
    }
}
