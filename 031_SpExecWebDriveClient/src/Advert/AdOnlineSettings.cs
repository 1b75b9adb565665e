/*
 * XmlSerializer model for advert settings: an SEAd carries app and placement attributes plus
 * per-language item lists, and each list holds SEAdItem entries with an id, a content URL and an
 * open URL. Setting AppName or PlacementName also sets the matching enum, which falls back to
 * Other when parsing fails. FilterItemsByLanguage returns the items of the first list whose
 * language matches.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Advert
{
    public enum SEAdAppType
    {
        Other = -1,
        D,
        T,
        PD,
        PT
    }

    public enum SEADPlacementType
    {
        Other = -1,
        NewUserWizard,
        SpeechLiveSettings,
        SpeechLiveChangeUser,
    }

    public class SEAd
    {
        private string appName;
        private string appVersion;
        /// <summary>
        /// Stays Other until AppName is assigned a value that parses.
        /// </summary>
        private SEAdAppType appType = SEAdAppType.Other;
        private string placementName;
        private SEADPlacementType placementType = SEADPlacementType.Other;

        public SEAd()
        {
            Trace.LogEnter(nameof(SEAd), nameof(SEAd));
            // AppVersion starts as "*", the same value the setter uses for null or empty input.
            this.appVersion = "*";
            // An empty array rather than null, so FilterItemsByLanguage on a new instance returns
            // null instead of throwing.
            this.ItemLists = new SEAdItemList[0];
        }

        [XmlAttribute] public string Id { get; set; }

        [XmlAttribute]
        public string AppName
        {
            get { return this.appName; }
            set
            {
                // Only a changed value is parsed again; assigning null to a fresh instance changes
                // nothing, so AppType stays Other.
                if (this.appName != value)
                {
                    this.appName = value;
                    // TryParse is case-sensitive here and writes default(SEAdAppType), which is D,
                    // into appType when it fails, so the reset below is what keeps unknown text as
                    // Other; for example "PD" gives PD, while "pd" or "Word" gives Other.
                    if (!Enum.TryParse(value, out appType))
                    {
                        this.appType = SEAdAppType.Other;
                    }
                }
            }
        }

        public SEAdAppType AppType
        {
            get { return this.appType; }
        }

        [XmlAttribute]
        public string AppVersion
        {
            get { return this.appVersion; }
            set
            {
                // Null and empty both become "*", so the getter never returns null or empty.
                if (string.IsNullOrEmpty(value))
                {
                    this.appVersion = "*";
                    return;
                }

                this.appVersion = value;
            }
        }

        [XmlAttribute]
        public string PlacementName
        {
            get { return this.placementName; }
            set
            {
                if (this.placementName != value)
                {
                    this.placementName = value;
                    // Same parse-then-reset as AppName: a failed TryParse leaves NewUserWizard,
                    // the zero member, so Other has to be restored explicitly.
                    if (!Enum.TryParse(value, out placementType))
                    {
                        this.placementType = SEADPlacementType.Other;
                    }
                }
            }
        }

        public SEADPlacementType PlacementType
        {
            get { return this.placementType; }
        }

        /// <summary>
        /// Each SEAdItems element directly under the ad becomes one entry, with no wrapping array
        /// element.
        /// </summary>
        [XmlElement("SEAdItems")] public SEAdItemList[] ItemLists { get; set; }

        /// <summary>
        /// Filter Ad content by language
        /// </summary>
        /// <param name="language">language to filter</param>
        internal SEAdItem[] FilterItemsByLanguage(string language)
        {
            Trace.LogEnter("SEAdList", nameof(FilterItemsByLanguage), "language = {0}", language);
            // Uses exact, case-sensitive string equality and returns null when nothing matches;
            // for example, with lists "en-us" and "de-de", "de-de" returns the second list's items
            // and "EN-US" returns null.
            return this.ItemLists.Where(x => x.Language == language).Select(x => x.Items).FirstOrDefault();
        }
    }

    public class SEAdItemList
    {
        public SEAdItemList()
        {
            Trace.LogEnter(nameof(SEAdItemList), nameof(SEAdItemList));
            // A newly constructed list starts with an empty Items array, not null.
            this.Items = new SEAdItem[0];
        }

        /// <summary>
        /// Language supported on this wave content in Plasma. Example: en-us
        /// </summary>
        [XmlAttribute]
        public string Language { get; set; }

        [XmlElement("SEAdItem")] public SEAdItem[] Items { get; set; }
    }

    public class SEAdItem
    {
        /// <summary>
        /// Id of Ad
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Wave download URL of Ad in Plasma
        /// </summary>
        [XmlAttribute]
        public string ContentDownloadUrl { get; set; }

        /// <summary>
        /// Open Ad URL for product. This is currently a web page URL when user clicks on Ad image in SE application.
        /// </summary>
        [XmlAttribute]
        public string OpenAdUrl { get; set; }
    }
}
