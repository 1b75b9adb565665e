using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Activation.Helpers
{
    /// <summary>
    /// Reads the user info that the activation starter hands on with /extra1:. Its format appears nowhere in this code
    /// (the starter passes the value through unread), so no reading of it is written: every value is rejected and the
    /// Worklist starts without activating.
    /// </summary>
    public class ActivationUserInfoHelper
    {
        public class UserInfo
        {
            public string Email { get; set; }
            public string Password { get; set; }
        }

        /// <summary>Returns null: the value cannot be read.</summary>
        public virtual UserInfo Decode(string encodedUserInfo)
        {
            Trace.LogEnter("ActivationUserInfoHelper", "Decode");
            return null;
        }
    }
}
