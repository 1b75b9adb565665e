/*
 * Resolves a conflict between a dictation with pending local changes and its server copy, using
 * state captured once by the constructor. TakeServerVersion undoes the pending local cache
 * operations for that dictation, then synchronizes its XML, audio and document files from the
 * server folder. SaveAsNewDictation first runs TakeServerVersion. It then builds cache items for
 * the new dictation path and uploads them, either as a new dictation or under a new name that
 * carries over the existing dictation id.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Model;
using System;

namespace SpExec.WebDrive.Client.ErrorHandling
{
    public class DictationConflictResolver
    {
        /// <summary>
        /// Stores all arguments as given, with no null checks. Both public methods read them later.
        /// </summary>
        public DictationConflictResolver(CacheItemInfoWithHash[] pendingDictationCacheItems, Guid webFolderId, WebDriveFileInfoWithDictationId[] filesToDownload, WebDriveFileInfoWithHash[] filesToDelete, IWebDriveViewBase commonWebDriveView)
        {
            Trace.LogEnter("DictationConflictResolver", "DictationConflictResolver");

            _pendingDictationCacheItems = pendingDictationCacheItems;
            _webFolderId = webFolderId;
            _filesToDownload = filesToDownload;
            _filesToDelete = filesToDelete;
            _commonWebDriveView = commonWebDriveView;
        }

        /// <summary>
        /// Because TakeServerVersion runs first, the local copy of the conflicting dictation is
        /// reverted to the server state before the new dictation is built and uploaded.
        /// </summary>
        public virtual void SaveAsNewDictation(string newDictationFilePath, bool renameExistingDictation = false)
        {
            Trace.LogEnter("DictationConflictResolver", "SaveAsNewDictation");

            TakeServerVersion();

            MainController mainController = ObjectFactory.GetInstance<MainController>();

            //Get the dictationFolderPathForNewDictation is with proper casing
            string dictationFolderPathForNewDictation = ObjectFactory.GetInstance<WebDriveUtility>().GetProperlyCasedDictationFilePath(newDictationFilePath, _pendingDictationCacheItems, _commonWebDriveView);

            //Create new Cacheitem with new dictationfolder path
            CacheItemInfoWithHash[] newDictationcacheitems = mainController.CreateCacheItemsOfDictation(dictationFolderPathForNewDictation, _commonWebDriveView, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

            // Upload with new dictation Id
            if (renameExistingDictation)
                mainController.UploadDictationWithNewName(_pendingDictationCacheItems.GetDictationId(), newDictationcacheitems, _commonWebDriveView);
            else
                mainController.UploadDictation(newDictationcacheitems, _commonWebDriveView);
        }

        /// <summary>
        /// Pending local operations are undone before the server sync, so the downloaded files
        /// replace the reverted local state.
        /// </summary>
        public virtual void TakeServerVersion()
        {
            Trace.LogEnter("DictationConflictResolver", "TakeServerVersion");

            LocalCacheHelper localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            localCacheHelper.UndoPendingCacheOperationOfDictation(_pendingDictationCacheItems);

            //Synchronize dictation files from server
            ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeDictationFilesFromServer(_filesToDownload, _filesToDelete, _webFolderId, _commonWebDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);

        }

        #region Private variables

        /// <summary>
        /// Assigned only in the constructor and shared by both resolution methods.
        /// </summary>
        private CacheItemInfoWithHash[] _pendingDictationCacheItems;
        private Guid _webFolderId;
        private WebDriveFileInfoWithDictationId[] _filesToDownload;
        private WebDriveFileInfoWithHash[] _filesToDelete;
        private IWebDriveViewBase _commonWebDriveView;

        #endregion
    }
}
