/*
 * Applies a state change to one dictation through the view, then carries that change to WebDrive.
 * Paths that are not WebDrive paths are changed locally only. For WebDrive paths, the caller's
 * addToUploadQueue flag queues the dictation. If the flag is off, an offline connection allows the
 * change only for newly created dictations, and an online connection uploads the modified XML at
 * once. Any exception goes to the view's HandleExceptions and becomes false, so callers only see
 * success or failure.
 */
using System;
using System.IO;

using static Zentevik.GALNENIA.SpeechExec.Trace;
using Core = Zentevik.GALNENIA.SpeechExec.Core;

using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;

using SpExec.WebDrive.LocalCache.Model;

namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    /// <summary>
    /// ViewModel for changing dictation state of file (note state/read-only/urgent)
    /// </summary>
    public class ChangeDictationStateVM : MultipleDictationOperationVMBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeDictationStateVM"/> class.
        /// </summary>
        /// <param name="changeDictationStateView">The change dictation state view.</param>
        public ChangeDictationStateVM(Interfaces.IChangeDictationStateView changeDictationStateView)
            : base(changeDictationStateView)
        {
            LogEnter("ChangeDictationStateVM", "ChangeDictationStateVM");
        }

        /// <summary>
        /// Sets the dictation state.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <param name="addToUploadQueue">if set to <c>true</c> [add to upload queue].</param>
        /// <returns></returns>
        public bool SetDictationState(string dictationFilePath, bool addToUploadQueue)
        {
            LogEnter("ChangeDictationStateVM", "SetDictationState", "{0}, {1}", dictationFilePath, addToUploadQueue);
            try
            {
                // Gets the state-specific view interface from the shared view field. It supplies
                // both SetDictationState and the UserName used when queueing.
                Interfaces.IChangeDictationStateView changeDictationStateView = _webDriveViewBase as Interfaces.IChangeDictationStateView;
                if (!Core.ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictationFilePath))
                {
                    // Outside WebDrive nothing is cached or uploaded, and the view change alone
                    // counts as success.
                    changeDictationStateView.SetDictationState(dictationFilePath);
                    return true;
                }
                MainController mainController = Core.ObjectFactory.GetInstance<MainController>();
                CacheItemInfoWithHash[] cacheItems = null;
                // In this branch and the online one, the view changes the file before
                // CreateCacheItemsOfDictation runs. The cache items and recalculated XML, audio
                // and document hashes therefore describe the already changed dictation.
                if (addToUploadQueue)
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.ChangingStateOfDictation, Path.GetFileName(dictationFilePath)));
                    changeDictationStateView.SetDictationState(dictationFilePath);
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    // The caller's queueing choice is checked before the connection state, so this
                    // branch runs even when offline. Items are queued at Normal priority under the
                    // view's user name.
                    mainController.AddDictationToUploadQueue(
                        cacheItems, changeDictationStateView.UserName, UploadPriority.Normal);
                }
                    //offline and dictation doesn't exist - TO LOCAL CACHE
                else if (Core.ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = Core.ObjectFactory.GetInstance<Helpers.LocalCacheHelper>();
                    // Offline, the cache items are built before the state changes because
                    // IsNewlyCreatedDictation needs them. A dictation that fails the check is left
                    // unchanged.
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    if (localCacheHelper.IsNewlyCreatedDictation(cacheItems))
                    {
                        changeDictationStateView.SetDictationState(dictationFilePath);
                        localCacheHelper.UpdateDictationInLocalCache(cacheItems.GetDictationId(), cacheItems);
                    }
                    else
                    {
                        // Caught below and reported through HandleExceptions, so the method
                        // returns false.
                        throw new OfflineModeException();
                    }
                }
                else
                {
                    _webDriveViewBase.UpdateProgressText(
                        String.Format(Properties.Resources.ChangingStateOfDictation, Path.GetFileName(dictationFilePath)));
                    changeDictationStateView.SetDictationState(dictationFilePath);
                    // Online path: the change is applied and rehashed first, then
                    // UploadModifiedXML sends it, using the same view for progress and errors.
                    cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                                                                                RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    // upload source dictation
                    mainController.UploadModifiedXML(cacheItems, _webDriveViewBase);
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
