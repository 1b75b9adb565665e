// Contract of the SpeechDrive broker (the generated proxy is missing): written from what the client reads and sends.
using System;
using System.Runtime.Serialization;

namespace SpExec.WebDrive.Client.Broker
{
    [DataContract]
    public class AuthenticationFault
    {
    }
}
