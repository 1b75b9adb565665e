namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>The role of a Worklist user.</summary>
    public enum enWorklistUserRoleEnum
    {
        Undefined = 0,
        Author = 1,
        Transcriptioninst = 2
    }
}
