namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>How the product is licensed (stored by name in the WL_*_LOGON_TYPE setting).</summary>
    public enum SpeechExecLicenseType
    {
        None = 0,
        DongleBased,
        SiteLicensed,
        Trial,
        SpeechLive,
        SpeechProfile,
        /// <summary>Audio only: no SpeechLive services.</summary>
        AudioMode
    }
}
