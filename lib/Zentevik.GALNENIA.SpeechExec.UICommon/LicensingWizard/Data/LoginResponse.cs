using Zentevik.GALNENIA.SpeechExec.Common.Login;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data
{
    /// <summary>The answer to a log-in: the licence it grants, null when refused.</summary>
    public class LoginResponse : ServiceResponse
    {
        public LoginResult Result { get; set; }
    }
}
