// Client of the regional SpeechDrive service (the generated proxy is missing): hands each call on to the channel.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    /// <summary>
    /// Implements the service contract itself, so callers can hold it as a SELiveService; each
    /// member forwards its arguments to the ClientBase channel and returns the channel's result
    /// unchanged.
    /// </summary>
    public class SELiveServiceClient : ClientBase<SELiveService>, SELiveService
    {
        /// <summary>
        /// The channel is built from this binding and address; no endpoint behavior is added here.
        /// </summary>
        public SELiveServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public UserSettingsContext GetUserSettings(string userName, UserRole role) { return Channel.GetUserSettings(userName, role); }

        public TranscriptionServiceAccountSettingsContext GetTranscriptionServiceAccountSettings() { return Channel.GetTranscriptionServiceAccountSettings(); }

        public NdevSrSettingsContext GetNdevSrSettings() { return Channel.GetNdevSrSettings(); }

        public DictationChangesResult GetDictationXmlChangesForFolder(Guid folderId, XmlFileInfoWithHash[] dictations) { return Channel.GetDictationXmlChangesForFolder(folderId, dictations); }

        public DictationChangesResult GetChangesForDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles) { return Channel.GetChangesForDictation(folderId, xmlFile, otherFiles); }

        /// <summary>
        /// Starts the upload of one dictation's files; each returned token, identified by its Name,
        /// goes back as the UploadToken of a WithToken status passed to EndUploadDictation.
        /// </summary>
        public WebDriveFileUploadToken[] BeginUploadDictation(Guid dictationId, Guid sourceFolderId, WebDriveFileClientStatusForUpload[] files) { return Channel.BeginUploadDictation(dictationId, sourceFolderId, files); }

        /// <summary>
        /// Completes the upload begun by BeginUploadDictation: files that were sent go in
        /// uploadedFiles, files that stayed the same go in unchangedFiles, and the target folder is
        /// passed apart from the source folder.
        /// </summary>
        public void EndUploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, WebDriveFileClientStatusForUploadWithToken[] uploadedFiles, WebDriveFileClientStatusForUploadWithToken[] unchangedFiles) { Channel.EndUploadDictation(dictationId, sourceFolderId, targetFolderId, uploadedFiles, unchangedFiles); }

        public FileTransferToken GetUploadTransferToken(Guid folderId, string transferId) { return Channel.GetUploadTransferToken(folderId, transferId); }

        public FileTransferToken GetDownloadTransferToken(Guid folderId, WebDriveFileInfoWithHash file) { return Channel.GetDownloadTransferToken(folderId, file); }

        /// <summary>
        /// Returns nothing, so a service fault reaches the caller only as an exception thrown by
        /// the channel call.
        /// </summary>
        public void DeleteDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles) { Channel.DeleteDictation(folderId, xmlFile, otherFiles); }

        public void CopyDictation(Guid sourceFolderId, WebDriveFileInfoWithDictationId sourceXmlFile, Guid targetFolderId, WebDriveFileInfoWithDictationId targetXmlFile) { Channel.CopyDictation(sourceFolderId, sourceXmlFile, targetFolderId, targetXmlFile); }
    }
}
