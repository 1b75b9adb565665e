using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Adds the message inspector that signs each call with the user account to the clients of the SpeechDrive service.</summary>
    public class ClientEndpointBehavior : IEndpointBehavior
    {
        private readonly IClientMessageInspector _inspector;

        public ClientEndpointBehavior(IClientMessageInspector inspector)
        {
            _inspector = inspector;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(_inspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }
    }
}
