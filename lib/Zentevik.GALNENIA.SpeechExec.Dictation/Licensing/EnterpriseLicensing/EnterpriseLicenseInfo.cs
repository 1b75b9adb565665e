namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.EnterpriseLicensing
{
    /// <summary>The site (enterprise) licence the Worklist holds; no member of it is read.</summary>
    public class EnterpriseLicenseInfo
    {
    }
}
