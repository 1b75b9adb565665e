// Contract of the regional SpeechDrive service (the generated proxy is missing): written from what the client reads and sends.
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [DataContract]
    public class UserNotFoundFault
    {
    }
}
