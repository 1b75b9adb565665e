// Client of the regional activation service (the generated proxy is missing).
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    public class SELiveActivationClient : ClientBase<SELiveActivation>, SELiveActivation
    {
        public SELiveActivationClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }
    }
}
