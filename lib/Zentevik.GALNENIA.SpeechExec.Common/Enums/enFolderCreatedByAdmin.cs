namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>Who created a folder: the user, the administrator, or the system defaults.</summary>
    public enum enFolderCreatedByAdmin
    {
        User = 0,
        Admin = 1,
        System = 2,
        Yes = Admin
    }
}
