/*
 * Renames a dictation and carries the rename into the WebDrive upload path or the local cache.
 * When the caller asks for queuing after the rename, Rename goes straight to OnlineFunction
 * without trying to connect. Otherwise it tries to go online and picks OfflineFunction or
 * OnlineFunction by ConnectionManager.IsOffline. Both functions rename through the view and build
 * items for the old path and for the properly cased new path, which RefreshTargetDictationIfNeeded
 * may replace. Exceptions from either, including OfflineModeException, are caught in Rename,
 * passed to the view, and reported as false.
 */
using System;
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
    public class RenameDictationVM : SingleDictationOperationVMBase
    {
        #region Constructors and Members

        public RenameDictationVM(IWebDriveViewBase renameDictationView)
            : base(renameDictationView)
        {
            Trace.LogEnter(nameof(RenameDictationVM), nameof(RenameDictationVM));
        }

        #endregion

        #region Public Functions
        /// <param name="newDictationFilePath">May be "full-path" or name only </param>
        public bool Rename(string dictationFilePath, string newDictationFilePath, bool addToUploadQueueAfterRename)
        {
            Trace.LogEnter(nameof(RenameDictationVM), nameof(Rename), "{0}, {1}", dictationFilePath, newDictationFilePath, addToUploadQueueAfterRename);

            try
            {
                // Queuing for later upload does not need a live connection, so the connection
                // attempt and offline branch are skipped.
                if (addToUploadQueueAfterRename)
                {
                    return OnlineFunction(dictationFilePath, newDictationFilePath, true);
                }

                _webDriveViewBase.UpdateProgressText(Resources.ConnectingToWebDrive);
                ObjectFactory.GetInstance<MainController>().TryGoOnline(_webDriveViewBase, ErrorHandlingType.ShowOnlyConnectionErrors);

                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    return OfflineFunction(dictationFilePath, newDictationFilePath);
                }
                return OnlineFunction(dictationFilePath, newDictationFilePath, false);
            }
            catch (Exception x)
            {
                _webDriveViewBase.HandleExceptions(x);
                return false;
            }
        }


        /// <summary>
        /// Only a dictation created in the local cache may be renamed offline; any other raises
        /// OfflineModeException for Rename to handle. Its items are built from the old path with
        /// all hashes before the view renames the files. The local cache entry under the old
        /// dictation id is then updated with the new name's items.
        /// </summary>
        public virtual bool OfflineFunction(string dictationFilePath, string newDictationFilePath)
        {
            Trace.LogEnter(nameof(RenameDictationVM), nameof(OfflineFunction), "{0}", dictationFilePath);
            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>(false);
            var mainController = ObjectFactory.GetInstance<MainController>(false);
            var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
            if (localCacheHelper.IsNewlyCreatedDictation(cacheItems))
            {
                _webDriveViewBase.RenameDictation(dictationFilePath, newDictationFilePath);
                // newDictationFilePath may be a name only. The cased path from this call is used
                // to build the target items, while RefreshTargetDictationIfNeeded still receives
                // the caller's value.
                var newDictationCasedPath = ObjectFactory.GetInstance<WebDriveUtility>(false).GetProperlyCasedDictationFilePath(newDictationFilePath,cacheItems, _webDriveViewBase);
                var targetDictCacheItems = mainController.CreateCacheItemsOfDictation(newDictationCasedPath, _webDriveViewBase,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                ObjectFactory.GetInstance<WebDriveUtility>(false).RefreshTargetDictationIfNeeded(cacheItems, newDictationFilePath, ref targetDictCacheItems,
                    _webDriveViewBase);

                localCacheHelper.UpdateDictationInLocalCache(cacheItems.GetDictationId(), targetDictCacheItems);
                return true;
            }
            else
            {
                throw new OfflineModeException();
            }
        }

        /// <summary>
        /// Renames through the view first, then builds the old-path items with no hash
        /// recalculation and only uses them for the dictation id and refresh. The target items
        /// carry all hashes. With addToUploadQueueAfterRename, the new-name items are queued at
        /// Fast priority; otherwise they are uploaded immediately through
        /// UploadDictationWithNewName. The method returns true, and failures surface only as
        /// exceptions.
        /// </summary>
        public virtual bool OnlineFunction(string dictationFilePath, string newDictationFilePath,
            bool addToUploadQueueAfterRename)
        {
            Trace.LogEnter(nameof(RenameDictationVM), nameof(OnlineFunction), "{0}", dictationFilePath);

            _webDriveViewBase.UpdateProgressText(
                string.Format(
                    Resources.RenamingDictation,
                    System.IO.Path.GetFileName(dictationFilePath),
                    System.IO.Path.GetFileName(newDictationFilePath)));

            _webDriveViewBase.RenameDictation(dictationFilePath, newDictationFilePath);
            var mainController = ObjectFactory.GetInstance<MainController>(false);

            // Built after RenameDictation, unlike OfflineFunction, where the old-path items are
            // built before the rename.
            var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                RecalculateHashFileTypes.None);
            var newDictationCasedPath = ObjectFactory.GetInstance<WebDriveUtility>(false).GetProperlyCasedDictationFilePath(newDictationFilePath,cacheItems, _webDriveViewBase);
            var targetDictCacheItems = mainController.CreateCacheItemsOfDictation(newDictationCasedPath, _webDriveViewBase,
                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
            ObjectFactory.GetInstance<WebDriveUtility>(false).RefreshTargetDictationIfNeeded(cacheItems, newDictationFilePath, ref targetDictCacheItems,
                _webDriveViewBase);
            if (addToUploadQueueAfterRename)
            {
                mainController.AddDictationToUploadQueueWithNewName(cacheItems.GetDictationId(),
                    _webDriveViewBase.UserName,
                    targetDictCacheItems, UploadPriority.Fast);
            }
            else
            {
                // performance improvement: the XML file with the new name is already uploaded during the rename process
                mainController.UploadDictationWithNewName(cacheItems.GetDictationId(),
                    targetDictCacheItems, _webDriveViewBase, false);
            }

            return true;
        }
        #endregion
    }
}
