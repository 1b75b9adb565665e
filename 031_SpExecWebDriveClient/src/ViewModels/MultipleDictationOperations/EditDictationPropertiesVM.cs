using System;
using System.Collections.Generic;
using System.IO;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.LocalCache.Model;

namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    /// <summary>
    /// Editing the properties of SpeechDrive dictations. The selected dictations that wait in no upload queue are checked out before
    /// the dialog (missing files downloaded, the dictation put in its "in progress" state on the server) and checked in after it;
    /// those waiting in the queue and existing only locally are named to the caller, which takes them out of the queue instead.
    /// </summary>
    public class EditDictationPropertiesVM : MultipleDictationOperationVMBase
    {
        private readonly List<string> _dictationsNotInUploadQueue = new List<string>();
        private readonly List<string> _dictationsInUploadQueueOnlyLocally = new List<string>();
        // The checked-out dictations with the state they had before (null: created offline, never on the server).
        private readonly Dictionary<string, enDictationState?> _checkedOutDictations = new Dictionary<string, enDictationState?>();

        public EditDictationPropertiesVM(IEditDictationPropertiesView editDictationPropertiesView)
            : base(editDictationPropertiesView)
        {
            Trace.LogEnter(nameof(EditDictationPropertiesVM), nameof(EditDictationPropertiesVM));
        }

        /// <summary>The view of the thread that works at the moment; check-out and check-in each run with their own progress window.</summary>
        public IEditDictationPropertiesView EditDictationPropertiesView
        {
            get { return (IEditDictationPropertiesView)_webDriveViewBase; }
            set { _webDriveViewBase = value; }
        }

        public int NumberOfWebDrivenDictationsNotInUploadQueue
        {
            get { return _dictationsNotInUploadQueue.Count; }
        }

        public string[] WebDriveDictationInUploadQueueAndOnlyExistsLocally
        {
            get { return _dictationsInUploadQueueOnlyLocally.ToArray(); }
        }

        /// <summary>Whether dictations were checked out for this user, so that the dialog does not show them as locked.</summary>
        public bool BypassLockedFlag { get; private set; }

        /// <summary>Sorts the SpeechDrive dictations of the selection; true when there is any.</summary>
        public bool CollectWebDrivenDictationsNotInUploadQueue(string[] dictationFilePaths)
        {
            Trace.LogEnter(nameof(EditDictationPropertiesVM), nameof(CollectWebDrivenDictationsNotInUploadQueue));

            _dictationsNotInUploadQueue.Clear();
            _dictationsInUploadQueueOnlyLocally.Clear();
            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            foreach (string dictationFilePath in dictationFilePaths)
            {
                if (!webDriveUtility.IsWebDrivePath(dictationFilePath))
                {
                    continue;
                }
                switch (localCacheHelper.GetCacheItemStateInUploadQueue(dictationFilePath, _webDriveViewBase))
                {
                    case CacheItemStateInUploadQueue.NotInUploadQueue:
                        _dictationsNotInUploadQueue.Add(dictationFilePath);
                        break;
                    case CacheItemStateInUploadQueue.OnlyExistsLocally:
                        _dictationsInUploadQueueOnlyLocally.Add(dictationFilePath);
                        break;
                }
            }
            return _dictationsNotInUploadQueue.Count > 0 || _dictationsInUploadQueueOnlyLocally.Count > 0;
        }

        /// <summary>
        /// Checks out the collected dictations. One that is worked on elsewhere, or shown from the simple player, or offline and
        /// already on the server, is only shown: the view sets the properties read-only. False when the operation failed.
        /// </summary>
        public bool CheckOut(bool isSimplePlayer)
        {
            Trace.LogEnter(nameof(EditDictationPropertiesVM), nameof(CheckOut), "{0}", isSimplePlayer);

            _checkedOutDictations.Clear();
            if (!TryLoginToWebDriveIfNeeded(_dictationsNotInUploadQueue.ToArray(), ErrorHandlingType.ShowOnlyConnectionErrors))
            {
                return false;
            }

            var view = EditDictationPropertiesView;
            try
            {
                var mainController = ObjectFactory.GetInstance<MainController>();
                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
                bool isOffline = ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline;
                foreach (string dictationFilePath in _dictationsNotInUploadQueue)
                {
                    view.UpdateProgressText(string.Format(Resources.PreparingDictationToEdit, Path.GetFileName(dictationFilePath)));
                    if (isOffline)
                    {
                        var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, view,
                            RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                        if (!isSimplePlayer && ObjectFactory.GetInstance<LocalCacheHelper>().IsNewlyCreatedDictation(cacheItems))
                            _checkedOutDictations[dictationFilePath] = null;
                        else
                            view.SetDictationPropertiesReadOnly();
                        continue;
                    }

                    string filePath = webDriveUtility.ObtainMissingDictationFiles(dictationFilePath, view, false);
                    if (string.IsNullOrEmpty(filePath))
                    {
                        view.ShowErrorDialog(Resources.ErrorDictationDeleted);
                        continue;
                    }
                    IDictationProperty dictProp = view.GetDictationPropertyObjectWithoutCaching(filePath);
                    if (isSimplePlayer || dictProp == null || dictProp.Locked || webDriveUtility.IsInprogressState(dictProp.State))
                    {
                        view.SetDictationPropertiesReadOnly();
                        continue;
                    }
                    _checkedOutDictations[filePath] = dictProp.State;
                    webDriveUtility.SetStateToInProgress(dictProp);
                    mainController.UploadModifiedXML(mainController.CreateCacheItemsOfDictation(filePath, view,
                        RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document), view);
                }
            }
            catch (Exception ex)
            {
                view.HandleExceptions(ex);
                return false;
            }
            finally
            {
                view.OpenedDictations = new List<string>(_checkedOutDictations.Keys).ToArray();
            }

            BypassLockedFlag = _checkedOutDictations.Count > 0;
            return true;
        }

        /// <summary>Gives the checked-out dictations back: their previous state, and then the upload queue (Normal) or the server (ReleaseLock).</summary>
        public void CheckIn(EditDictationPropertiesCheckInType checkInType)
        {
            Trace.LogEnter(nameof(EditDictationPropertiesVM), nameof(CheckIn), "{0}", checkInType);

            var view = EditDictationPropertiesView;
            try
            {
                var mainController = ObjectFactory.GetInstance<MainController>();
                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
                foreach (var checkedOut in _checkedOutDictations)
                {
                    view.UpdateProgressText(string.Format(checkInType == EditDictationPropertiesCheckInType.Normal
                        ? Resources.AddToUploadQueue : Resources.ApplyingChangesOnDictation, Path.GetFileName(checkedOut.Key)));
                    if (checkedOut.Value.HasValue)
                    {
                        IDictationProperty dictProp = view.GetDictationPropertyObjectWithoutCaching(checkedOut.Key);
                        if (dictProp != null && webDriveUtility.IsInprogressState(dictProp.State))
                        {
                            webDriveUtility.ClearInProgressState(dictProp, checkedOut.Value.Value);
                        }
                    }
                    else if (checkInType == EditDictationPropertiesCheckInType.ReleaseLock)
                    {
                        continue;
                    }

                    var cacheItems = mainController.CreateCacheItemsOfDictation(checkedOut.Key, view,
                        RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                    if (!checkedOut.Value.HasValue)
                        ObjectFactory.GetInstance<LocalCacheHelper>().UpdateDictationInLocalCache(cacheItems.GetDictationId(), cacheItems);
                    else if (checkInType == EditDictationPropertiesCheckInType.Normal)
                        mainController.AddDictationToUploadQueue(cacheItems, view.UserName, UploadPriority.Normal);
                    else
                        mainController.UploadModifiedXML(cacheItems, view);
                }
                _checkedOutDictations.Clear();
            }
            catch (Exception ex)
            {
                view.HandleExceptions(ex);
            }
        }
    }
}
