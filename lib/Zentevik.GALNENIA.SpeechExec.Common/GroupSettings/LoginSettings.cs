namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings
{
    /// <summary>The log-on settings of the group settings (the LOGINTYPE attribute of the group definition file).</summary>
    public class LoginSettings
    {
        public LoginTypeEnum LoginType { get; set; }
    }
}
