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
    

        public static string ErrorConflictOccuredTitle {
            get { return ResourceManager.GetString("ErrorConflictOccuredTitle", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionExportLocally {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionExportLocally", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionSaveAsNew {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionSaveAsNew", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionSaveAsNewDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionSaveAsNewDescription", resourceCulture); }
        }

        public static string ErrorDictationAlreadyExistsMessage {
            get { return ResourceManager.GetString("ErrorDictationAlreadyExistsMessage", resourceCulture); }
        }

        public static string AccountExpirationDays {
            get { return ResourceManager.GetString("AccountExpirationDays", resourceCulture); }
        }

        public static string AccountExpirationHours {
            get { return ResourceManager.GetString("AccountExpirationHours", resourceCulture); }
        }

        public static string ErrorAccountCanceled {
            get { return ResourceManager.GetString("ErrorAccountCanceled", resourceCulture); }
        }

        public static string ErrorAccountCanceledMessageOptions {
            get { return ResourceManager.GetString("ErrorAccountCanceledMessageOptions", resourceCulture); }
        }

        public static string ErrorAccountSuspendedMessage {
            get { return ResourceManager.GetString("ErrorAccountSuspendedMessage", resourceCulture); }
        }

        public static string ErrorAccountSuspendedMessageOptions {
            get { return ResourceManager.GetString("ErrorAccountSuspendedMessageOptions", resourceCulture); }
        }

        public static string ErrorAccountSuspendedOptionSwitchOffWebDrive {
            get { return ResourceManager.GetString("ErrorAccountSuspendedOptionSwitchOffWebDrive", resourceCulture); }
        }

        public static string ErrorAccountSuspendedOptionSwitchOffWebDriveDescription {
            get { return ResourceManager.GetString("ErrorAccountSuspendedOptionSwitchOffWebDriveDescription", resourceCulture); }
        }

        public static string ErrorAccountSuspendedTooManyConnections {
            get { return ResourceManager.GetString("ErrorAccountSuspendedTooManyConnections", resourceCulture); }
        }

        public static string ErrorAuthenticationHeaderCorrupt {
            get { return ResourceManager.GetString("ErrorAuthenticationHeaderCorrupt", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundMessage {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundMessage", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundOptionCancel {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundOptionCancel", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundOptionCancelDescription {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundOptionCancelDescription", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundOptionDelete {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundOptionDelete", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundOptionDeleteDescription {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundOptionDeleteDescription", resourceCulture); }
        }

        public static string ErrorCacheItemNotFoundOptionExportAndDeleteDescription {
            get { return ResourceManager.GetString("ErrorCacheItemNotFoundOptionExportAndDeleteDescription", resourceCulture); }
        }

        public static string ErrorConflictOccuredMessage {
            get { return ResourceManager.GetString("ErrorConflictOccuredMessage", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionDoNotExportLocally {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionDoNotExportLocally", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionDoNotExportLocallyDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionDoNotExportLocallyDescription", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionDoNotExportLocallyHighlightedDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionDoNotExportLocallyHighlightedDescription", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionExportLocallyDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionExportLocallyDescription", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionNotNow {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionNotNow", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionNotNowDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionNotNowDescription", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionSkipDictation {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionSkipDictation", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionSkipDictationDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionSkipDictationDescription", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionTakeServer {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionTakeServer", resourceCulture); }
        }

        public static string ErrorConflictResolverOptionTakeServerDescription {
            get { return ResourceManager.GetString("ErrorConflictResolverOptionTakeServerDescription", resourceCulture); }
        }

        public static string ErrorDictationFileAlreadyExistsOnServer {
            get { return ResourceManager.GetString("ErrorDictationFileAlreadyExistsOnServer", resourceCulture); }
        }

        public static string ErrorDictationFileNotFoundOnServer {
            get { return ResourceManager.GetString("ErrorDictationFileNotFoundOnServer", resourceCulture); }
        }

        public static string ErrorEmailLockedOutMessageBoxText {
            get { return ResourceManager.GetString("ErrorEmailLockedOutMessageBoxText", resourceCulture); }
        }

        public static string ErrorFolderNotFoundOnServer {
            get { return ResourceManager.GetString("ErrorFolderNotFoundOnServer", resourceCulture); }
        }

        public static string ErrorGenericMessage {
            get { return ResourceManager.GetString("ErrorGenericMessage", resourceCulture); }
        }

        public static string ErrorGenericMessageOptions {
            get { return ResourceManager.GetString("ErrorGenericMessageOptions", resourceCulture); }
        }

        public static string ErrorHelpLinkDescription {
            get { return ResourceManager.GetString("ErrorHelpLinkDescription", resourceCulture); }
        }

        public static string ErrorMainDocumentNotFound {
            get { return ResourceManager.GetString("ErrorMainDocumentNotFound", resourceCulture); }
        }

        public static string ErrorServerOverloaded {
            get { return ResourceManager.GetString("ErrorServerOverloaded", resourceCulture); }
        }

        public static string ErrorSpecificMessage {
            get { return ResourceManager.GetString("ErrorSpecificMessage", resourceCulture); }
        }

        public static string ErrorUserNotFoundOnServer {
            get { return ResourceManager.GetString("ErrorUserNotFoundOnServer", resourceCulture); }
        }

        public static string LoginErrorAccountNotFound {
            get { return ResourceManager.GetString("LoginErrorAccountNotFound", resourceCulture); }
        }

        public static string LoginErrorUserDoesNotExistOrPasswordIsInvalid {
            get { return ResourceManager.GetString("LoginErrorUserDoesNotExistOrPasswordIsInvalid", resourceCulture); }
        }

        public static string LoginErrorUserIsNotActivated {
            get { return ResourceManager.GetString("LoginErrorUserIsNotActivated", resourceCulture); }
        }

        public static string NotSupportedOperation {
            get { return ResourceManager.GetString("NotSupportedOperation", resourceCulture); }
        }

        public static string StoppingBackgroundSync {
            get { return ResourceManager.GetString("StoppingBackgroundSync", resourceCulture); }
        }

        public static string WarningDictationWasTakenFromServer {
            get { return ResourceManager.GetString("WarningDictationWasTakenFromServer", resourceCulture); }
        }

        public static string WarningSuspendedAccount {
            get { return ResourceManager.GetString("WarningSuspendedAccount", resourceCulture); }
        }
    }
}
