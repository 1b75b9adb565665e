/*
 * Runs one attach, detach or synchronize of a dictation's attached document, with an offline and
 * an online variant for each. DoAttachDetach pairs the two functions for the requested operation
 * and passes them to the base DoOperation, which picks one by connection state. DoOperation's
 * catch turns any exception, including OfflineModeException, into a handled error and a false
 * result. Offline attach and detach only go ahead for dictations the local cache reports as newly
 * created. The online variants change the document through the view and then queue or perform the
 * upload.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Model;
using System;
using System.IO;
using System.Linq;

namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    public class AttachDetachDocumentVM : SingleDictationOperationVMBase
    {
        /// <summary>
        /// The casts of _webDriveViewBase to IAttachDetachDocumentView below hold because this
        /// constructor only accepts that interface and hands it to the base, which stores it.
        /// </summary>
        public AttachDetachDocumentVM(IAttachDetachDocumentView attachDetachDocumentView) : base(attachDetachDocumentView)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(AttachDetachDocumentVM)}");
        }

        /// <summary>
        /// Returns the chosen function's result, or false when DoOperation catches an exception. An
        /// operation type outside the three cases leaves both delegates null, so invoking whichever
        /// one DoOperation picks throws NullReferenceException; its catch passes that to
        /// HandleExceptions and returns false.
        /// </summary>
        public bool DoAttachDetach(string dictationFilePath, DocumentOperationType operationType)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(DoAttachDetach)}", $"{{{0}}}", dictationFilePath);

            Func<string, bool> offlineFunction = null;
            Func<string, bool> onlineFunction = null;

            switch (operationType)
            {
                case DocumentOperationType.Attach:
                    offlineFunction = OfflineAttachFunction;
                    onlineFunction = OnlineAttachFunction;
                    break;
                case DocumentOperationType.Detach:
                    offlineFunction = OfflineDetachFunction;
                    onlineFunction = OnlineDetachFunction;
                    break;
                case DocumentOperationType.Synchronize:
                    offlineFunction = OfflineSynchronizeFunction;
                    onlineFunction = OnlineSynchronizeFunction;
                    break;
                default:
                    break;
            }

            return DoOperation(dictationFilePath, offlineFunction, onlineFunction);
        }

        public bool OfflineAttachFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OfflineAttachFunction)}", $"{{{0}}}", dictationFilePath);

            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>(true);
            var mainController = ObjectFactory.GetInstance<MainController>();

            // XML and audio hashes are computed before attaching, so this array describes the
            // dictation as it stood beforehand; the attached document's item is merged into it
            // further down.
            var tempCacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio);

            // Offline attach is allowed only for a dictation the local cache considers newly
            // created. Any other dictation reaches OfflineModeException, which DoOperation's catch
            // reports before returning false.
            if (localCacheHelper.IsNewlyCreatedDictation(tempCacheItems))
            {
                bool ifAttached = (_webDriveViewBase as IAttachDetachDocumentView).AttachDocument(dictationFilePath);

                // A false from the view ends the operation here, before anything is queued.
                if (ifAttached == false) { return false; }

                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
                // The properly cased path is the one used to read the attached document's cache
                // item from the dictation's XML file.
                var tempDictationFilePath = webDriveUtility.GetProperlyCasedDictationFilePath(dictationFilePath, tempCacheItems, _webDriveViewBase);
                var newCacheItemOfAttachedDocument = mainController.GetCacheItemOfAttachedDocumentFromXMLFile(tempDictationFilePath, _webDriveViewBase);

                // By this point the view has already attached the document, so this exception
                // leaves it attached while DoOperation reports the error and returns false.
                if (newCacheItemOfAttachedDocument == null) { throw new InvalidOperationException(Resources.ErrorAttachedDocumentMissing); }
                
                // Membership is tested with CacheItemInfoWithHashEqualityComparer. An item already
                // present under that comparer is queued with the array unchanged; otherwise the
                // array returned by AddNewOrReplaceExistingAttachedDocCacheItem is queued.
                CacheItemInfoWithHash[] tempItems = null;

                //Scenario where the attached document is existing before is Edited
                if (tempCacheItems.Contains(newCacheItemOfAttachedDocument, new CacheItemInfoWithHashEqualityComparer()))
                {
                    tempItems = tempCacheItems;
                }
                else
                {
                    tempItems = webDriveUtility.AddNewOrReplaceExistingAttachedDocCacheItem(tempCacheItems, newCacheItemOfAttachedDocument);
                }

                // The items are queued at Critical priority under the view's user name rather than
                // uploaded in this method.
                mainController.AddDictationToUploadQueue(tempItems, _webDriveViewBase.UserName, UploadPriority.Critical);
                return true;
            }
            else { throw new SpExec.WebDrive.Client.Exceptions.OfflineModeException(); }
        }

        public bool OnlineAttachFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OnlineAttachFunction)}", $"{{{0}}}", dictationFilePath);

            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
            _webDriveViewBase.UpdateProgressText(string.Format(Resources.ApplyingChangesOnDictation, Path.GetFileName(dictationFilePath)));
            var mainController = ObjectFactory.GetInstance<MainController>();

            // Unlike the offline path, there is no newly-created check, and the document is
            // attached before the cache items are built, so the hashes already reflect the
            // attached state.
            bool ifAttached = (_webDriveViewBase as IAttachDetachDocumentView).AttachDocument(dictationFilePath);

            if (ifAttached == false) { return false; }

            var tempCacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio);

            var tempDictationFilePath = webDriveUtility.GetProperlyCasedDictationFilePath(dictationFilePath, tempCacheItems, _webDriveViewBase);
            var newCacheItemOfAttachedDocument = mainController.GetCacheItemOfAttachedDocumentFromXMLFile(tempDictationFilePath, _webDriveViewBase);

            // As offline, a missing item throws after the view has attached the document, and
            // DoOperation turns the exception into false.
            if (newCacheItemOfAttachedDocument == null) { throw new InvalidOperationException(Resources.ErrorAttachedDocumentMissing); }

            CacheItemInfoWithHash[] tempItems = null;

            //Scenario where the attached document is existing before is Edited
            if (tempCacheItems.Contains(newCacheItemOfAttachedDocument, new CacheItemInfoWithHashEqualityComparer()))
            {
                tempItems = tempCacheItems;
            }
            else
            {
                tempItems = webDriveUtility.AddNewOrReplaceExistingAttachedDocCacheItem(tempCacheItems, newCacheItemOfAttachedDocument);
            }

            // Same Critical-priority queuing as the offline attach path.
            mainController.AddDictationToUploadQueue(tempItems, _webDriveViewBase.UserName, UploadPriority.Critical);
            return true;
        }

        public bool OfflineDetachFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OfflineDetachFunction)}", $"{{{0}}}", dictationFilePath);

            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>(true);
            // Document hashes are included here, so the newly-created check sees the dictation
            // with its document still attached.
            var tempCacheItems = ObjectFactory.GetInstance<MainController>().CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

            // Same newly-created gate as offline attach; any other dictation ends in
            // OfflineModeException.
            if (localCacheHelper.IsNewlyCreatedDictation(tempCacheItems))
            {
                (_webDriveViewBase as IAttachDetachDocumentView).DetachDocument(dictationFilePath);
                
                // After the detach, the items are rebuilt without document hashes and overwrite
                // the local cache entry for the dictation id; this path queues no upload.
                tempCacheItems = ObjectFactory.GetInstance<MainController>().CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio);
                localCacheHelper.UpdateDictationInLocalCache(tempCacheItems.GetDictationId(), tempCacheItems);
                return true;
            }
            else { throw new SpExec.WebDrive.Client.Exceptions.OfflineModeException(); }
        }

        public bool OnlineDetachFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OnlineDetachFunction)}", $"{{{0}}}", dictationFilePath);

            _webDriveViewBase.UpdateProgressText(string.Format(Resources.ApplyingChangesOnDictation, Path.GetFileName(dictationFilePath)));

            (_webDriveViewBase as IAttachDetachDocumentView).DetachDocument(dictationFilePath);

            var mainController = ObjectFactory.GetInstance<MainController>();
            // Built after the detach with no hashes recalculated. The items then go straight to
            // UploadDictation instead of the upload queue that attach uses.
            var tempCacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase, RecalculateHashFileTypes.None); 

            mainController.UploadDictation(tempCacheItems, _webDriveViewBase,false);
            // True whenever UploadDictation returns without throwing; a thrown exception is
            // reported by DoOperation, which returns false.
            return true;
        }

        public bool OfflineSynchronizeFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OfflineSynchronizeFunction)}", $"{{{0}}}", dictationFilePath);
            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();

            // Offline synchronize succeeds only when the local cache already holds a properly
            // downloaded attached document. Otherwise it throws OfflineModeException, which
            // DoOperation reports before returning false.
            if (localCacheHelper.IsAttachedDocumentProperlyDownloaded(dictationFilePath, _webDriveViewBase))
            {
                return true;
            }
            else { throw new SpExec.WebDrive.Client.Exceptions.OfflineModeException(); }
        }

        public bool OnlineSynchronizeFunction(string dictationFilePath)
        {
            Trace.LogEnter($"{nameof(AttachDetachDocumentVM)}", $"{nameof(OnlineSynchronizeFunction)}", $"{{{0}}}", dictationFilePath);

            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();

            // Only the Document file type is requested for this dictation, and the returned string
            // alone decides the result below.
            string errorMessage = webDriveUtility.ObtainMissingDictationFiles(dictationFilePath, _webDriveViewBase, true, GetWebDriveFileTypes.Document);
            if (string.IsNullOrEmpty(errorMessage))
            {
                _webDriveViewBase.ShowErrorDialog(Resources.ErrorDictationDeleted);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
