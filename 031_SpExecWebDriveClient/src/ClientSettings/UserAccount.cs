/*
 * Holds the account that a client signs its calls with as a data contract that cannot be changed
 * after construction. The private setters are set only by the constructor and let the data
 * contract serializer restore the values.
 */
using System.Runtime.Serialization;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpExec.WebDrive.Client.ClientSettings
{
    /// <summary>The account a client signs its calls with: subscription, user, encrypted password and role.</summary>
    [DataContract]
    public class UserAccount
    {
        /// <summary>
        /// The arguments are stored as given without checks, so null names or passwords are kept.
        /// </summary>
        public UserAccount(int subscriptionId, string userName, string encryptedPassword, UserRole role)
        {
            SubscriptionId = subscriptionId;
            UserName = userName;
            EncryptedPassword = encryptedPassword;
            Role = role;
        }

        [DataMember] public int SubscriptionId { get; private set; }
        [DataMember] public string UserName { get; private set; }
        [DataMember] public string EncryptedPassword { get; private set; }
        [DataMember] public UserRole Role { get; private set; }
    }
}
