// Client of the SpeechDrive broker (the generated proxy is missing): hands each call on to the channel.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SpExec.WebDrive.Client.Broker
{
    /// <summary>
    /// Each member passes its arguments unchanged to the WCF channel that ClientBase builds from
    /// the binding and address. Nothing is added, so faults and communication errors reach the
    /// caller exactly as the channel raises them.
    /// </summary>
    public class SELiveBrokerClient : ClientBase<ISELiveBroker>, ISELiveBroker
    {
        /// <summary>
        /// The binding and endpoint come from the caller, so no endpoint is read from the
        /// application configuration.
        /// </summary>
        public SELiveBrokerClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string GetServiceUrl(int subscriptionId, string clientVersion) { return Channel.GetServiceUrl(subscriptionId, clientVersion); }

        public string GetProductionMasterServiceUrl(int subscriptionId) { return Channel.GetProductionMasterServiceUrl(subscriptionId); }

        /// <summary>
        /// The email and password are sent as given in this call.
        /// </summary>
        public SubscriptionListContext GetAssociatedSubscriptionList(string email, string password, int role, string clientVersion) { return Channel.GetAssociatedSubscriptionList(email, password, role, clientVersion); }

        public PreActivationDetailsContext GetSubscriptionForActivation(int subscriptionId, Guid activationId, int role, string clientVersion) { return Channel.GetSubscriptionForActivation(subscriptionId, activationId, role, clientVersion); }

        public PreActivationDetailsContext GetSubscriptionForActivationWithoutSubscriptionId(Guid activationId, int role, string clientVersion) { return Channel.GetSubscriptionForActivationWithoutSubscriptionId(activationId, role, clientVersion); }
    }
}
