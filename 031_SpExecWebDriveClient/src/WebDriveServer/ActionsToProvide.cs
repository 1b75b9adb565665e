// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [Flags]
    [DataContract]
    public enum ActionsToProvide
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        SaveLocally = 1,
        [EnumMember]
        OpenAsReadOnly = 2
    }
}
