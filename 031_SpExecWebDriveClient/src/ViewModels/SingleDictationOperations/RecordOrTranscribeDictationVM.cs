/*
 * Handles the WebDrive side of recording or transcribing one dictation, through a view that
 * receives progress text, error dialogs, flags and exceptions. Each public method logs its entry
 * and runs its steps in a try block. An exception is passed to the view's HandleExceptions and the
 * method returns false; otherwise it returns true. Most methods first try to go online and then
 * branch on ConnectionManager.IsOffline. Offline work only touches the local cache, and is refused
 * with OfflineModeException except for newly created dictations or for Cancel and Delete.
 * Finishing queues files for upload instead of uploading them directly. Delete and Cancel share
 * DoOperation.
 */
using System;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    public class RecordOrTranscribeDictationVM
    {
        #region Members and Constructors

        /// <summary>
        /// Set once in the constructor; every method reports progress, errors and state flags
        /// through this view.
        /// </summary>
        private IRecordOrTranscribeDictationView _recordOrTranscribeDictationView;

        public RecordOrTranscribeDictationVM(IRecordOrTranscribeDictationView recordOrTranscribeDictationView)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(RecordOrTranscribeDictationVM));
            _recordOrTranscribeDictationView = recordOrTranscribeDictationView;
        }

        #endregion

        #region Public Virtual Functions

        /// <summary>
        /// Offline, the audio file must already be properly downloaded, otherwise
        /// OfflineModeException is thrown and the method returns false. For a dictation that was
        /// not newly created offline, SimplePlayerRequested is set on the view. Online, missing
        /// files are fetched. An empty or null path back means the dictation is gone: an error
        /// dialog is shown and false is returned without calling HandleExceptions.
        /// </summary>
        public bool SynchronizeSourceDictation(string dictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(SynchronizeSourceDictation), "{0}", dictationFilePath);

            try
            {
                _recordOrTranscribeDictationView.UpdateProgressText(Resources.ConnectingToWebDrive);

                var mainController = ObjectFactory.GetInstance<MainController>();
                // The IsOffline check below reads the outcome of this attempt. With
                // ShowOnlyConnectionErrors, a failed attempt leaves the method on the offline
                // branch instead of ending it.
                mainController.TryGoOnline(_recordOrTranscribeDictationView, ErrorHandlingType.ShowOnlyConnectionErrors);

                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    if (!localCacheHelper.IsAudioFileProperlyDownloaded(dictationFilePath, _recordOrTranscribeDictationView))
                    {
                        throw new OfflineModeException();
                    }

                    var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                        RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

                    // Cache items are built only on the offline branch here, and only to ask
                    // whether the dictation was created locally.
                    if (!localCacheHelper.IsNewlyCreatedDictation(cacheItems))
                    {
                        _recordOrTranscribeDictationView.SimplePlayerRequested = true;
                    }
                }
                else
                {
                    dictationFilePath = ObjectFactory.GetInstance<WebDriveUtility>().ObtainMissingDictationFiles(dictationFilePath,
                        _recordOrTranscribeDictationView, false);
                    if (string.IsNullOrEmpty(dictationFilePath))
                    {
                        _recordOrTranscribeDictationView.ShowErrorDialog(Resources.ErrorDictationDeleted);
                        return false;
                    }
                }
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares a dictation for editing. Offline, only a newly created dictation is allowed;
        /// its current items are written back to the local cache, and any other dictation raises
        /// OfflineModeException. Online, missing files are obtained first. An empty result means
        /// the dictation was deleted, so a dialog is shown and false is returned. The items are
        /// then rebuilt for the possibly new path, and the modified XML is uploaded.
        /// </summary>
        public bool CheckOut(string dictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(CheckOut), "{0}", dictationFilePath);

            try
            {
                _recordOrTranscribeDictationView.UpdateProgressText(Resources.ConnectingToWebDrive);

                var mainController = ObjectFactory.GetInstance<MainController>();
                mainController.TryGoOnline(_recordOrTranscribeDictationView, ErrorHandlingType.ShowOnlyConnectionErrors);

                // Built before the branch because the offline path needs them for
                // IsNewlyCreatedDictation; the online path rebuilds them after the path may
                // change.
                var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    if (localCacheHelper.IsNewlyCreatedDictation(cacheItems))
                    {
                        localCacheHelper.UpdateDictationInLocalCache(cacheItems.GetDictationId(), cacheItems);
                    }
                    else
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    dictationFilePath = ObjectFactory.GetInstance<WebDriveUtility>().ObtainMissingDictationFiles(dictationFilePath,
                        _recordOrTranscribeDictationView, false);
                    if (string.IsNullOrEmpty(dictationFilePath))
                    {
                        _recordOrTranscribeDictationView.ShowErrorDialog(Resources.ErrorDictationDeleted);
                        return false;
                    }
                    //ObtainMissingDictationFiles() may return different path, so refresh cacheitems
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                        RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

                    _recordOrTranscribeDictationView.UpdateProgressText(
                        string.Format(
                            Resources.PreparingDictationToEdit,
                            System.IO.Path.GetFileName(dictationFilePath)));

                    // The inner catch only marks the view with IsCheckOutStopped and rethrows. The
                    // outer catch still calls HandleExceptions and returns false, so the flag
                    // tells the view that checkout stopped during the XML upload.
                    try
                    {
                        mainController.UploadModifiedXML(cacheItems, _recordOrTranscribeDictationView, false);
                    }
                    catch
                    {
                        _recordOrTranscribeDictationView.IsCheckOutStopped = true;
                        throw;
                    }
                }
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Queues the dictation's changed files for upload at Fast priority without trying to
        /// connect or checking the connection. The last argument is the negation of the view's
        /// ExcludeBackgroundProcessedItems. Only XML and audio hashes are recalculated in the first
        /// pass, because the attached document is read again from the XML file.
        /// </summary>
        public bool FinishOrSuspend(string dictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(FinishOrSuspend), "{0}", dictationFilePath);

            try
            {
                _recordOrTranscribeDictationView.UpdateProgressText(
                    string.Format(
                        Resources.AddToUploadQueue,
                        System.IO.Path.GetFileName(dictationFilePath)));

                var mainController = ObjectFactory.GetInstance<MainController>();
                var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio);

                //refresh here as the attached doc may have changed after record/transcribe
                var attachedDocCacheItem = mainController.GetCacheItemOfAttachedDocumentFromXMLFile(dictationFilePath, _recordOrTranscribeDictationView);
                // The hash-aware comparer makes an edited document count as new. For example, if
                // transcription changed the attached document, its hash no longer matches the one
                // in cacheItems, Contains is false, and the returned list replaces cacheItems. A
                // null item, meaning no attached document was found, leaves the list as built.
                if (attachedDocCacheItem != null &&
                    !cacheItems.Contains(attachedDocCacheItem, new CacheItemInfoWithHashEqualityComparer()))
                {
                    cacheItems = ObjectFactory.GetInstance<WebDriveUtility>(false).AddNewOrReplaceExistingAttachedDocCacheItem(cacheItems,
                        attachedDocCacheItem);
                }

                //Add updated files to queue
                mainController.AddDictationToUploadQueue(cacheItems, _recordOrTranscribeDictationView.UserName, UploadPriority.Fast, null, false,
                    !_recordOrTranscribeDictationView.ExcludeBackgroundProcessedItems);
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Queues an upload that carries the dictation to a new file name. cacheItems describes the
        /// old path, with no hashes recalculated, and supplies the dictation id.
        /// sourceDictCacheItems describes newDictationFilePath with all hashes, and
        /// RefreshTargetDictationIfNeeded may replace it through ref before it is queued.
        /// Afterwards, an emptied local subfolder of the old location may be removed.
        /// </summary>
        public bool FinishOrSuspendWithNewName(string dictationFilePath, string newDictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(FinishOrSuspendWithNewName), "source: {0}, target: {1}", dictationFilePath, newDictationFilePath);

            try
            {
                _recordOrTranscribeDictationView.UpdateProgressText(
                    string.Format(
                        Resources.AddToUploadQueue,
                        System.IO.Path.GetFileName(dictationFilePath)));

                var mainController = ObjectFactory.GetInstance<MainController>();
                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
                var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>(false);
                var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                    RecalculateHashFileTypes.None);
                var sourceDictCacheItems = mainController.CreateCacheItemsOfDictation(newDictationFilePath, _recordOrTranscribeDictationView,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                // Must run before queuing, because the queued items are whatever this call leaves
                // in sourceDictCacheItems.
                webDriveUtility.RefreshTargetDictationIfNeeded(cacheItems, newDictationFilePath, ref sourceDictCacheItems,
                    _recordOrTranscribeDictationView);

                //Add new name items to queue
                mainController.AddDictationToUploadQueueWithNewName(cacheItems.GetDictationId(), _recordOrTranscribeDictationView.UserName,
                    sourceDictCacheItems, UploadPriority.Fast);

                // An empty item list or an item without a Hierarchy skips the cleanup. The local
                // folder is found from the item's subscription id and WebDrive folder id.
                var cacheItem = cacheItems.FirstOrDefault();
                if (cacheItem != null && !string.IsNullOrEmpty(cacheItem.Hierarchy))
                {
                    localCacheHelper.DeleteSubfolderIfEmpty(webDriveUtility.GetLocalPathForWebfolderId(
                        cacheItem.SubscriptionId, cacheItem.WebDriveFolderId), cacheItem.Hierarchy);
                }
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Thin wrapper that turns DoOperation's exceptions into a false return through the view.
        /// </summary>
        public bool Delete(string dictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(Delete), "{0}", dictationFilePath);

            try
            {
                DoOperation(dictationFilePath, RecordOrTranscribeDictationType.Delete);
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same wrapper as Delete, with the Cancel operation type.
        /// </summary>
        public bool Cancel(string dictationFilePath)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(Cancel), "{0}", dictationFilePath);

            try
            {
                DoOperation(dictationFilePath, RecordOrTranscribeDictationType.Cancel);
            }
            catch (Exception x)
            {
                _recordOrTranscribeDictationView.HandleExceptions(x);
                return false;
            }

            return true;
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Runs Delete or Cancel after trying to go online. Offline, Cancel writes the dictation's
        /// current items back to the local cache, and Delete marks it deleted through
        /// SetDictationDeleteWithCacheRegistration. Any other type raises OfflineModeException.
        /// Online, the first switch picks the progress message and the second performs the action.
        /// Both throw a plain Exception for any other type, so the caller's catch reports false.
        /// </summary>
        private void DoOperation(string dictationFilePath, RecordOrTranscribeDictationType operationType)
        {
            Trace.LogEnter(nameof(RecordOrTranscribeDictationVM), nameof(DoOperation));

            _recordOrTranscribeDictationView.UpdateProgressText(Resources.ConnectingToWebDrive);

            var mainController = ObjectFactory.GetInstance<MainController>();
            mainController.TryGoOnline(_recordOrTranscribeDictationView, ErrorHandlingType.ShowOnlyConnectionErrors);

            var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _recordOrTranscribeDictationView,
                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

            if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
            {
                var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                if (operationType == RecordOrTranscribeDictationType.Cancel)
                {
                    localCacheHelper.UpdateDictationInLocalCache(cacheItems.GetDictationId(), cacheItems);
                }
                else if (operationType == RecordOrTranscribeDictationType.Delete)
                {
                    localCacheHelper.SetDictationDeleteWithCacheRegistration(cacheItems);
                }
                else
                {
                    throw new OfflineModeException();
                }

            }
            else
            {
                // Each chosen resource is a format string whose placeholder is filled with the
                // file name below.
                string appendMessage = string.Empty;
                switch (operationType)
                {
                    case RecordOrTranscribeDictationType.SynchronizeSource:
                    case RecordOrTranscribeDictationType.CheckOut:
                    case RecordOrTranscribeDictationType.FinishOrSuspend:
                    case RecordOrTranscribeDictationType.FinishOrSuspendWithNewName:
                        throw new Exception(
                            string.Format(
                                "DoOperation should not be called with {0} operation type", operationType));
                    case RecordOrTranscribeDictationType.Delete:
                        appendMessage = Resources.DeletingFile;
                        break;
                    case RecordOrTranscribeDictationType.Cancel:
                        appendMessage = Resources.CancelingDictation;
                        break;
                    default:
                        throw new Exception("Unknown RecordOrTranscribeDictationType");
                }

                _recordOrTranscribeDictationView.UpdateProgressText(
                    string.Format(appendMessage, System.IO.Path.GetFileName(dictationFilePath)));

                // The guard cases are repeated so that the action switch rejects the same types as
                // the message switch.
                switch (operationType)
                {
                    case RecordOrTranscribeDictationType.SynchronizeSource:
                    case RecordOrTranscribeDictationType.CheckOut:
                    case RecordOrTranscribeDictationType.FinishOrSuspend:
                    case RecordOrTranscribeDictationType.FinishOrSuspendWithNewName:
                        throw new Exception(
                            string.Format(
                                "DoOperation should not be called with {0} operation type", operationType));
                    case RecordOrTranscribeDictationType.Delete:
                        mainController.DeleteDictation(cacheItems, _recordOrTranscribeDictationView);
                        break;
                    case RecordOrTranscribeDictationType.Cancel:
                        // Online, a cancel only uploads the modified XML; audio and document are
                        // not sent.
                        mainController.UploadModifiedXML(cacheItems, _recordOrTranscribeDictationView, false);
                        break;
                    default:
                        throw new Exception("Unknown RecordOrTranscribeDictationType");
                }
            }
        }

        #endregion
    }
}
