/*
 * Coordinates the local cache with the server for dictations and builds the cache records that
 * describe a dictation's files. The upload, copy and delete methods first record the change
 * through LocalCacheHelper, then call SynchronizationHelper.SynchronizeFromClient, and on failure
 * pass the exception to ErrorHelper, which either handles the upload error or takes the server
 * version. A second group returns CacheItemInfoWithHash arrays for a dictation's XML, audio and
 * document files. These come either from the cache database, with hashes recomputed and missing
 * files dropped, or from the files on disk with fresh GUIDs. TryGoOnline fetches the user
 * settings, raises UserSettingsRetrieved, repairs and syncs the cache, and sets
 * ConnectionManager.IsOffline according to the outcome and the ErrorHandlingType. Helpers are
 * resolved through ObjectFactory on every call, so the controller itself holds no state besides
 * the event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Internal;
using SpExec.WebDrive.Client.ErrorHandling;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;

namespace SpExec.WebDrive.Client.Controllers
{
    public class MainController
    {

        /// <summary>
        /// Raised from TryGoOnlineInner only after all three settings calls have returned, with the
        /// view's subscription id. Handlers run before the orphan cleanup, the dirty-item resync
        /// and the client sync.
        /// </summary>
        public virtual event Action<int, UserSettingsContext, TranscriptionServiceAccountSettingsContext, NdevSrSettingsContext> UserSettingsRetrieved;
        
        /// <summary>
        /// Queues the dictation for a later upload instead of synchronizing now; the exceptions of
        /// both cache steps reach the caller unhandled.
        /// </summary>
        public virtual void AddDictationToUploadQueue(CacheItemInfoWithHash[] dictationCacheItems, string accountName, UploadPriority priority, string extraInfo = null,
            bool setNewlyArrivedFlag = false, bool isBackgroundProcessed = false)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "UploadDictation");

            LocalCacheHelper localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();

            // The id is derived from the items themselves, and the same id keys both the cache
            // update and the queue entry.
            Guid dictationId = dictationCacheItems.GetDictationId();
            localCacheHelper.UpdateDictationInLocalCache(dictationId, dictationCacheItems, setNewlyArrivedFlag, isBackgroundProcessed);
            // Runs after the cache update, so the queued entry refers to the files just recorded.
            localCacheHelper.AddDictationToUploadQueue(dictationId, accountName, priority, extraInfo);

        }
                
        /// <summary>
        /// Unlike AddDictationToUploadQueue, the target items are stored under the source
        /// dictation's id, and the newly-arrived and background-processed flags are always false.
        /// </summary>
        public virtual void AddDictationToUploadQueueWithNewName(Guid sourceDictationId, string accountName, CacheItemInfoWithHash[] targetDictationCacheItems, UploadPriority priority, string extraInfo = null)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "AddDictationToUploadQueueWithNewName");

            LocalCacheHelper localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();

            localCacheHelper.UpdateDictationInLocalCache(sourceDictationId, targetDictationCacheItems, false, false);
            
            localCacheHelper.AddDictationToUploadQueue(sourceDictationId, accountName, priority, extraInfo);

        }



        /// <summary>
        /// Records the dictation and then pushes client changes immediately; background processing
        /// is marked as the inverse of the view's ExcludeBackgroundProcessedItems setting.
        /// </summary>
        public virtual void UploadDictation(CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase commonWebDriveView, bool setNewlyArrivedFlag = false)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "UploadDictation");

            LocalCacheHelper localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            localCacheHelper.UpdateDictationInLocalCache(dictationCacheItems.GetDictationId(), dictationCacheItems,
                setNewlyArrivedFlag, ! commonWebDriveView.ExcludeBackgroundProcessedItems);

            try
            {
                // SynchronizeFromClient receives only the view and not this dictation, so this
                // call does not itself limit what gets synchronized; any exception is passed to
                // ErrorHelper and is not rethrown.
                ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeFromClient(commonWebDriveView);
            }
            catch (Exception ex)
            {
                ObjectFactory.GetInstance<ErrorHelper>().HandleUploadDictationError(ex, commonWebDriveView);
            }
        }

        /// <summary>
        /// needToSaveWork chooses the failure path: true keeps the local work through
        /// HandleUploadDictationError, while false calls TakeServerVersion.
        /// </summary>
        public virtual void UploadDictationWithNewName(Guid sourceDictationId, CacheItemInfoWithHash[] targetDictationCacheItems, IWebDriveViewBase commonWebDriveView, bool needToSaveWork = false)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "UploadDictationWithNewName");

            // Resolved before the cache update so the catch block can use it; an exception from
            // the cache update itself is outside the try and reaches the caller.
            ErrorHelper er = ObjectFactory.GetInstance<ErrorHelper>();
            ObjectFactory.GetInstance<LocalCacheHelper>().UpdateDictationInLocalCache(sourceDictationId, targetDictationCacheItems, false, false);

            try
            {
                ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeFromClient(commonWebDriveView);
            }

            catch (Exception e)
            {
                if (needToSaveWork)
                    er.HandleUploadDictationError(e, commonWebDriveView);
                else
                    er.TakeServerVersion(e, commonWebDriveView);
            }
        }

        /// <summary>
        /// Behaves like UploadDictationWithNewName, except that the dictation id comes from the
        /// items instead of a separate source id.
        /// </summary>
        public virtual void UploadModifiedXML(CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase commonWebDriveView, bool needToSaveWork = false)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "UploadModifiedXML");

            ObjectFactory.GetInstance<LocalCacheHelper>().UpdateDictationInLocalCache(dictationCacheItems.GetDictationId(), dictationCacheItems, false, false);
            try
            {
                ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeFromClient(commonWebDriveView);
            }

            catch (Exception e)
            {
                ErrorHelper er = ObjectFactory.GetInstance<ErrorHelper>();
                if (needToSaveWork)
                    er.HandleUploadDictationError(e, commonWebDriveView);
                else
                    er.TakeServerVersion(e, commonWebDriveView);
            }

        }

        /// <summary>
        /// The source set is reloaded from the cache through its XML item, and the target is
        /// recorded in the cache. The file transfer copies the source files into the target, and
        /// FinalizeCachedOperations runs only after the copy succeeds.
        /// </summary>
        public virtual void CopyDictation(CacheItemInfoWithHash[] sourceDictationCacheItems, CacheItemInfoWithHash[] targetDictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "CopyDictation");
            LocalCacheHelper lch = ObjectFactory.GetInstance<LocalCacheHelper>(false);
            // Matches the extension case-insensitively, so both "a.XML" and "a.xml" select the XML
            // item.
            CacheItemInfoWithHash xmlCacheItem = sourceDictationCacheItems.SingleOrDefaultCacheItem(item => String.Compare(Path.GetExtension(item.FileName), ".xml", true) == 0, "CopyDictation_Source");
            // Replaces the caller's source array with the full set the cache holds for that
            // dictation.
            sourceDictationCacheItems = lch.GetCacheItemsOfDictation(xmlCacheItem);
            // These source lookups sit outside the try, so their exceptions reach the caller
            // instead of ErrorHelper.
            Guid sourceWebfolderId = lch.GetWebfolderIdForDictation(sourceDictationCacheItems);

            CacheItemInfoWithHash targetCacheItem = targetDictationCacheItems.SingleOrDefaultCacheItem(item => String.Compare(Path.GetExtension(item.FileName), ".xml", true) == 0, "CopyDictation_Target");

            try
            {
                lch.UpdateDictationInLocalCache(targetDictationCacheItems.GetDictationId(), targetDictationCacheItems, false, false);
                ObjectFactory.GetInstance<FileTransferController>(false).CopyDictation(sourceWebfolderId, sourceDictationCacheItems, targetCacheItem);
                lch.FinalizeCachedOperations(targetDictationCacheItems);

            }

            catch (Exception ex)
            {
                // Each target item is wrapped as a CacheItemChangeInfo inside a
                // SynchronizeFromClientException, so TakeServerVersion receives the affected items
                // along with the original exception.
                CacheItemChangeInfo[] cici = targetDictationCacheItems.Select(cacheItem => new CacheItemChangeInfo() { CacheItemInfoWithHash = cacheItem }).ToArray();

                ObjectFactory.GetInstance<ErrorHelper>().TakeServerVersion(new SynchronizeFromClientException(cici, ex), commonWebDriveView);
            }

        }

        /// <summary>
        /// Marks the dictation for deletion in the cache and then synchronizes; unlike the upload
        /// methods, a failure always goes to TakeServerVersion.
        /// </summary>
        public virtual void DeleteDictation(CacheItemInfo[] dictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "DeleteDictation");

            ObjectFactory.GetInstance<LocalCacheHelper>().SetDictationDeleteWithCacheRegistration(dictationCacheItems);
            try
            {
                ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeFromClient(commonWebDriveView);
            }
            catch (Exception ex)
            {
                ObjectFactory.GetInstance<ErrorHelper>().TakeServerVersion(ex, commonWebDriveView);
            }
        }

        /// <summary>
        /// Resolves the dictation's XML path and builds the lookup key from it. If the cache
        /// already knows the key, the items come from the database with the requested hashes
        /// recomputed; otherwise they are built from the XML file with new GUIDs.
        /// </summary>
        public virtual CacheItemInfoWithHash[] CreateCacheItemsOfDictation(string dictationFilePath, IWebDriveViewBase webDriveViewBase, RecalculateHashFileTypes recalculateHashFileTypes = RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "CreateCacheItemsOfDictation", "{0}", dictationFilePath);

            WebDriveUtility wdUtility = ObjectFactory.GetInstance<WebDriveUtility>();
            string xmlFilePath = wdUtility.GetXMLFileNameForDictation(dictationFilePath);
            CacheItemInfoWithoutId dictionariesKey = wdUtility.ConstructDictationCacheItem(xmlFilePath, webDriveViewBase);

            bool cacheItemExists = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>(false).DoesCacheItemExist(dictionariesKey);
            if (cacheItemExists == true)
            {
                // Obtain the CacheItemInfoWithHash objects from the DB.
                return GetCacheItemsOfDictationFromCacheDB(dictionariesKey, System.IO.Path.GetDirectoryName(xmlFilePath), recalculateHashFileTypes);
            }

            //Create / Read from XML file
            IDictationProperty dictProp = null;
            // When no XML file exists yet, the property object is built from the dictation file
            // and its properties are saved before the items are built from it.
            if (!ObjectFactory.GetInstance<IOOperation>(false).FileExists(xmlFilePath))
            {
                dictProp = webDriveViewBase.GetDictationPropertyObject(dictationFilePath);
                dictProp.SaveDictationProperties();
            }
            else
            {
                dictProp = webDriveViewBase.CreateWebDriveDictationFromXml(xmlFilePath);
            }

            return GetCacheItemsOfDictationFromXMLFile(dictProp, webDriveViewBase);
        }

        /// <summary>
        /// Returns the list of files associated with the dictation in local cache.
        /// Create a unique identifier with which the results of the calculation are to be stored.
        /// </summary>
        public virtual CacheItemInfoWithHash[] CreateCacheItemsOfDictation(IDictationProperty dictProp, IWebDriveViewBase webDriveViewBase)
        {
            // Always reads from the cache database with all three file types rehashed, without
            // checking whether the key exists.
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "CreateCacheItemsOfDictation", "{0}", dictProp.XMLFileName);
            CacheItemInfoWithoutId dictionariesKey = ObjectFactory.GetInstance<WebDriveUtility>().ConstructDictationCacheItem(dictProp.XMLFileName, webDriveViewBase);
            return GetCacheItemsOfDictationFromCacheDB(dictionariesKey, Path.GetDirectoryName(dictProp.XMLFileName), RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
        }

        /// <summary>
        /// Get the list of dictation's files from CacheDB.
        /// </summary>
        /// <param name="recalculateHashFileTypes">If a file should be recalculated, a new has value will be evaluated</param>
        public virtual CacheItemInfoWithHash[] GetCacheItemsOfDictationFromCacheDB(CacheItemInfoWithoutId xmlCacheItemInfo, string localFolder, RecalculateHashFileTypes recalculateHashFileTypes = RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "GetCacheItemsOfDictationFromCacheDB", "{0}", xmlCacheItemInfo.FileName);

            // Picks at most one item of each kind from the cached set: the XML item
            // (case-sensitive ".xml" suffix here), the media item, and a document item that is
            // neither. Hashes are recomputed from localFolder plus the stored file name only for
            // the kinds named in recalculateHashFileTypes.
            var cacheItems = ObjectFactory.GetInstance<LocalCacheHelper>(false).GetCacheItemsOfDictation(xmlCacheItemInfo);

            // Initiate hash calculation for XML file
            var xmlWithHash = cacheItems.SingleOrDefaultCacheItem(x => x.FileName.EndsWith(".xml"), "GetItemFromDB_Xml");
            // No FileNotFoundException is caught for the XML file, so a missing XML file on disk
            // reaches the caller, unlike missing audio or document files.
            if (xmlWithHash != null && recalculateHashFileTypes.IsXmlNeeded())
                xmlWithHash.Hash = ObjectFactory.GetInstance<WebDriveUtility>().ComputeHash(Path.Combine(localFolder, xmlWithHash.FileName));

            // Initiate hash calculation for Audio file
            var audioFileWithHash = cacheItems.SingleOrDefaultCacheItem(x => ExtensionConstants.fileHasMediaExtension(x.FileName), "GetItemFromDB_Audio");
            if ((audioFileWithHash != null) && recalculateHashFileTypes.IsAudioNeeded())
            {
                try
                {
                    audioFileWithHash.Hash = ObjectFactory.GetInstance<WebDriveUtility>().ComputeHash(Path.Combine(localFolder, audioFileWithHash.FileName));
                }
                catch (FileNotFoundException)
                {
                    // The audio file is gone from disk, so its row is deleted from the cache and
                    // the item is left out of the returned array; the document lookup below then
                    // searches the reduced array.
                    cacheItems = RemoveCacheItemFromCacheDB(cacheItems, audioFileWithHash);
                }
            }

            // Initiate hash calculation for Document file
            var documentFileWithHash = cacheItems.SingleOrDefaultCacheItem(x => ((!x.FileName.EndsWith(".xml")) && (!ExtensionConstants.fileHasMediaExtension(x.FileName))), "GetItemFromDB_Document");
            // With recalculateHashFileTypes = Xml | Audio, this branch is skipped and the document
            // item keeps the hash stored in the database.
            if ((documentFileWithHash != null) && recalculateHashFileTypes.IsDocumentNeeded())
            {
                try
                {
                    documentFileWithHash.Hash = ObjectFactory.GetInstance<WebDriveUtility>().ComputeHash(Path.Combine(localFolder, documentFileWithHash.FileName));
                }
                catch (FileNotFoundException)
                {
                    cacheItems = RemoveCacheItemFromCacheDB(cacheItems, documentFileWithHash);
                }
            }

            return cacheItems;
        }

        /// <summary>
        /// Deletes the row through the repository with a null first argument and returns a new
        /// array without the item. List.Remove drops only the first element equal to it, so the
        /// caller's array is left untouched.
        /// </summary>
        private CacheItemInfoWithHash[] RemoveCacheItemFromCacheDB(CacheItemInfoWithHash[] dictCacheItems, CacheItemInfoWithHash cacheItemToRemove)
        {
            ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>(false).DeleteCacheItem(null, cacheItemToRemove);

            List<CacheItemInfoWithHash> tmpList = dictCacheItems.ToList();
            tmpList.Remove(cacheItemToRemove);

            return tmpList.ToArray();
        }
        /// <summary>
        /// Creates list of CacheItemInfoWithHash objects for local cache library by using the XML
        /// file and dictation file.
        /// </summary>
        /// <param name="webDriveViewBase"> object for calling dictation based properties.</param>
        public virtual CacheItemInfoWithHash[] GetCacheItemsOfDictationFromXMLFile(IDictationProperty dictProp, IWebDriveViewBase webDriveViewBase)
        {
            // Builds the items from disk instead of the database. Every item gets a fresh hash and
            // a new GUID, so two calls for the same dictation return different ids.
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "GetCacheItemsOfDictationFromXMLFile", "{0}", dictProp.XMLFileName);
            string xmlFilePath = dictProp.XMLFileName;

            WebDriveUtility wdu = ObjectFactory.GetInstance<WebDriveUtility>();
            int subscriptionId = webDriveViewBase.SubscriptionId;

            // The webfolder and subfolder hierarchy are derived from the XML path once and shared
            // by every item in the result.
            Guid webFolderId = wdu.GetWebfolderId(xmlFilePath);
            string subfolderHierarchy = wdu.ConstructSubfolderHierarchy(subscriptionId, webFolderId, xmlFilePath);

            // The XML item is always first in the result and is hashed immediately, so a missing
            // XML file throws here.
            var xmlCacheItem = new CacheItemInfoWithHash(Path.GetFileName(xmlFilePath), subfolderHierarchy,
                                                       webFolderId, subscriptionId, wdu.ComputeHash(xmlFilePath), Guid.NewGuid());

            List<CacheItemInfoWithHash> cacheItemsOfDict = new List<CacheItemInfoWithHash>();

            cacheItemsOfDict.Add(xmlCacheItem);

            IOOperation ioOperation = ObjectFactory.GetInstance<IOOperation>(false);
            // The audio item is added only when a file name is set and the file exists; otherwise
            // the result may hold just the XML item.
            if ((!String.IsNullOrEmpty(dictProp.DictationFileName)) && ioOperation.FileExists(dictProp.DictationFileName))
            {
                var cacheItem = new CacheItemInfoWithHash(Path.GetFileName(dictProp.DictationFileName), subfolderHierarchy,
                                                      webFolderId, subscriptionId, wdu.ComputeHash(dictProp.DictationFileName), Guid.NewGuid());
                cacheItemsOfDict.Add(cacheItem);
            }

            // The attached document is looked up next to the dictation file, or next to the XML
            // file when the dictation has no file name.
            var documentFileCacheItem = GetCacheItemOfAttachedDocument(dictProp, String.IsNullOrEmpty(dictProp.DictationFileName) ? xmlFilePath : dictProp.DictationFileName, subscriptionId, webFolderId, subfolderHierarchy);
            if (documentFileCacheItem != null)
                cacheItemsOfDict.Add(documentFileCacheItem);

            return cacheItemsOfDict.ToArray();
        }

        /// <summary>
        /// Reads the XML that belongs to the dictation file to find the attached document; the
        /// webfolder and hierarchy are derived from the dictation path here, not from the XML path.
        /// </summary>
        public virtual CacheItemInfoWithHash GetCacheItemOfAttachedDocumentFromXMLFile(string dictationFilePath, IWebDriveViewBase webDriveViewBase)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "GetCacheItemOfAttachedDocumentFromXMLFile", "{0}", dictationFilePath);

            WebDriveUtility wdu = ObjectFactory.GetInstance<WebDriveUtility>();
            int subscriptionId = webDriveViewBase.SubscriptionId;

            Guid webFolderId = wdu.GetWebfolderId(dictationFilePath);
            string subfolderHierarchy = wdu.ConstructSubfolderHierarchy(subscriptionId, webFolderId, dictationFilePath);

            IDictationProperty dictProp = webDriveViewBase.CreateWebDriveDictationFromXml(wdu.GetXMLFileNameForDictation(dictationFilePath));
            return GetCacheItemOfAttachedDocument(dictProp, dictationFilePath, subscriptionId, webFolderId, subfolderHierarchy);
        }

        /// <summary>
        /// Returns null when the properties name no main document or the file is missing. For
        /// example, dictationFilePath "C:\d\a.dss" and MainDocumentFileName "a.doc" give
        /// "C:\d\a.doc", which is hashed and given a new GUID.
        /// </summary>
        public virtual CacheItemInfoWithHash GetCacheItemOfAttachedDocument(IDictationProperty dictProp, string dictationFilePath, int subscriptionId, Guid webFolderId, string subfolderHierarchy)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MainController", "GetCacheItemOfAttachedDocument", "{0}", dictationFilePath);

            if (String.IsNullOrEmpty(dictProp.MainDocumentFileName))
                return null;

            string documentFilePath = Path.Combine(Path.GetDirectoryName(dictationFilePath), dictProp.MainDocumentFileName);

            if (!ObjectFactory.GetInstance<IOOperation>(false).FileExists(documentFilePath))
                return null;

            return new CacheItemInfoWithHash(dictProp.MainDocumentFileName, subfolderHierarchy,
                                                      webFolderId, subscriptionId, ObjectFactory.GetInstance<WebDriveUtility>(false).ComputeHash(documentFilePath), Guid.NewGuid());
        }

        /// <summary>
        /// Returns the user settings, or null after any handled failure. Endpoint and timeout
        /// errors go through ThrowConnectionException. A cancelled subscription is passed to the
        /// view without changing the offline flag. An invalid user first sets offline and is then
        /// passed to the view.
        /// </summary>
        public virtual UserSettingsContext TryGoOnline(IWebDriveViewBase commonWebDriveView, ErrorHandlingType errorHandlingType = ErrorHandlingType.ShowOnlyConnectionErrors, bool synchronizeFromClient = true)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.Log("TryGoOnline");

            try
            {
                return TryGoOnlineInner(commonWebDriveView, synchronizeFromClient);
            }

            catch (EndpointNotFoundException endpointNotFoundEx)
            {
                ThrowConnectionException(endpointNotFoundEx, commonWebDriveView, errorHandlingType);
            }

            catch (TimeoutException timeoutEx)
            {
                ThrowConnectionException(timeoutEx, commonWebDriveView, errorHandlingType);
            }

            catch (FaultException<SubscriptionCanceledFault> scfEx)
            {
                commonWebDriveView.HandleExceptions(scfEx);
            }

            catch (FaultException<UserDoesNotExistOrPasswordIsInvalidFault> uconfEx)
            {
                ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline = true;
                commonWebDriveView.HandleExceptions(uconfEx);
            }

            catch (Exception ex)
            {
                // The specific FaultException and endpoint catches above come first because they
                // derive from CommunicationException. Here a CommunicationException caused by a
                // WebException with ReceiveFailure is treated as a connection error, and anything
                // else goes to ThrowOtherExceptionIfNeeded.
                if (ex is CommunicationException && ex.InnerException != null && ex.InnerException is WebException && ((WebException)ex.InnerException).Status == WebExceptionStatus.ReceiveFailure)
                    ThrowConnectionException(ex, commonWebDriveView, errorHandlingType);
                else
                    ThrowOtherExceptionIfNeeded(ex, errorHandlingType);
            }

            return null;
        }

        /// <summary>
        /// The three service calls run first, so if any of them throws, the event, the cache
        /// repair, the sync and the IsOffline reset are all skipped.
        /// </summary>
        internal virtual UserSettingsContext TryGoOnlineInner(IWebDriveViewBase commonWebDriveView, bool synchronizeFromClient)
        {
            var azureController = ObjectFactory.GetInstance<AzureController>(false);

            UserSettingsContext user = azureController.SELiveServiceClient.GetUserSettings(commonWebDriveView.UserName,
                AppType.I.IsAuthor ? UserRole.Author : UserRole.Secretary);
            var transcriptionServiceAccount = azureController.SELiveServiceClient.GetTranscriptionServiceAccountSettings();
            var ndevSrSettings = azureController.SELiveServiceClient.GetNdevSrSettings();

            if (UserSettingsRetrieved != null)
                UserSettingsRetrieved(commonWebDriveView.SubscriptionId, user, transcriptionServiceAccount, ndevSrSettings);
           
            var synchronizationHelper = ObjectFactory.GetInstance<SynchronizationHelper>(false);

            ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>(false);
            // Orphaned entries are removed before looking for a dirty item.
            localCacheRepository.DeleteOrphanedOldCacheItems();

            var dirtyItem = localCacheRepository.GetDirtyCacheItem();
            if (dirtyItem != null)
            {
                // The dirty entry is deleted locally before its XML, audio and document are
                // fetched again from the server.
                localCacheRepository.DeleteCacheItem(null, dirtyItem);
                synchronizationHelper.SynchronizeDictationFromServer(new CacheItemInfo[] { dirtyItem }, commonWebDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
            }

            if (synchronizeFromClient)
            {
                try
                {
                    synchronizationHelper.SynchronizeFromClient(commonWebDriveView);
                }
                catch (Exception cacheConsistencyEx)
                {
                    // Client sync errors are handled here with the extra true argument and do not
                    // abort going online.
                    ObjectFactory.GetInstance<ErrorHelper>().HandleUploadDictationError(cacheConsistencyEx, commonWebDriveView, true);
                }
            }
            // Reached even when the client sync failed, because that failure was caught above; the
            // offline flag is cleared only at this point.
            ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline = false;

            return user;
        }

        /// <summary>
        /// DoNotShowErrorsAndIgnoreConnectionErrors leaves everything unchanged. Otherwise the
        /// dialog is shown and offline set only with AlwaysShowErrors or while still online, so
        /// under ShowOnlyConnectionErrors a repeated failure while offline shows no second dialog.
        /// </summary>
        internal virtual void ThrowConnectionException(Exception ex, IWebDriveViewBase webDriveViewBase, ErrorHandlingType errorHandlingType)
        {
            if (errorHandlingType == ErrorHandlingType.DoNotShowErrorsAndIgnoreConnectionErrors)
                return;

            ConnectionManager connMgr = ObjectFactory.GetInstance<ConnectionManager>(false);
            if (errorHandlingType == ErrorHandlingType.AlwaysShowErrors || connMgr.IsOffline == false)
            {
                connMgr.IsOffline = true;
                webDriveViewBase.ShowErrorDialog(Resources.ErrorCouldNotConnectToSELiveServerSpecificError);
            }
        }

        /// <summary>
        /// Sets offline for every mode except DoNotShowErrorsAndIgnoreConnectionErrors. The
        /// exception is rethrown only with AlwaysShowErrors; in the other modes TryGoOnline returns
        /// null.
        /// </summary>
        internal virtual void ThrowOtherExceptionIfNeeded(Exception ex, ErrorHandlingType errorHandlingType)
        {
            if (errorHandlingType != ErrorHandlingType.DoNotShowErrorsAndIgnoreConnectionErrors)
                ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline = true;

            if (errorHandlingType == ErrorHandlingType.AlwaysShowErrors)
                throw ex;
        }
    }
}
