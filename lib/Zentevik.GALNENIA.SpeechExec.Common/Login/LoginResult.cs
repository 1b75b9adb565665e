using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.Login
{
    /// <summary>What the licence login answered: the licence and user, and how often the licence service is pinged.</summary>
    public class LoginResult
    {
        public string LicenseID { get; set; }

        public string UserEmail { get; set; }

        public string SpeechLiveAccountName { get; set; }

        public Guid SpeechProfilePingID { get; set; }

        public int ClientPingIntervalMinutes { get; set; }
    }
}
