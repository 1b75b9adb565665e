// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [DataContract]
    public class DictationChangesResult
    {
        [DataMember]
        public WebDriveFileInfoWithDictationId[] FilesToDownload { get; set; }

        [DataMember]
        public WebDriveFileInfoWithDictationId[] FilesToDelete { get; set; }
    }
}
