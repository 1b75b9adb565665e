/*
 * Serves the product's shared localized texts from the embedded CommonStrings resource. The
 * ResourceManager is created on first read and reused, and each property fetches its key under
 * Culture on every read, so no text is cached. FolderType.Text reads this same ResourceManager and
 * Culture directly with keys that have no property here, so folder type names follow the same
 * language. A null Culture means the current UI culture, and a key absent from the resources gives
 * null.
 */
using System.Globalization;
using System.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Common.Resources
{
    /// <summary>The common texts of the product (texts in CommonStrings.resx).</summary>
    public static class CommonStrings
    {
        /// <summary>
        /// Lazily filled backing field, shared by all properties here and by FolderType.Text. It
        /// stays null until ResourceManager is first read.
        /// </summary>
        private static ResourceManager s_resourceManager;

        /// <summary>
        /// The base name must equal the full name of the embedded resource in this assembly.
        /// Otherwise each GetString call throws MissingManifestResourceException instead of
        /// returning a text.
        /// </summary>
        public static ResourceManager ResourceManager =>
            s_resourceManager ?? (s_resourceManager = new ResourceManager("Zentevik.GALNENIA.SpeechExec.Common.Resources.CommonStrings", typeof(CommonStrings).Assembly));

        /// <summary>
        /// Null by default, so lookups fall back to the thread's current UI culture. Assigning a
        /// culture switches the language of all later reads, including FolderType.Text, while
        /// strings already shown keep the old language. It is independent of
        /// CommonErrorStrings.Culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property's key literal equals its name. Editing a literal without a matching
        /// resource entry makes that property return null.
        /// </summary>
        public static string BOOL_NO => ResourceManager.GetString("BOOL_NO", Culture);
        /// <summary>
        /// BOOL_NO and BOOL_YES are two separate lookups, so showing a bool takes one read for the
        /// chosen value.
        /// </summary>
        public static string BOOL_YES => ResourceManager.GetString("BOOL_YES", Culture);
        public static string CLOSE => ResourceManager.GetString("CLOSE", Culture);
        public static string FILE_FILTER_XML_FILES => ResourceManager.GetString("FILE_FILTER_XML_FILES", Culture);
        public static string FOOTCONTROL => ResourceManager.GetString("FOOTCONTROL", Culture);
        public static string MESSAGE_ERROR_FILE_CANNOT_BE_FOUND => ResourceManager.GetString("MESSAGE_ERROR_FILE_CANNOT_BE_FOUND", Culture);
        public static string MESSAGE_ERROR_INVALID_ROOT_FOLDER_PATH => ResourceManager.GetString("MESSAGE_ERROR_INVALID_ROOT_FOLDER_PATH", Culture);
        public static string TEXT_HELP => ResourceManager.GetString("TEXT_HELP", Culture);
        /// <summary>
        /// The TSRejectReason_ group sorts before the Text... group because ordinal order puts
        /// uppercase 'S' ahead of lowercase 'e'. The whole list keeps ordinal key order, which also
        /// tells where a new key belongs.
        /// </summary>
        public static string TSRejectReason_BadAudioQuality => ResourceManager.GetString("TSRejectReason_BadAudioQuality", Culture);
        public static string TSRejectReason_MSTNotEnabledInSELive => ResourceManager.GetString("TSRejectReason_MSTNotEnabledInSELive", Culture);
        public static string TSRejectReason_NDEVAudioChunkingFailed => ResourceManager.GetString("TSRejectReason_NDEVAudioChunkingFailed", Culture);
        public static string TSRejectReason_NDEVAudioFormatNotSupported => ResourceManager.GetString("TSRejectReason_NDEVAudioFormatNotSupported", Culture);
        public static string TSRejectReason_NDEVAudioLengthTooShort => ResourceManager.GetString("TSRejectReason_NDEVAudioLengthTooShort", Culture);
        /// <summary>
        /// Every property here is read-only and computed, with no setter, so a text can only change
        /// through its resource entry or through Culture.
        /// </summary>
        public static string TSRejectReason_NDEVErrorFromNuance => ResourceManager.GetString("TSRejectReason_NDEVErrorFromNuance", Culture);
        public static string TSRejectReason_NDEVLanguageNotSupported => ResourceManager.GetString("TSRejectReason_NDEVLanguageNotSupported", Culture);
        public static string TSRejectReason_NDEVOther => ResourceManager.GetString("TSRejectReason_NDEVOther", Culture);
        public static string TSRejectReason_NDEVSRNotEnabled => ResourceManager.GetString("TSRejectReason_NDEVSRNotEnabled", Culture);
        public static string TSRejectReason_NotEnoughCredit => ResourceManager.GetString("TSRejectReason_NotEnoughCredit", Culture);
        public static string TSRejectReason_Other => ResourceManager.GetString("TSRejectReason_Other", Culture);
        public static string TSRejectReason_SpeakerNumberMismatchChargeAnalysisFee => ResourceManager.GetString("TSRejectReason_SpeakerNumberMismatchChargeAnalysisFee", Culture);
        public static string TSRejectReason_SpeakerNumberMismatchFullCreditBack => ResourceManager.GetString("TSRejectReason_SpeakerNumberMismatchFullCreditBack", Culture);
        public static string TSRejectReason_Unknown => ResourceManager.GetString("TSRejectReason_Unknown", Culture);
        public static string TSRejectReason_UnsupportedLanguage => ResourceManager.GetString("TSRejectReason_UnsupportedLanguage", Culture);
        /// <summary>
        /// Country names, one property per key. TextCountryOther sits alphabetically among them,
        /// not at the end, so a list filled in this order shows it between Norway and Pakistan
        /// unless the caller reorders it.
        /// </summary>
        public static string TextCountryArgentina => ResourceManager.GetString("TextCountryArgentina", Culture);
        public static string TextCountryAustralia => ResourceManager.GetString("TextCountryAustralia", Culture);
        public static string TextCountryAustria => ResourceManager.GetString("TextCountryAustria", Culture);
        public static string TextCountryBelgium => ResourceManager.GetString("TextCountryBelgium", Culture);
        public static string TextCountryBrazil => ResourceManager.GetString("TextCountryBrazil", Culture);
        public static string TextCountryBulgaria => ResourceManager.GetString("TextCountryBulgaria", Culture);
        public static string TextCountryCanada => ResourceManager.GetString("TextCountryCanada", Culture);
        public static string TextCountryChile => ResourceManager.GetString("TextCountryChile", Culture);
        public static string TextCountryChina => ResourceManager.GetString("TextCountryChina", Culture);
        public static string TextCountryCzechRepublic => ResourceManager.GetString("TextCountryCzechRepublic", Culture);
        public static string TextCountryDenmark => ResourceManager.GetString("TextCountryDenmark", Culture);
        public static string TextCountryFinland => ResourceManager.GetString("TextCountryFinland", Culture);
        public static string TextCountryFrance => ResourceManager.GetString("TextCountryFrance", Culture);
        public static string TextCountryGermany => ResourceManager.GetString("TextCountryGermany", Culture);
        public static string TextCountryGreece => ResourceManager.GetString("TextCountryGreece", Culture);
        public static string TextCountryHongKong => ResourceManager.GetString("TextCountryHongKong", Culture);
        public static string TextCountryHungary => ResourceManager.GetString("TextCountryHungary", Culture);
        public static string TextCountryIndia => ResourceManager.GetString("TextCountryIndia", Culture);
        public static string TextCountryIreland => ResourceManager.GetString("TextCountryIreland", Culture);
        public static string TextCountryIsrael => ResourceManager.GetString("TextCountryIsrael", Culture);
        public static string TextCountryItaly => ResourceManager.GetString("TextCountryItaly", Culture);
        public static string TextCountryJapan => ResourceManager.GetString("TextCountryJapan", Culture);
        public static string TextCountryKorea => ResourceManager.GetString("TextCountryKorea", Culture);
        public static string TextCountryMexico => ResourceManager.GetString("TextCountryMexico", Culture);
        public static string TextCountryNetherlands => ResourceManager.GetString("TextCountryNetherlands", Culture);
        public static string TextCountryNewZealand => ResourceManager.GetString("TextCountryNewZealand", Culture);
        public static string TextCountryNorway => ResourceManager.GetString("TextCountryNorway", Culture);
        public static string TextCountryOther => ResourceManager.GetString("TextCountryOther", Culture);
        public static string TextCountryPakistan => ResourceManager.GetString("TextCountryPakistan", Culture);
        public static string TextCountryPeru => ResourceManager.GetString("TextCountryPeru", Culture);
        public static string TextCountryPoland => ResourceManager.GetString("TextCountryPoland", Culture);
        public static string TextCountryPortugal => ResourceManager.GetString("TextCountryPortugal", Culture);
        public static string TextCountryRomania => ResourceManager.GetString("TextCountryRomania", Culture);
        public static string TextCountryRussianFederation => ResourceManager.GetString("TextCountryRussianFederation", Culture);
        public static string TextCountrySlovakia => ResourceManager.GetString("TextCountrySlovakia", Culture);
        public static string TextCountrySlovenia => ResourceManager.GetString("TextCountrySlovenia", Culture);
        public static string TextCountrySouthAfrica => ResourceManager.GetString("TextCountrySouthAfrica", Culture);
        public static string TextCountrySpain => ResourceManager.GetString("TextCountrySpain", Culture);
        public static string TextCountrySweden => ResourceManager.GetString("TextCountrySweden", Culture);
        public static string TextCountrySwitzerland => ResourceManager.GetString("TextCountrySwitzerland", Culture);
        public static string TextCountryTaiwan => ResourceManager.GetString("TextCountryTaiwan", Culture);
        public static string TextCountryTurkey => ResourceManager.GetString("TextCountryTurkey", Culture);
        public static string TextCountryUnitedKingdom => ResourceManager.GetString("TextCountryUnitedKingdom", Culture);
        public static string TextCountryUnitedStates => ResourceManager.GetString("TextCountryUnitedStates", Culture);
        public static string TextCountryVenezuela => ResourceManager.GetString("TextCountryVenezuela", Culture);
        /// <summary>
        /// Industry names. TextIndustryOther again takes its alphabetical place, between Legal and
        /// PublicSafety.
        /// </summary>
        public static string TextIndustryConstruction => ResourceManager.GetString("TextIndustryConstruction", Culture);
        public static string TextIndustryEducation => ResourceManager.GetString("TextIndustryEducation", Culture);
        public static string TextIndustryFinance => ResourceManager.GetString("TextIndustryFinance", Culture);
        public static string TextIndustryFinancialServices => ResourceManager.GetString("TextIndustryFinancialServices", Culture);
        public static string TextIndustryGovernment => ResourceManager.GetString("TextIndustryGovernment", Culture);
        public static string TextIndustryHealthcare => ResourceManager.GetString("TextIndustryHealthcare", Culture);
        public static string TextIndustryInsurance => ResourceManager.GetString("TextIndustryInsurance", Culture);
        public static string TextIndustryLegal => ResourceManager.GetString("TextIndustryLegal", Culture);
        public static string TextIndustryOther => ResourceManager.GetString("TextIndustryOther", Culture);
        public static string TextIndustryPublicSafety => ResourceManager.GetString("TextIndustryPublicSafety", Culture);
        public static string TextIndustryPublicSector => ResourceManager.GetString("TextIndustryPublicSector", Culture);
        public static string TextIndustryRealEstate => ResourceManager.GetString("TextIndustryRealEstate", Culture);
        public static string TextIndustrySalesPeople => ResourceManager.GetString("TextIndustrySalesPeople", Culture);
        /// <summary>
        /// Job title texts: six keys in alphabetical order, with no Other entry.
        /// </summary>
        public static string TextJobTitleBusinessOwner => ResourceManager.GetString("TextJobTitleBusinessOwner", Culture);
        public static string TextJobTitleEmployee => ResourceManager.GetString("TextJobTitleEmployee", Culture);
        public static string TextJobTitleExecutiveManagement => ResourceManager.GetString("TextJobTitleExecutiveManagement", Culture);
        public static string TextJobTitleManagement => ResourceManager.GetString("TextJobTitleManagement", Culture);
        public static string TextJobTitleSeniorManagement => ResourceManager.GetString("TextJobTitleSeniorManagement", Culture);
        public static string TextJobTitleTeamLeader => ResourceManager.GetString("TextJobTitleTeamLeader", Culture);
        /// <summary>
        /// Field labels for a user's contact details. Several have a companion Hint key, e.g.
        /// TextUserDemographicsEmail and TextUserDemographicsEmailHint. The two are fetched by
        /// separate reads, so they differ in language if Culture changes between those reads.
        /// </summary>
        public static string TextUserDemographicsAddress => ResourceManager.GetString("TextUserDemographicsAddress", Culture);
        public static string TextUserDemographicsAddressHint => ResourceManager.GetString("TextUserDemographicsAddressHint", Culture);
        public static string TextUserDemographicsCity => ResourceManager.GetString("TextUserDemographicsCity", Culture);
        public static string TextUserDemographicsCompanyName => ResourceManager.GetString("TextUserDemographicsCompanyName", Culture);
        public static string TextUserDemographicsConfirmEmail => ResourceManager.GetString("TextUserDemographicsConfirmEmail", Culture);
        public static string TextUserDemographicsConfirmEmailHint => ResourceManager.GetString("TextUserDemographicsConfirmEmailHint", Culture);
        public static string TextUserDemographicsCountry => ResourceManager.GetString("TextUserDemographicsCountry", Culture);
        public static string TextUserDemographicsEmail => ResourceManager.GetString("TextUserDemographicsEmail", Culture);
        public static string TextUserDemographicsEmailHint => ResourceManager.GetString("TextUserDemographicsEmailHint", Culture);
        public static string TextUserDemographicsFirstName => ResourceManager.GetString("TextUserDemographicsFirstName", Culture);
        public static string TextUserDemographicsIndustry => ResourceManager.GetString("TextUserDemographicsIndustry", Culture);
        public static string TextUserDemographicsLastName => ResourceManager.GetString("TextUserDemographicsLastName", Culture);
        public static string TextUserDemographicsPlaceOfPurchase => ResourceManager.GetString("TextUserDemographicsPlaceOfPurchase", Culture);
        /// <summary>
        /// Hint keys sort directly after their label keys, because each one extends the label's
        /// name.
        /// </summary>
        public static string TextUserDemographicsPlaceOfPurchaseHint => ResourceManager.GetString("TextUserDemographicsPlaceOfPurchaseHint", Culture);
        public static string TextUserDemographicsStateProvince => ResourceManager.GetString("TextUserDemographicsStateProvince", Culture);
        public static string TextUserDemographicsTelephone => ResourceManager.GetString("TextUserDemographicsTelephone", Culture);
        public static string TextUserDemographicsTelephoneHint => ResourceManager.GetString("TextUserDemographicsTelephoneHint", Culture);
        public static string TextUserDemographicsZipPostalCode => ResourceManager.GetString("TextUserDemographicsZipPostalCode", Culture);
        /// <summary>
        /// Last in ordinal order because 'W' follows 'T'. It is read through the same
        /// ResourceManager and Culture as the rest.
        /// </summary>
        public static string WARNING => ResourceManager.GetString("WARNING", Culture);
    }
}
