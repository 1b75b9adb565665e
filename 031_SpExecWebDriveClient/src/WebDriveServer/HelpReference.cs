// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    /// <summary>A help link that the service attaches to a fault.</summary>
    [DataContract]
    public class HelpReference
    {
        [DataMember]
        public string LinkValue { get; set; }

        [DataMember]
        public string DisplayedName { get; set; }
    }
}
