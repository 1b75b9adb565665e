/*
 * Moves dictations between local files and WebDrive on behalf of several view models; each method
 * takes a dictation path and returns true on success. Every method first returns true for paths
 * that WebDriveUtility does not treat as WebDrive paths. It then builds cache items through
 * MainController and queues, uploads, copies or renames them. When ConnectionManager reports
 * offline, the upload and copy methods accept only dictations that LocalCacheHelper considers
 * newly created, writing them to the local cache and throwing OfflineModeException otherwise.
 * Renaming and copying build source items without recalculating hashes and target items with full
 * hashes. Exceptions go to the view's HandleExceptions and are reported as false.
 */
using System;
using System.Linq;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Core;
using static Zentevik.GALNENIA.SpeechExec.Trace;
using Core = Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache.Model;

namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    /// <summary>
    /// Common dictation upload functionality for several viewmodels
    /// </summary>
    public class CommonDictationUploadVM : MultipleDictationOperationVMBase
    {
        /// <summary>
        /// Selects which file kinds ObtainMissingDictationFiles fetches during
        /// SynchronizeSourceDictation. The constructor default asks for XML, audio and document
        /// files.
        /// </summary>
        private GetWebDriveFileTypes _synchronizingFileTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDictationUploadVM"/> class.
        /// </summary>
        /// <param name="commonWebDriveView">The common web drive view.</param>
        /// <param name="synchronizingFileTypes">Which types of files to synchronize from the other version of dictation.</param>
        public CommonDictationUploadVM(IWebDriveViewBase commonWebDriveView,
                                       GetWebDriveFileTypes synchronizingFileTypes = (GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document))
            : base(commonWebDriveView)
        {
            LogEnter("CommonDictationUploadVM", "CommonDictationUploadVM");
            // Stored once; every later SynchronizeSourceDictation call on this instance uses it.
            _synchronizingFileTypes = synchronizingFileTypes;
        }

        /// <summary>
        /// Synchronizes the source dictation.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <returns></returns>
        public virtual bool SynchronizeSourceDictation(string dictationFilePath)
        {
            LogEnter("CommonDictationUploadVM", "SynchronizeSourceDictation", "{0}", dictationFilePath);
            try
            {
                var webDriveUtility = Core.ObjectFactory.GetInstance<WebDriveUtility>();
                // A non-WebDrive path has nothing to fetch and counts as synchronized.
                if (!webDriveUtility.IsWebDrivePath(dictationFilePath))
                {
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // Tries to reconnect before the IsOffline check below, passing
                // ShowOnlyConnectionErrors, so that check reflects the attempt.
                mainController.TryGoOnline(_webDriveViewBase, ErrorHandlingType.ShowOnlyConnectionErrors, true);
                //offline and dictation doesn't exist - TO LOCAL CACHE
                if (Core.ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = Core.ObjectFactory.GetInstance<Helpers.LocalCacheHelper>();
                    // Offline, the local copy is accepted only if its audio was properly
                    // downloaded and the dictation is newly created. Either failure throws
                    // OfflineModeException, which the catch turns into false.
                    if (!localCacheHelper.IsAudioFileProperlyDownloaded(dictationFilePath, _webDriveViewBase))
                    {
                        throw new OfflineModeException();
                    }
                    var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    if (!localCacheHelper.IsNewlyCreatedDictation(cacheItems))
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    // Online path: missing files of the kinds held in _synchronizingFileTypes are
                    // fetched from WebDrive.
                    _webDriveViewBase.UpdateProgressText(Properties.Resources.ConnectingToWebDrive);
                    // Get missing dictation files
                    if (string.IsNullOrEmpty(webDriveUtility.ObtainMissingDictationFiles(
                        dictationFilePath, _webDriveViewBase, true, _synchronizingFileTypes)))
                    {
                        // A null or empty result from ObtainMissingDictationFiles means the
                        // dictation was deleted. The error dialog is shown directly,
                        // HandleExceptions is not involved, and the result is still false.
                        _webDriveViewBase.ShowErrorDialog(Properties.Resources.ErrorDictationDeleted);
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the dictation to upload queue.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <param name="extraInfo">Extra information passed to the upload queue.</param>
        /// <param name="setNewlyArrivedFlag">if set to <c>true</c> [set newly arrived flag].</param>
        /// <returns></returns>
        public virtual bool AddDictationToUploadQueue(string dictationFilePath, string extraInfo = null, bool setNewlyArrivedFlag = false)
        {
            LogEnter("CommonDictationUploadVM", "AddDictationToUploadQueue", "{0}", dictationFilePath);
            try
            {
                if (!Core.ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictationFilePath))
                {
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // Hashes for XML, audio and document files are recalculated before queueing. This
                // method has no IsOffline check.
                var cacheItems = 
                    mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.Xml |RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                _webDriveViewBase.UpdateProgressText(
                    String.Format(Properties.Resources.AddToUploadQueue, Path.GetFileName(dictationFilePath)));
                // extraInfo and setNewlyArrivedFlag are passed straight to MainController,
                // including their defaults of null and false.
                mainController.AddDictationToUploadQueue(cacheItems, _webDriveViewBase.UserName, UploadPriority.Normal, extraInfo, setNewlyArrivedFlag);
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the dictation to upload queue with new name.
        /// </summary>
        /// <param name="sourceDictationFilePath">The source dictation file path.</param>
        /// <param name="targetDictationFilePath">The target dictation file path.</param>
        /// <returns></returns>
        public virtual bool AddDictationToUploadQueueWithNewName(string sourceDictationFilePath, string targetDictationFilePath)
        {
            LogEnter("CommonDictationUploadVM", "AddDictationToUploadQueueWithNewName", "source: {0}, target: {1}",
                        sourceDictationFilePath, targetDictationFilePath);
            try
            {
                var webDriveUtility = Core.ObjectFactory.GetInstance<WebDriveUtility>();
                if (!webDriveUtility.IsWebDrivePath(sourceDictationFilePath))
                {
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // Source items are built without recalculating hashes and supply the dictation ID
                // and the input for the casing lookup. That lookup runs only when the source and
                // target directories match ignoring case. For example, sources in c:\wd\in and
                // targets in C:\WD\In go through GetProperlyCasedDictationFilePath, while a target
                // in any other folder is used as given.
                var cacheItemsSrc = mainController.CreateCacheItemsOfDictation(sourceDictationFilePath, _webDriveViewBase,
                                                            RecalculateHashFileTypes.None);
                            
                // get properly cased target dictation path if it's in the same WD folder as source
                var targetDictationFilePathToUse = String.Compare(Path.GetDirectoryName(sourceDictationFilePath), 
                                                                Path.GetDirectoryName(targetDictationFilePath), true) == 0 ?
                                                                webDriveUtility.GetProperlyCasedDictationFilePath(targetDictationFilePath, cacheItemsSrc, _webDriveViewBase) :
                                                                targetDictationFilePath;
                // Target items get full hash recalculation. RefreshTargetDictationIfNeeded
                // receives them by ref and may replace the array, so only the value after that
                // call is queued.
                var cacheItemsDst = mainController.CreateCacheItemsOfDictation(targetDictationFilePathToUse, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                // get source dictation and refresh target dictation if needed (e.g. author ID, work type ID)
                Core.ObjectFactory.GetInstance<WebDriveUtility>(false).RefreshTargetDictationIfNeeded(cacheItemsSrc, targetDictationFilePath, ref cacheItemsDst, _webDriveViewBase);
                _webDriveViewBase.UpdateProgressText(
                    String.Format(Properties.Resources.AddToUploadQueue, Path.GetFileName(sourceDictationFilePath)));
                // Queued at Normal priority, pairing the source dictation ID with the target items
                // under the view's user name.
                mainController.AddDictationToUploadQueueWithNewName(cacheItemsSrc.GetDictationId(), _webDriveViewBase.UserName,
                                                                    cacheItemsDst, UploadPriority.Normal);
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads the changed dictation.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <param name="setNewlyArrivedFlag">if set to <c>true</c> [set newly arrived flag].</param>
        /// <returns></returns>
        public virtual bool UploadChangedDictation(string dictationFilePath, bool setNewlyArrivedFlag = false)
        {
            LogEnter("CommonDictationUploadVM", "UploadChangedDictation", "{0}", dictationFilePath);
            try
            {
                var webDriveUtility = Core.ObjectFactory.GetInstance<WebDriveUtility>();
                if (!webDriveUtility.IsWebDrivePath(dictationFilePath))
                {
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // Only XML and audio hashes are recalculated here; the attached document is looked
                // up separately from the XML file below.
                var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio);

                // If the attached doc exists and is not yet among the cache items, add it or replace the existing one.
                CacheItemInfoWithHash cacheItemOfAttachedDoc = mainController.GetCacheItemOfAttachedDocumentFromXMLFile(dictationFilePath, _webDriveViewBase);

                CacheItemInfoWithHash[] resultCacheItems = null;
                // The items are used as built when no attached document is found, its Hash is
                // null, or the equality comparer already finds it among them. Only otherwise does
                // AddNewOrReplaceExistingAttachedDocCacheItem produce the merged array.
                if (cacheItemOfAttachedDoc == null
                    || cacheItemOfAttachedDoc.Hash == null
                    || cacheItems.Contains(cacheItemOfAttachedDoc, new CacheItemInfoWithHashEqualityComparer()))
                {
                    resultCacheItems = cacheItems;
                }
                else
                {
                    resultCacheItems = webDriveUtility.AddNewOrReplaceExistingAttachedDocCacheItem(cacheItems, cacheItemOfAttachedDoc);
                }

                //offline and dictation doesn't exist - TO LOCAL CACHE
                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    // Offline, a newly created dictation is stored in the local cache under its
                    // own ID, carrying setNewlyArrivedFlag. Any other dictation raises
                    // OfflineModeException.
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    if (localCacheHelper.IsNewlyCreatedDictation(resultCacheItems))
                    {
                        localCacheHelper.UpdateDictationInLocalCache(resultCacheItems.GetDictationId(), resultCacheItems, setNewlyArrivedFlag);
                    }
                    else
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.PreparingDictationForUpload, Path.GetFileName(dictationFilePath)));
                    // Online, the merged items are uploaded immediately rather than queued, with
                    // the same setNewlyArrivedFlag.
                    mainController.UploadDictation(resultCacheItems, _webDriveViewBase, setNewlyArrivedFlag);
                }
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uploads the changed dictation with new name.
        /// </summary>
        /// <param name="sourceDictationFilePath">The source dictation file path.</param>
        /// <param name="targetDictationFilePath">The target dictation file path.</param>
        /// <returns></returns>
        public virtual bool UploadChangedDictationWithNewName(string sourceDictationFilePath, string targetDictationFilePath)
        {
            LogEnter("CommonDictationUploadVM", "UploadChangedDictationWithNewName", "source: {0}, target: {1}",
                        sourceDictationFilePath, targetDictationFilePath);
            try
            {
                var webDriveUtility = Core.ObjectFactory.GetInstance<WebDriveUtility>();
                if (!webDriveUtility.IsWebDrivePath(sourceDictationFilePath))
                {
                    return true;
                }

                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // Source and target are prepared the same way as in
                // AddDictationToUploadQueueWithNewName, including the case-insensitive folder
                // comparison that decides the casing lookup.
                var cacheItemsSrc = mainController.CreateCacheItemsOfDictation(sourceDictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.None);
                // get properly cased target dictation path if it's in the same WD folder as source
                var targetDictationFilePathToUse = String.Compare(Path.GetDirectoryName(sourceDictationFilePath), 
                                                                Path.GetDirectoryName(targetDictationFilePath), true) == 0 ? 
                                                                webDriveUtility.GetProperlyCasedDictationFilePath(targetDictationFilePath, cacheItemsSrc, _webDriveViewBase) :
                                                                targetDictationFilePath;
                var cacheItemsDst = mainController.CreateCacheItemsOfDictation(targetDictationFilePathToUse, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                // get source dictation and refresh target dictation if needed (e.g. author ID, work type ID)
                Core.ObjectFactory.GetInstance<WebDriveUtility>(false).RefreshTargetDictationIfNeeded(cacheItemsSrc, targetDictationFilePath, ref cacheItemsDst, _webDriveViewBase);
                // The source ID is used for both the local cache entry and the upload, so the
                // target items are stored or sent under the source dictation's ID.
                var dictationGuid = cacheItemsSrc.GetDictationId();
                //offline and dictation doesn't exist - TO LOCAL CACHE
                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    // The newly created check runs on the source items, while the target items are
                    // what gets written.
                    if (localCacheHelper.IsNewlyCreatedDictation(cacheItemsSrc))
                    {
                        localCacheHelper.UpdateDictationInLocalCache(dictationGuid, cacheItemsDst);
                    }
                    else
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.PreparingDictationForUpload, Path.GetFileName(sourceDictationFilePath)));
                    // Passes true as the last argument; CopyDictation's rename branch passes false
                    // to the same method.
                    mainController.UploadDictationWithNewName(dictationGuid, cacheItemsDst, _webDriveViewBase, true);
                }
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }        

        /// <summary>
        /// Uploads dictation on a new name (to a new dictation path). If deleteSourceDictation is true, it is a rename or move.
        /// Otherwise it is a copy.
        /// </summary>
        /// <param name="sourceDictationFilePath">The source dictation file path.</param>
        /// <param name="targetDictationFilePath">The target dictation file path.</param>
        /// <param name="deleteSourceDictation">if set to <c>true</c> [delete source dictation].</param>
        /// <returns></returns>
        public virtual bool CopyDictation(string sourceDictationFilePath, string targetDictationFilePath, bool deleteSourceDictation)
        {
            LogEnter("CommonDictationUploadVM", "CopyDictation", "sourceDictationFilePath: {0}, targetDictationFilePath: {1}, deleteSourceDictation: {2}",
                        sourceDictationFilePath, targetDictationFilePath, deleteSourceDictation);
            try
            {
                if (!Core.ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(sourceDictationFilePath))
                {
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // No casing lookup happens here, so the target path is used exactly as passed.
                var cacheItemsSrc = mainController.CreateCacheItemsOfDictation(sourceDictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.None);
                var cacheItemsDst = mainController.CreateCacheItemsOfDictation(targetDictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                // get source dictation and refresh target dictation if needed (e.g. author ID, work type ID)
                Core.ObjectFactory.GetInstance<WebDriveUtility>(false).RefreshTargetDictationIfNeeded(cacheItemsSrc, targetDictationFilePath, ref cacheItemsDst, _webDriveViewBase);
                var dictationGuid = cacheItemsSrc.GetDictationId();
                //offline only for copy and dictation does already exist - TO LOCAL CACHE
                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    // Offline, both copy and move require the source to be newly created. A move
                    // stores the target items under the source ID, while a copy stores them under
                    // the target items' own ID.
                    if (localCacheHelper.IsNewlyCreatedDictation(cacheItemsSrc))
                    {
                        if (deleteSourceDictation)
                        {
                            localCacheHelper.UpdateDictationInLocalCache(dictationGuid, cacheItemsDst);
                        }
                        else
                        {
                            localCacheHelper.UpdateDictationInLocalCache(cacheItemsDst.GetDictationId(), cacheItemsDst);
                        }
                    }
                    else
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    // The progress message depends on deleteSourceDictation: the renaming or
                    // moving text for true, the copying text for false.
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(deleteSourceDictation ? Properties.Resources.RenamingOrMovingDictation : Properties.Resources.CopyingDictationToSELive,
                            Path.GetFileName(sourceDictationFilePath)));
                    // A move uploads the target items under the source ID; a copy passes both item
                    // sets to MainController.CopyDictation.
                    if (deleteSourceDictation)
                    {
                        mainController.UploadDictationWithNewName(dictationGuid, cacheItemsDst, _webDriveViewBase, false);
                    }
                    else
                    {
                        mainController.CopyDictation(cacheItemsSrc, cacheItemsDst, _webDriveViewBase);
                    }
                }
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return false;
            }
            return true;
        }
    }
}
