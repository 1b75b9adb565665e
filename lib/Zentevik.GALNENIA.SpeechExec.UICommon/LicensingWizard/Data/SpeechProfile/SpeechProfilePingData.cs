using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>The periodic ping that keeps a SpeechProfile licence checked out; Logout hands it back.</summary>
    public class SpeechProfilePingData
    {
        /// <summary>The request's own id.</summary>
        public Guid CRI { get; set; }

        /// <summary>The ping id the log-in answered.</summary>
        public Guid PingIdentifier { get; set; }

        public bool Logout { get; set; }
    }
}
