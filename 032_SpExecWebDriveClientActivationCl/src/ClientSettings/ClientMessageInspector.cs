using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using SpExec.WebDrive.Client.ClientSettings;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Puts the user account into a header of each outgoing call (this client's own header; the real service's is unknown).</summary>
    public class ClientMessageInspector : IClientMessageInspector
    {
        public const string HeaderNamespace = "urn:speechdrive:client";

        public ClientMessageInspector(UserAccount userAccount)
        {
            UserAccount = userAccount;
        }

        public UserAccount UserAccount { get; private set; }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            request.Headers.Add(MessageHeader.CreateHeader("UserAccount", HeaderNamespace, UserAccount));
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }
    }
}
