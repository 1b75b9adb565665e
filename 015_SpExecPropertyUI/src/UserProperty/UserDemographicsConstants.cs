/*
 * Holds the fixed keys and pick lists used for user registration and demographics data. These are
 * string keys for registration-information fields; arrays of SelectableEnumValuePair for
 * countries, US, Canadian and Australian states, industries and job titles; and a dictionary that
 * turns an industry value into a short code. All members are static and are read directly by
 * callers; the arrays and the dictionary are built once, when the class's static fields are
 * initialized. Codes repeat across lists: "CA" is both a country and a US state, and "NT" is both
 * a Canadian and an Australian entry. So a code identifies an entry only together with the list it
 * came from.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using SpExec.Property.Interface;
using System.Collections.Generic;


namespace SpExec.Property.UI.UserProperty
{
    /// <summary>
    /// The class has only static members, and each array and the dictionary is one shared instance.
    /// readonly stops the fields from being reassigned, but it does not stop changes to array
    /// elements or dictionary entries. Writing into them changes the lists for every caller in the
    /// process.
    /// </summary>
    public class UserDemographicsConstants
    {
        // Identification for the registration information "Fields", EMAIL, etc. .
        // Possible values of the ActiveUserData.RegistrationInformation["Field"] field

        public const string RegInfoEmailField = "Email";
        /// <summary>
        /// These are const, so each string is copied into the calling assembly at compile time.
        /// Changing a value here reaches another assembly only after that assembly is rebuilt.
        /// </summary>
        public const string RegInfoPhoneNrField = "PhoneNr";
        public const string RegInfoAddressField = "Address";
        public const string RegInfoFirstNameField = "FirstName";
        public const string RegInfoLastNameField = "LastName";
        public const string RegInfoZipCodeField = "ZipCode";
        public const string RegInfoCityField = "City";
        public const string RegInfoCompanyField = "Company";
        public const string RegInfoCountryCodeField = "CountryCode";
        public const string RegInfoStateProvinceField = "StateProvince";
        public const string RegInfoIndustryCodeField = "IndustryCode";
        public const string RegInfoPlaceOfPurchaseField = "PlaceOfPurchase";

        /// <summary>
        /// These two keys have no Field suffix, unlike the others. Each key string still equals the
        /// text of its constant's name without the RegInfo prefix.
        /// </summary>
        public const string RegInfoAcceptActivationStorage = "AcceptActivationStorage";
        public const string RegInfoAcceptSupportPurposes = "AcceptSupportPurposes";

        public const string RegInfoDealerNameField = "DealerName";

        // User Position fields
        public const string RegInfoIndustryField = "Industry";
        public const string RegInfoJobTitleField = "JobTitle";

        /// <summary>
        /// Each first argument comes from nameof, so it holds the CommonStrings member name, for
        /// example "TextCountryAustralia", not translated text. Whatever displays this list must
        /// resolve that name against the resources itself.
        /// </summary>
        public static readonly SelectableEnumValuePair[] Countries =  // ordered by SpeechExec Country Code
        {
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryAustralia),  "AU" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryAustria), "AT" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryArgentina), "AR" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryBelgium), "BE" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryBulgaria), "BG" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryBrazil), "BR" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryCanada), "CA" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryChile), "CL" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryChina),  "CN" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryCzechRepublic), "CZ" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryDenmark), "DK" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryFinland), "FI" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryFrance), "FR" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryGermany), "DE" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryGreece), "GR" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryHongKong), "HK" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryHungary), "HU" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryIndia), "IN" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryItaly),  "IT" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryIreland), "IR" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryIsrael), "IL" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryJapan),  "JP" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryKorea), "KO" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryMexico), "MX" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryNetherlands), "NL" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryNewZealand), "NZ" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryNorway), "NO" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryPakistan), "PK" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryPeru), "PE" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryPoland), "PL" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryPortugal), "PO" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryRomania), "RO" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryRussianFederation), "RU" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySlovakia), "SK" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySlovenia), "SL" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySouthAfrica), "ZA" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySpain),  "ES" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySweden), "SW" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountrySwitzerland),  "CH" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryTaiwan), "TW" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryTurkey), "TU" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryUnitedKingdom), "UK" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryUnitedStates),  "US" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryVenezuela), "VE" ),
            new SelectableEnumValuePair( nameof(CommonStrings.TextCountryOther), "OT" )
        };

        /// <summary>
        /// A one-element list whose only pair has empty text and an empty value. It is a ready-made
        /// list with a single blank choice.
        /// </summary>
        public static readonly SelectableEnumValuePair[] EmptyState = { new SelectableEnumValuePair( "", "" ) }; 

        // Member list in alphabetical order
        public static readonly SelectableEnumValuePair[] UsaStates =      // AddressInformation.State; US state abbreviation
        {
            new SelectableEnumValuePair( "Alabama", "AL" ),
            new SelectableEnumValuePair( "Alaska", "AK" ),
            new SelectableEnumValuePair( "Arizona", "AZ" ),
            new SelectableEnumValuePair( "Arkansas", "AR" ),
            new SelectableEnumValuePair( "California", "CA" ),
            new SelectableEnumValuePair( "Colorado",  "CO" ),
            new SelectableEnumValuePair( "Connecticut", "CT" ),
            new SelectableEnumValuePair( "Delaware",  "DE" ),
            new SelectableEnumValuePair( "Florida", "FL" ),
            new SelectableEnumValuePair( "Georgia", "GA" ),
            new SelectableEnumValuePair( "Hawaii", "HI" ),
            new SelectableEnumValuePair( "Idaho", "ID" ),
            new SelectableEnumValuePair( "Illinois", "IL" ),
            new SelectableEnumValuePair( "Indiana", "IN" ),
            new SelectableEnumValuePair( "Iowa","IA" ),
            new SelectableEnumValuePair( "Kansas", "KS" ),
            new SelectableEnumValuePair( "Kentucky", "KY" ),
            new SelectableEnumValuePair( "Louisiana", "LA" ),
            new SelectableEnumValuePair( "Maine", "ME" ),
            new SelectableEnumValuePair( "Maryland", "MD" ),
            new SelectableEnumValuePair( "Massachusetts", "MA" ),
            new SelectableEnumValuePair( "Michigan", "MI" ),
            new SelectableEnumValuePair( "Minnesota",  "MN" ),
            new SelectableEnumValuePair( "Mississippi", "MS" ),
            new SelectableEnumValuePair( "Missouri",  "MO" ),
            new SelectableEnumValuePair( "Montana", "MT" ),
            new SelectableEnumValuePair( "Nebraska",  "NE" ),
            new SelectableEnumValuePair( "Nevada",  "NV" ),
            new SelectableEnumValuePair( "New Hampshire", "NH" ),
            new SelectableEnumValuePair( "New Jersey", "NJ" ),
            new SelectableEnumValuePair( "New Mexico", "NM" ),
            new SelectableEnumValuePair( "New York",  "NY" ),
            new SelectableEnumValuePair( "North Carolina",  "NC" ),
            new SelectableEnumValuePair( "North Dakota",  "ND" ),
            new SelectableEnumValuePair( "Ohio", "OH" ),
            new SelectableEnumValuePair( "Oklahoma",  "OK" ),
            new SelectableEnumValuePair( "Oregon",  "OR" ),
            new SelectableEnumValuePair( "Pennsylvania",  "PA" ),
            new SelectableEnumValuePair( "Rhode Island",  "RI" ),
            new SelectableEnumValuePair( "South Carolina", "SC" ),
            new SelectableEnumValuePair( "South Dakota",  "SD" ),
            new SelectableEnumValuePair( "Tennessee", "TN" ),
            new SelectableEnumValuePair( "Texas", "TX" ),
            new SelectableEnumValuePair( "Utah",  "UT" ),
            new SelectableEnumValuePair( "Vermont", "VT" ),
            new SelectableEnumValuePair( "Virginia",  "VA" ),
            new SelectableEnumValuePair( "Washington",  "WA" ),
            new SelectableEnumValuePair( "West Virginia", "WV" ),
            new SelectableEnumValuePair( "Wisconsin", "WI" ),
            new SelectableEnumValuePair( "Wyoming", "WY" )
        };
        /// <summary>
        /// Unlike the US list, these entries are not sorted by name, so a control bound directly to
        /// this array shows them in the order given. The names are plain English literals, not
        /// resource keys, so they are not translated. "NT" and "PE" also occur as codes in other
        /// lists here.
        /// </summary>
        public static readonly SelectableEnumValuePair[] CanadaStates =   // AddressInformation.State; CA state abbreviation
        {
            new SelectableEnumValuePair( "Alberta", "AB" ),
            new SelectableEnumValuePair( "Manitoba", "MB" ),
            new SelectableEnumValuePair( "Northwest Territories", "NT" ),
            new SelectableEnumValuePair( "Prince Edward Island", "PE" ),
            new SelectableEnumValuePair( "Quebec", "QC" ),
            new SelectableEnumValuePair( "Saskatchewan", "SK" ),
            new SelectableEnumValuePair( "Yukon", "YT" ),
            new SelectableEnumValuePair( "Nunavut", "NU" ),
            new SelectableEnumValuePair( "British Columbia", "BC" ),
            new SelectableEnumValuePair( "New Brunswick", "NB" ),
            new SelectableEnumValuePair( "Newfoundland and Labrador", "NL" ),
            new SelectableEnumValuePair( "Ontario", "ON" ),
            new SelectableEnumValuePair( "Nova Scotia", "NS" )
        };

        /// <summary>
        /// Codes here have two or three letters, so code that stores or checks a state value cannot
        /// assume a fixed length. "NT" and "WA" also appear in CanadaStates and UsaStates, so the
        /// chosen country decides which list a stored code belongs to.
        /// </summary>
        public static readonly SelectableEnumValuePair[] AustraliaStates =   // AddressInformation.State; AU state abbreviation
        {   new SelectableEnumValuePair( "Australian Capital Territory", "ACT" ),
            new SelectableEnumValuePair( "New South Wales", "NSW" ),
            new SelectableEnumValuePair( "Northern Territory", "NT" ),
            new SelectableEnumValuePair( "Queensland", "QLD" ),
            new SelectableEnumValuePair( "South Australia", "SA" ),
            new SelectableEnumValuePair( "Tasmania", "TAS" ),
            new SelectableEnumValuePair( "Victoria", "VIC" ),
            new SelectableEnumValuePair( "Western Australia", "WA" )
        };
        /// <summary>
        /// Unlike Countries, the first argument is the CommonStrings text itself. That text is read
        /// once, when the static fields are initialized, so later changes in what CommonStrings
        /// returns are not reflected in these entries. Each of the eleven second values is a key of
        /// IndustryCodes.
        /// </summary>
        public static readonly SelectableEnumValuePair[] Industries =
        {
            new SelectableEnumValuePair( CommonStrings.TextIndustryConstruction, "Construction" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryEducation, "Education" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryFinance, "Finance" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryGovernment, "Government" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryHealthcare, "Healthcare" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryInsurance, "Insurance" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryLegal, "Legal" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryPublicSafety, "PublicSafety" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryRealEstate, "RealEstate" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustrySalesPeople, "SalesPeople" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryOther, "Other" )
        };

        /// <summary>
        /// This list has nine entries. It has FinancialServices and PublicSector where Industries
        /// has Finance, Government and PublicSafety, and it has no SalesPeople. FinancialServices
        /// and PublicSector are not keys of IndustryCodes, so looking them up there with the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static readonly SelectableEnumValuePair[] IndustriesForSpeechProfileRegistration =
        {
            new SelectableEnumValuePair( CommonStrings.TextIndustryConstruction, "Construction" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryEducation, "Education" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryFinancialServices, "FinancialServices" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryHealthcare, "Healthcare" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryInsurance, "Insurance" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryLegal, "Legal" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryPublicSector, "PublicSector" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryRealEstate, "RealEstate" ),
            new SelectableEnumValuePair( CommonStrings.TextIndustryOther, "Other" )
        };

        /// <summary>
        /// Maps each Industries value to a two-letter code. The mapping is many-to-one: Education,
        /// RealEstate and Other all give "OT", so a code cannot be turned back into a single
        /// industry. The dictionary uses the default comparer, which is ordinal and case-sensitive,
        /// so "healthcare" finds no entry.
        /// </summary>
        public static readonly Dictionary<string, string> IndustryCodes = new Dictionary<string, string>()
        {
            { "Construction", "AB" },
            { "Education", "OT" },
            { "Finance", "BA" },
            { "Government", "GO" },
            { "Healthcare", "ME" },
            { "Insurance", "IN" },
            { "Legal", "LE" },
            { "PublicSafety", "PU" },
            { "RealEstate", "OT" },
            { "SalesPeople", "CO" },
            { "Other", "OT" }
        };

        /// <summary>
        /// These six entries have the same shape as Industries: translated text read once at static
        /// initialization, followed by a fixed value string. This class has no code table for job
        /// titles like IndustryCodes.
        /// </summary>
        public static readonly SelectableEnumValuePair[] JobTitles =
        {
            new SelectableEnumValuePair( CommonStrings.TextJobTitleBusinessOwner, "BusinessOwner" ),
            new SelectableEnumValuePair( CommonStrings.TextJobTitleExecutiveManagement, "ExecutiveManagement" ),
            new SelectableEnumValuePair( CommonStrings.TextJobTitleSeniorManagement, "SeniorManagement" ),
            new SelectableEnumValuePair( CommonStrings.TextJobTitleManagement, "Management" ),
            new SelectableEnumValuePair( CommonStrings.TextJobTitleTeamLeader, "TeamLeader" ),
            new SelectableEnumValuePair( CommonStrings.TextJobTitleEmployee, "Employee" )
        };
    }
}
