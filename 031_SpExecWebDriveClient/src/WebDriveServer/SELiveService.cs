// Contract of the regional SpeechDrive service (the generated proxy is missing): the operations that the client calls,
// in the form that it calls them.
using System;
using System.ServiceModel;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [ServiceContract(Name = "SELiveService")]
    public interface SELiveService
    {
        [OperationContract]
        [FaultContract(typeof(SubscriptionCanceledFault))]
        [FaultContract(typeof(SubscriptionSuspendedFault))]
        [FaultContract(typeof(AccountSuspendedTooManyDevicesFault))]
        [FaultContract(typeof(UserDoesNotExistOrPasswordIsInvalidFault))]
        [FaultContract(typeof(UnexpectedFault))]
        UserSettingsContext GetUserSettings(string userName, UserRole role);

        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        TranscriptionServiceAccountSettingsContext GetTranscriptionServiceAccountSettings();

        [OperationContract]
        [FaultContract(typeof(UnexpectedFault))]
        NdevSrSettingsContext GetNdevSrSettings();

        [OperationContract]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(SubscriptionCanceledFault))]
        [FaultContract(typeof(SubscriptionSuspendedFault))]
        [FaultContract(typeof(UnexpectedFault))]
        DictationChangesResult GetDictationXmlChangesForFolder(Guid folderId, XmlFileInfoWithHash[] dictations);

        [OperationContract]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(DictationFileNotFoundFault))]
        [FaultContract(typeof(UnexpectedFault))]
        DictationChangesResult GetChangesForDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles);

        [OperationContract]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        [FaultContract(typeof(DictationFileAlreadyExistsFault))]
        [FaultContract(typeof(MainDocumentNotFoundFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(SubscriptionCanceledFault))]
        [FaultContract(typeof(SubscriptionSuspendedFault))]
        [FaultContract(typeof(AccountSuspendedTooManyDevicesFault))]
        [FaultContract(typeof(ServerOverloadedFault))]
        [FaultContract(typeof(UnexpectedFault))]
        WebDriveFileUploadToken[] BeginUploadDictation(Guid dictationId, Guid sourceFolderId, WebDriveFileClientStatusForUpload[] files);

        [OperationContract]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        [FaultContract(typeof(DictationFileAlreadyExistsFault))]
        [FaultContract(typeof(MainDocumentNotFoundFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(ServerOverloadedFault))]
        [FaultContract(typeof(UnexpectedFault))]
        void EndUploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, WebDriveFileClientStatusForUploadWithToken[] uploadedFiles, WebDriveFileClientStatusForUploadWithToken[] unchangedFiles);

        // The write access to the blob of a transfer that BeginUploadDictation opened (no caller shows its name: FileTransferControllerHelper needs it).
        [OperationContract]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(UnexpectedFault))]
        FileTransferToken GetUploadTransferToken(Guid folderId, string transferId);

        // The read access to the blob of a file (no caller shows its name: FileTransferControllerHelper needs it).
        [OperationContract]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(DictationFileNotFoundFault))]
        [FaultContract(typeof(UnexpectedFault))]
        FileTransferToken GetDownloadTransferToken(Guid folderId, WebDriveFileInfoWithHash file);

        [OperationContract]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(UnexpectedFault))]
        void DeleteDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles);

        [OperationContract]
        [FaultContract(typeof(DictationChangedOnServerFault))]
        [FaultContract(typeof(DictationDeletedOnServerFault))]
        [FaultContract(typeof(DictationFileAlreadyExistsFault))]
        [FaultContract(typeof(FolderNotFoundFault))]
        [FaultContract(typeof(UnexpectedFault))]
        void CopyDictation(Guid sourceFolderId, WebDriveFileInfoWithDictationId sourceXmlFile, Guid targetFolderId, WebDriveFileInfoWithDictationId targetXmlFile);
    }
}
