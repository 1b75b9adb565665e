// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [DataContract]
    public class WebDriveFileInfoWithHash
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Hierarchy { get; set; }

        [DataMember]
        public byte[] Hash { get; set; }
    }
}
