using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;

using System;
using System.Collections.Generic;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Controllers;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SpExec.WebDrive.Client.Helpers;

namespace SpExec.WebDrive.Client.ViewModels
{
    /// <summary>
    /// ViewModel for folder refreshing functionality
    /// </summary>
    public class RefreshFolderVM
    {
        private IRefreshFolderView _refreshFolderView;
        private FileTransferController _FileTransferController = ObjectFactory.GetInstance<FileTransferController>();
        private LocalCacheHelper _LocalCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>(generateNewObjectInEachCall: true);
      
        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshFolderVM" /> class.
        /// </summary>
        /// <param name="refreshFolderView">The refresh folder view.</param>
        public RefreshFolderVM(IRefreshFolderView refreshFolderView)
        {
            Trace.LogEnter("RefreshFolderVM", "RefreshFolderVM");

            _refreshFolderView = refreshFolderView;
        }

        /// <summary>
        /// Deletes the removed files that has no local operation.
        /// The local operations can be changes, new dictations or renames, in which cases the service does not know about the change yet.
        /// In these cases we do not remove the local file
        /// </summary>
        /// <param name="filesToDelete">The files to delete.</param>
        /// <param name="folderId">The folder id of the web folder the file should be deleted from.</param>
        /// <param name="subscriptionId">The subscription id of the web folder the file should be deleted from.</param>
        /// <param name="localFolderPath">The local folder path of the files to delete.</param>
        /// <returns>List of files that was deleted.</returns>
        internal virtual ProcessFilesResult DeleteRemovedFilesWithNoOperation(WebDriveFileInfoWithHash[] filesToDelete, Guid folderId, int subscriptionId, string localFolderPath)
        {
            Trace.LogEnter("RefreshFolderVM", "DeleteRemovedFilesWithNoOperation");

            ProcessFilesResult deletedFilesResult = new ProcessFilesResult();
            {
                foreach (WebDriveFileInfoWithHash fileToDelete in filesToDelete)
                {
                    try
                    {
                        CacheItemInfoWithoutId itemToDelete = new CacheItemInfoWithoutId(fileToDelete.Name, fileToDelete.Hierarchy, folderId, subscriptionId);
                        _LocalCacheHelper.DeleteDictationWithCacheRegistrationIfItHasNoOperation(itemToDelete, localFolderPath, _refreshFolderView);
                        deletedFilesResult.AddFile(Path.Combine(localFolderPath, itemToDelete.Hierarchy, itemToDelete.FileName));
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                    }
                }
            }
            return deletedFilesResult;
        }

        /// <summary>
        /// Downloads the new and changed files.
        /// </summary>
        /// <param name="filesToDownload">The files to download.</param>
        /// <param name="folderId">The folder id of the web folder.</param>
        /// <param name="subscriptionId">The subscription id of the web folder</param>
        /// <param name="localFolderPath">The local folder path of the downloaded items to.</param>
        /// <returns>List of files that has been downloaded.</returns>
        internal virtual ProcessFilesResult DownloadNewAndChangedFiles(WebDriveFileInfoWithDictationId[] filesToDownload, Guid folderId, int subscriptionId, string localFolderPath)
        {
            Trace.LogEnter("RefreshFolderVM", "DownloadNewAndChangedFiles");

            ProcessFilesResult downloadFilesResult = new ProcessFilesResult();

            try
            {
                _FileTransferController.TextAndPercentTransferProgress += OnTransferProgress;

                foreach (WebDriveFileInfoWithDictationId fileToDownload in filesToDownload)
                {
                    if (_refreshFolderView.IsProgressAborted)
                    {
                        downloadFilesResult.IsProgressAborted = true;
                        break;
                    }
                    try
                    {
                        SpExec.WebDrive.LocalCache.Model.CacheItemInfo itemToDownload = 
                            new SpExec.WebDrive.LocalCache.Model.CacheItemInfo(fileToDownload.DictationId, fileToDownload.Name, fileToDownload.Hierarchy, folderId, subscriptionId);

                        string pathToDownload = System.IO.Path.Combine(localFolderPath, fileToDownload.Hierarchy);

                        if (_LocalCacheHelper.IsDictationInUploadQueue(itemToDownload))
                            continue;
                        else if (_LocalCacheHelper.IsFilePathTooLongForDownload(itemToDownload, pathToDownload))
                        {
                            Trace.LogError("File path is too long for download: " + System.IO.Path.Combine(pathToDownload, itemToDownload.FileName));
                            continue;
                        }
                       
                        _LocalCacheHelper.DownloadFileWithCacheRegistrationIfLocalFileHasNoOperation(itemToDownload, pathToDownload, _refreshFolderView, _FileTransferController);
                        
                        //delete cache registrations of old dictations if there is any 
                        try
                        {
                            SpExec.WebDrive.LocalCache.Interfaces.ILocalCacheRepository cacheRepo = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
                            CacheItemChangeInfo[] oldOnes = cacheRepo.GetCacheItemsOfDictation(itemToDownload);
                            if (oldOnes != null && oldOnes.Length > 0)
                            {
                                foreach (var ci in oldOnes.Where(ci => ci.CacheItemInfoWithHash.DictationId != fileToDownload.DictationId))
                                {
                                    cacheRepo.DeleteCacheItem(ci.CacheItemInfoWithHash.DictationId, ci.CacheItemInfoWithHash);
                                }
                            }
                        }
                        catch (Exception removalEx)
                        {
                            Trace.LogError(removalEx);
                        }

                        downloadFilesResult.AddFile(System.IO.Path.Combine(pathToDownload, itemToDownload.FileName));
                    }
                    catch (FaultException<SubscriptionCanceledFault>)
                    {
                        //rethrow exception if subscription has been cancelled
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                    }
                }
            }
            finally
            {
                _FileTransferController.TextAndPercentTransferProgress -= OnTransferProgress;
            }
            return downloadFilesResult;
        }

        private void OnTransferProgress(string fileName, int progress)
        {
            Trace.LogEnter("RefreshFolderVM", "OnTransferProgress");

            _refreshFolderView.UpdateProgressText(String.Format(SpExec.WebDrive.Client.Properties.Resources.DownloadingFile, fileName));
            _refreshFolderView.UpdateProgressPercent(progress);
        }

        /// <summary>
        /// Gets the dictation XML changes from the service.
        /// </summary>
        /// <param name="folderId">The folder id of the web folder.</param>
        /// <param name="localFolderPath">The local folder path.</param>
        /// <param name="excludeItemsWithLocalOperation">if set to <c>true</c> [exclude items with local operation].</param>
        private DictationChangesResult GetDictationXmlChanges(Guid folderId, string localFolderPath, bool excludeItemsWithLocalOperation)
        {
            Trace.LogEnter("RefreshFolderVM", "GetDictationXmlChanges");

            // Get local file list info
            Trace.Log("GetXmlFilesInFolder START");
            string[] filesNamesAndHashes = _refreshFolderView.GetXmlFilesInFolder(localFolderPath);
            Trace.Log("GetXmlFilesInFolder END");

            DictationChangesResult dictChange = _FileTransferController.GetDictationXmlChangesForFolder(folderId, filesNamesAndHashes, _refreshFolderView);
            Trace.Log("GetDictationXmlChangesForFolder END");
            return dictChange;
        }

        /// <summary>
        /// Helper function for connecting to web drive service. Handles errors and offline scenarios.
        /// </summary>
        /// <returns>The Usersettingscontext</returns>
        private UserSettingsContext ConnectToWebDrive(ErrorHandlingType errorHandlingType, bool synchronizeFromClient)
        {
            Trace.LogEnter("RefreshFolderVM", "ConnectToWebDrive");

            MainController mainController = ObjectFactory.GetInstance<MainController>(generateNewObjectInEachCall: true);

            UserSettingsContext userSettingsContext = mainController.TryGoOnline(_refreshFolderView, errorHandlingType, synchronizeFromClient);

            if (errorHandlingType != ErrorHandlingType.DoNotShowErrorsAndIgnoreConnectionErrors && ObjectFactory.GetInstance<ConnectionManager>().IsOffline)
            {
                throw new OfflineModeException();
            }

            return userSettingsContext;
        }

        /// <summary>
        /// Refresh the WebDrive folder with the contents from service.
        /// </summary>
        /// <param name="localFolderPath">The path to the folder to refresh</param>
        public void Refresh(string localFolderPath)
        {
            Trace.LogEnter("RefreshFolderVM", "Refresh");

            Refresh(new string[]{localFolderPath});
        }

        /// <summary>
        /// Refresh the WebDrive folder with the contents from service.
        /// </summary>
        /// <param name="localFolderPaths">The paths to the folders to refresh</param>
        public void Refresh(string[] localFolderPaths)
        {
            Trace.LogEnter("RefreshFolderVM", "Refresh");

            Refresh(localFolderPaths, false);
        }

        /// <summary>
        /// Refresh the WebDrive folder with the contents from service.
        /// Shows error messages if any.
        /// </summary>
        /// <param name="localFolderPaths">The paths to the folders to refresh</param>
        /// <param name="showError">Indicates whether an error dialog should be shown if there was a problem. Offline problems are never shown</param>
        /// <returns>
        /// The downloaded and deleted files of each refreshed folder.
        /// </returns>
        public RefreshFolderResult[] Refresh(string[] localFolderPaths, bool showError)
        {
            Trace.LogEnter("RefreshFolderVM", "Refresh");

            List<RefreshFolderResult> refreshedFiles = new List<RefreshFolderResult>();

            try
            {
                _refreshFolderView.UpdateProgressText(SpExec.WebDrive.Client.Properties.Resources.ConnectingToWebDrive);
                ConnectToWebDrive(showError ? ErrorHandlingType.AlwaysShowErrors : ErrorHandlingType.DoNotShowErrorsAndIgnoreConnectionErrors, true);

                if (localFolderPaths != null)
                {
                    _refreshFolderView.UpdateProgressText(SpExec.WebDrive.Client.Properties.Resources.CollectingDictationChanges);

                    WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(generateNewObjectInEachCall: true);
                    int subscriptionId = _refreshFolderView.SubscriptionId;
                    foreach (string localFolderPath in localFolderPaths)
                    {
                        Guid folderId = webDriveUtility.GetWebfolderId(localFolderPath);
                        string pathToRefresh = webDriveUtility.GetLocalPathForWebfolderId(subscriptionId, folderId);
                        DictationChangesResult changeResult = GetDictationXmlChanges(folderId, pathToRefresh, false);
                        ProcessFilesResult deletedFilesResult = DeleteRemovedFilesWithNoOperation(changeResult.FilesToDelete, folderId, subscriptionId, pathToRefresh);
                        ProcessFilesResult downloadedFilesResult = DownloadNewAndChangedFiles(changeResult.FilesToDownload, folderId, subscriptionId, pathToRefresh);
                        refreshedFiles.Add(new RefreshFolderResult()
                                               {
                                                DownloadedFiles = downloadedFilesResult.Files,
                                                DeletedFiles = deletedFilesResult.Files,
                                                FolderID = folderId
                                               });
                   }
                }
            }
            catch (OfflineModeException) { }
            catch (FaultException<SubscriptionCanceledFault> p)
            {
                _refreshFolderView.HandleExceptions(p);
            }
            catch (Exception ex)
            {
                if (showError)
                    _refreshFolderView.HandleExceptions(ex);
                else
                    Trace.LogError(ex);
            }
            finally
            {
                ObjectFactory.GetInstance<ConnectionManager>(true).OnFolderRefreshFinished();
            }

            return refreshedFiles.ToArray();
        }

        /// <summary>
        /// Gets the folder configurations from WebDrive service.
        /// </summary>
        /// <returns>Folders</returns>
        public WebDriveFolder[] GetFoldersForBackgroundSynchronization()
        {
            Trace.LogEnter("RefreshFolderVM", "GetFoldersForBackgroundSynchronization");
            
            try
            {
                _refreshFolderView.UpdateProgressText(SpExec.WebDrive.Client.Properties.Resources.WebDriveUpdateConfiguration);
                _refreshFolderView.UpdateProgressPercent(10);

                UserSettingsContext userSettingsContext = ConnectToWebDrive(ErrorHandlingType.DoNotShowErrorsAndIgnoreConnectionErrors, false);

                _refreshFolderView.UpdateProgressPercent(30);

                // Update settings
                if (userSettingsContext != null)
                {
                    return userSettingsContext.FolderConfiguration.Folders;
                }
            }
            catch (OfflineModeException) { }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }

            return null;
        }

        public RefreshFolderResultWithOperation RefreshFolder(WebDriveFolder folder, string folderFriendlyName, int progressValue)
        {
            Trace.LogEnter("RefreshFolderVM", "RefreshFolder","{0}",folderFriendlyName);

            RefreshFolderOperation operation = RefreshFolderOperation.Completed;
            RefreshFolderResult result = new RefreshFolderResult(); ;
            try
            {
                _refreshFolderView.UpdateProgressText(String.Format(SpExec.WebDrive.Client.Properties.Resources.WebDriveUpdateFolder, folderFriendlyName));
                _refreshFolderView.UpdateProgressPercent(progressValue);

                int subscriptionId = _refreshFolderView.SubscriptionId;
                Guid folderId = folder.FolderId;

                // Local folder path where the Web Drve folder files are located

                WebDriveUtility utility = ObjectFactory.GetInstance<WebDriveUtility>(generateNewObjectInEachCall: true);
                string localFolderPath = utility.GetLocalPathForWebfolderId(subscriptionId, folderId);

                result.FolderID = folderId;

                // Remove XML files deleted from service side from local cache
                DictationChangesResult dictChange = GetDictationXmlChanges(folderId, localFolderPath, true);
                ProcessFilesResult deletedFiles = DeleteRemovedFilesWithNoOperation(dictChange.FilesToDelete, folderId, subscriptionId, localFolderPath);
                result.DeletedFiles = deletedFiles.Files;

                // Update folder contents from service
                if (!_refreshFolderView.IsProgressAborted)
                {
                    ProcessFilesResult downloadedFiles = DownloadNewAndChangedFiles(dictChange.FilesToDownload, folderId, subscriptionId, localFolderPath);
                    result.DownloadedFiles = downloadedFiles.Files;

                    operation = downloadedFiles.IsProgressAborted ? RefreshFolderOperation.Interrupted : RefreshFolderOperation.Completed;
                }
                else
                {
                    operation = RefreshFolderOperation.Interrupted;
                }
            }
            catch (OfflineModeException) { }
            catch (FaultException<SubscriptionCanceledFault> subEx)
            {
                _refreshFolderView.HandleExceptions(subEx);
                operation = RefreshFolderOperation.Interrupted;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }

            return new RefreshFolderResultWithOperation() { Result = result, Operation = operation };
        }
    }

    /// <summary>
    /// A helper class for refresh file methods
    /// </summary>
    public class ProcessFilesResult
    {
        private List<string> _files;
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessFilesResult" /> class.
        /// </summary>
        public ProcessFilesResult()
        {
            _files = new List<string>();
        }
        /// <summary>
        /// Adds the deleted file to collection.
        /// </summary>
        public void AddFile(string filePath)
        {
            _files.Add(filePath);
        }
        /// <summary>
        /// Gets or sets a value indicating whether this progress was aborted.
        /// </summary>
        public bool IsProgressAborted { get; set; }

        /// <summary>
        /// Gets the files.
        /// </summary>
        public string[] Files
        {
            get
            {
                return _files.ToArray();
            }
        }
    }

    public class RefreshFolderResult
    {
        public string[] DownloadedFiles { get; set; }

        public string[] DeletedFiles { get; set; }

        public Guid FolderID { get; set; }

        public RefreshFolderResult()
        {
            DownloadedFiles = new string[] { };
            DeletedFiles = new string[] { };
        }
    }

    /// <summary>
    /// Used in RefreshFolder(...) to get also an indication of user aborted
    /// this operation. Used e.g. background folder refresh.
    /// </summary>
    public class RefreshFolderResultWithOperation
    {
        public RefreshFolderResult Result { get; set; }
        public RefreshFolderOperation Operation { get; set; }
    }
}
