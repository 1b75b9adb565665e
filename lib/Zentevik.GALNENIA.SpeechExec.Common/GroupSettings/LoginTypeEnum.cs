namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings
{
    /// <summary>Who logs on: the Windows user, or users defined for SpeechExec.</summary>
    public enum LoginTypeEnum
    {
        WindowsUsers = 0,
        SpeexecUsers = 1
    }
}
