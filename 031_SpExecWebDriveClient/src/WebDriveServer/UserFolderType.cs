// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    /// <summary>The kind of a SpeechDrive folder for its user.</summary>
    [DataContract]
    public enum UserFolderType
    {
        [EnumMember] User,
        [EnumMember] Inbox,
        [EnumMember] Priority,
        [EnumMember] Development,
        [EnumMember] DevelopmentJobs,
        [EnumMember] Archived
    }
}
