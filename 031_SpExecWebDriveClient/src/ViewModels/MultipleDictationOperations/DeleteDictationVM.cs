/*
 * Deletes one dictation and reports the outcome as a DeleteResult rather than a bool. The view
 * first tries to take the dictation off the upload queue, and CannotDequeue stops with
 * FailedBecauseBeingUploaded before anything is deleted. A dequeued dictation is deleted through
 * the view and registered as deleted in the local cache. Otherwise an offline connection allows
 * the same only for newly created dictations, and an online one deletes the file and then calls
 * MainController.DeleteDictation. Exceptions go to HandleExceptions and yield ErrorOccured.
 */
using System;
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
    /// ViewModel for deletion of dictation
    /// </summary>
    public class DeleteDictationVM : MultipleDictationOperationVMBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteDictationVM"/> class.
        /// </summary>
        /// <param name="deleteDictationView">The delete dictation view.</param>
        public DeleteDictationVM(IDeleteDictationView deleteDictationView)
            : base(deleteDictationView)
        {
            LogEnter("DeleteDictationVM", "DeleteDictationVM");
        }

        /// <summary>
        /// Deletes the specified dictation file path.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <returns></returns>
        public DeleteResult Delete(string dictationFilePath)
        {
            LogEnter("DeleteDictationVM", "Delete", "{0}", dictationFilePath);
            try
            {
                IDeleteDictationView deleteDictationView = _webDriveViewBase as IDeleteDictationView;
                // Three outcomes are handled below: CannotDequeue, Dequeued, and any other value,
                // which falls through to the connection check.
                DequeueForDeleteResult dequeueForDeleteResult = deleteDictationView.DequeueDictation(dictationFilePath);
                if (dequeueForDeleteResult == DequeueForDeleteResult.CannotDequeue)
                {
                    return DeleteResult.FailedBecauseBeingUploaded;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                // retrieve cache item of dictation for getting dictation ID to the local cache
                CacheItemInfo[] cacheItems = null;
                if (dequeueForDeleteResult == DequeueForDeleteResult.Dequeued)
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.DeletingFile, System.IO.Path.GetFileName(dictationFilePath)));
                    LocalCacheHelper localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath,
                         _webDriveViewBase, RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document); // we look for the item in the local cache still before deletion
                    // delete dictation
                    deleteDictationView.DeleteDictation(dictationFilePath);
                    // The items captured before deletion register the delete in the local cache.
                    // This branch never checks the connection and returns Success directly.
                    localCacheHelper.SetDictationDeleteWithCacheRegistration(cacheItems);
                    return DeleteResult.Success;
                }
                //offline and dictation doesn't exist - TO LOCAL CACHE
                else if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    // Offline, the items must show a newly created dictation; anything else throws
                    // OfflineModeException, which gives ErrorOccured.
                    if (localCacheHelper.IsNewlyCreatedDictation(cacheItems))
                    {
                        deleteDictationView.DeleteDictation(dictationFilePath);
                        localCacheHelper.SetDictationDeleteWithCacheRegistration(cacheItems);
                    }
                    else
                    {
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.DeletingFile, System.IO.Path.GetFileName(dictationFilePath)));
                    deleteDictationView.DeleteDictation(dictationFilePath);
                    // Online, the items are built after the view has deleted the file and without
                    // hash recalculation. They are passed only to MainController.DeleteDictation.
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath,
                                                                                _webDriveViewBase, RecalculateHashFileTypes.None);
                    mainController.DeleteDictation(cacheItems, _webDriveViewBase);
                }
            }
            catch (Exception exception)
            {
                _webDriveViewBase.HandleExceptions(exception);
                return DeleteResult.ErrorOccured;
            }
            // Reached by the offline and online branches once they finish without an exception.
            return DeleteResult.Success;
        }
    }
}
