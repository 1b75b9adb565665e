/*
 * Exception for when the SpeechDrive service clients of one subscription could not be created. It
 * appends the subscription id and client version to the plain message and keeps both as
 * properties, while the localized message reaches the base class unchanged.
 */
namespace SpExec.WebDrive.Client.Exceptions
{
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using System;

    /// <summary>
    /// This exception indicates that the clients of the SpeechDrive services could not be created for a subscription.
    /// </summary>
    public class SELiveServiceClientInitializationFailedException : SpeechExecLocalizedException
    {
        /// <summary>
        /// Chains to the full constructor with a null inner exception.
        /// </summary>
        public SELiveServiceClientInitializationFailedException(int subscriptionId, string clientVersion, string message, string localizedMessage)
            : this(subscriptionId, clientVersion, message, localizedMessage, null) { }

        /// <summary>
        /// Example: message "Timeout", subscription 7 and client version "abc" give "Timeout
        /// (subscription 7, client version abc)"; the localized text gets no such suffix.
        /// </summary>
        public SELiveServiceClientInitializationFailedException(int subscriptionId, string clientVersion, string message, string localizedMessage, Exception innerException)
            : base(string.Format("{0} (subscription {1}, client version {2})", message, subscriptionId, clientVersion), localizedMessage, innerException)
        {
            SubscriptionId = subscriptionId;
            ClientVersion = clientVersion;
        }

        public int SubscriptionId { get; private set; }

        public string ClientVersion { get; private set; }
    }
}
