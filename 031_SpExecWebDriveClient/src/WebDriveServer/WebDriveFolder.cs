// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [DataContract]
    public class WebDriveFolder
    {
        [DataMember]
        public Guid FolderId { get; set; }

        [DataMember]
        public UserFolderType FolderType { get; set; }

        [DataMember]
        public string FriendlyName { get; set; }

        public string GetFriendlyName()
        {
            return FriendlyName ?? FolderId.ToString();
        }
    }
}
