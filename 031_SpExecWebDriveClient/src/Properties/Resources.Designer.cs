namespace SpExec.WebDrive.Client.Properties {
    using System;

    /// <summary>The texts of the SpeechDrive client (Resources.resx); public, as the folder tree and the Worklist show them too.</summary>
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SpExec.WebDrive.Client.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AddToUploadQueue {
            get { return ResourceManager.GetString("AddToUploadQueue", resourceCulture); }
        }

        public static string ApplyingChangesOnDictation {
            get { return ResourceManager.GetString("ApplyingChangesOnDictation", resourceCulture); }
        }

        public static string CancelingDictation {
            get { return ResourceManager.GetString("CancelingDictation", resourceCulture); }
        }

        public static string ChangingStateOfDictation {
            get { return ResourceManager.GetString("ChangingStateOfDictation", resourceCulture); }
        }

        public static string CollectingDictationChanges {
            get { return ResourceManager.GetString("CollectingDictationChanges", resourceCulture); }
        }

        public static string ConnectingToWebDrive {
            get { return ResourceManager.GetString("ConnectingToWebDrive", resourceCulture); }
        }

        public static string CopyingDictationToSELive {
            get { return ResourceManager.GetString("CopyingDictationToSELive", resourceCulture); }
        }

        public static string DeletingFile {
            get { return ResourceManager.GetString("DeletingFile", resourceCulture); }
        }

        public static string DownloadingFile {
            get { return ResourceManager.GetString("DownloadingFile", resourceCulture); }
        }

        public static string ErrorAttachedDocumentMissing {
            get { return ResourceManager.GetString("ErrorAttachedDocumentMissing", resourceCulture); }
        }

        public static string ErrorCouldNotConnectToSELiveServer {
            get { return ResourceManager.GetString("ErrorCouldNotConnectToSELiveServer", resourceCulture); }
        }

        public static string ErrorCouldNotConnectToSELiveServerSpecificError {
            get { return ResourceManager.GetString("ErrorCouldNotConnectToSELiveServerSpecificError", resourceCulture); }
        }

        public static string ErrorDictationDeleted {
            get { return ResourceManager.GetString("ErrorDictationDeleted", resourceCulture); }
        }

        public static string ErrorNoSuitableRegionalServiceFound {
            get { return ResourceManager.GetString("ErrorNoSuitableRegionalServiceFound", resourceCulture); }
        }

        public static string ErrorRenameWasNotDoneProperly {
            get { return ResourceManager.GetString("ErrorRenameWasNotDoneProperly", resourceCulture); }
        }

        public static string ErrorUnknownError {
            get { return ResourceManager.GetString("ErrorUnknownError", resourceCulture); }
        }

        public static string PreparingDictationForUpload {
            get { return ResourceManager.GetString("PreparingDictationForUpload", resourceCulture); }
        }

        public static string PreparingDictationToEdit {
            get { return ResourceManager.GetString("PreparingDictationToEdit", resourceCulture); }
        }

        public static string RenamingDictation {
            get { return ResourceManager.GetString("RenamingDictation", resourceCulture); }
        }

        public static string RenamingOrMovingDictation {
            get { return ResourceManager.GetString("RenamingOrMovingDictation", resourceCulture); }
        }

        public static string WebDriveUpdateConfiguration {
            get { return ResourceManager.GetString("WebDriveUpdateConfiguration", resourceCulture); }
        }

        public static string WebDriveUpdateFolder {
            get { return ResourceManager.GetString("WebDriveUpdateFolder", resourceCulture); }
        }

        public static string WebDriveTreeNode_DummyForDisabled_Text {
            get { return ResourceManager.GetString("WebDriveTreeNode_DummyForDisabled_Text", resourceCulture); }
        }

        public static string WebDriveTreeNode_DummyForUnconfigured_Text {
            get { return ResourceManager.GetString("WebDriveTreeNode_DummyForUnconfigured_Text", resourceCulture); }
        }

        public static string WebDriveTreeNode_Top_Default {
            get { return ResourceManager.GetString("WebDriveTreeNode_Top_Default", resourceCulture); }
        }

        public static string WebDriveTreeNode_Top_NotConfigured {
            get { return ResourceManager.GetString("WebDriveTreeNode_Top_NotConfigured", resourceCulture); }
        }

        public static string WebDriveTreeNode_Top_NotEnabled {
            get { return ResourceManager.GetString("WebDriveTreeNode_Top_NotEnabled", resourceCulture); }
        }

        public static string WebDriveTreeNode_Top_Offline {
            get { return ResourceManager.GetString("WebDriveTreeNode_Top_Offline", resourceCulture); }
        }

        public static string WebDriveTreeNode_Top_Online {
            get { return ResourceManager.GetString("WebDriveTreeNode_Top_Online", resourceCulture); }
        }

        public static string AdvertImageTooltipText {
            get { return ResourceManager.GetString("AdvertImageTooltipText", resourceCulture); }
        }
    }
}
