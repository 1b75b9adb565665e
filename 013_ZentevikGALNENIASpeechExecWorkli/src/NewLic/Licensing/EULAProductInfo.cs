/*
 * Holds one product's EULA acceptance, advertisement consent and registration key/value pairs, as
 * read from and written to the product-info file by UserDemographicsHelper.
 */
using System;
using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class EULAProductInfo
    {
        private string[] _acceptedEULAVersions;

        public EULAProductInfo()
        {
            this.AcceptedEULAVersions = new string[] { };
            this.AcceptAdvertisements = false;
            this.RegInfo = new Dictionary<string, string>();
        }

        public string[] AcceptedEULAVersions
        {
            get
            {
                return _acceptedEULAVersions;
            }
            set
            {
                // Splitting "" on commas gives a one-element array holding "", so that case is
                // stored as an empty array; joining an empty array then yields "" again, and the
                // two stay in step.
                if (value.Length == 1 && value[0] == "")
                {
                    this._acceptedEULAVersions = new string[] { };
                }
                else
                {
                    this._acceptedEULAVersions = value;
                }
            }
        }

        public bool AcceptAdvertisements { get; set; }

        public Dictionary<string, string> RegInfo { get; set; }

        public string AcceptedEULAVersionsCommaSeparated
        {
            get
            {
                return String.Join(",", this.AcceptedEULAVersions);
            }
        }

    }
}
