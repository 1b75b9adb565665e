using System;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Identifies a SpeechDrive folder: its subscription and folder ID; <see cref="FolderKey"/> is the key of its tree node.</summary>
    public class SELiveFolderKey
    {
        public SELiveFolderKey(int subscriptionId, Guid folderId)
        {
            SubscriptionID = subscriptionId;
            FolderID = folderId;
        }

        public int SubscriptionID { get; private set; }

        public Guid FolderID { get; private set; }

        public string FolderKey
        {
            get { return "SELIVE_" + SubscriptionID + "_" + FolderID.ToString("N"); }
        }

        /// <summary>The folder ID in a key made by <see cref="FolderKey"/>, or Guid.Empty for any other key.</summary>
        public static Guid GetSELiveFolderIDFromKey(string key)
        {
            var parts = (key ?? string.Empty).Split('_');
            Guid folderId;
            return parts.Length == 3 && parts[0] == "SELIVE" && Guid.TryParseExact(parts[2], "N", out folderId) ? folderId : Guid.Empty;
        }
    }
}
