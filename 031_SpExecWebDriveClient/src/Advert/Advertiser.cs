// Stand-in: the advert service (its placement XML and images come from the maker's ad server) is not rebuilt.
// Nothing is downloaded, so no advert image is ever current and the callers show their default image.
using System;

namespace SpExec.WebDrive.Client.Advert
{
    public class Advertiser
    {
        private static readonly Lazy<Advertiser> _instance = new Lazy<Advertiser>(() => new Advertiser());

        public static Advertiser I
        {
            get { return _instance.Value; }
        }

        /// <summary>Would fetch the adverts for the language; the ad server is not contacted.</summary>
        public virtual void StartDownload(string twoLetterLanguageName)
        {
        }

        /// <summary>The downloaded advert for the placement: none.</summary>
        public virtual AdImage GetCurrentAdImage(SEADPlacementType placementType)
        {
            return null;
        }

        /// <summary>The link of the default advert: none.</summary>
        public virtual string GetDefaultAdUrl(SEADPlacementType placementType)
        {
            return string.Empty;
        }

        /// <summary>Opens the advert's link; without an advert there is nothing to open.</summary>
        public virtual void OpenAdUrl(AdImage adImage, SEADPlacementType placementType)
        {
        }
    }
}
