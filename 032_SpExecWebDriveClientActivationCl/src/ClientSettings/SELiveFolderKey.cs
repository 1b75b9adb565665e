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
    }
}
