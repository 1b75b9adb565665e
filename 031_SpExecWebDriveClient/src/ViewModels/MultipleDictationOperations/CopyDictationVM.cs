/*
 * Copies one dictation into the WebDrive store. A path that is not on the WebDrive counts as
 * success and nothing is done. Otherwise the dictation's cache items are built with XML, audio and
 * document hashes recalculated. The current connection state then decides the route: offline, the
 * items go into the local cache; online, a progress line is shown and the dictation is uploaded.
 * Any exception goes to the view and is reported as false.
 */
using System;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    public class CopyDictationVM : MultipleDictationOperationVMBase
    {
        public CopyDictationVM(IWebDriveViewBase copyDictationView) : base(copyDictationView)
        {
            Trace.LogEnter(nameof(CopyDictationVM), nameof(CopyDictationVM));
        }

        /// <summary>
        /// Returns true for a non-WebDrive path or a finished copy, and false only after the
        /// exception has reached HandleExceptions. setNewlyArrivedFlag goes unchanged to both the
        /// local cache update and the upload.
        /// </summary>
        public bool DoCopy(string dictationFilePath, bool setNewlyArrivedFlag)
        {
            Trace.LogEnter(nameof(CopyDictationVM), "CopyDictation", "{0}", dictationFilePath);

            try
            {
                if (!ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(dictationFilePath))
                {
                    return true; // The dictation is not on the WebDrive
                }

                // The cache items are built before the connection check, so hashing happens
                // whichever branch runs.
                var mainController = ObjectFactory.GetInstance<MainController>();
                var cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, _webDriveViewBase,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

                // No TryGoOnline is attempted here, so the connection state as it stands decides
                // between local caching and upload.
                if (ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
                    localCacheHelper.UpdateDictationInLocalCache(cacheItems.GetDictationId(), cacheItems,
                        setNewlyArrivedFlag);
                }
                else
                {
                    _webDriveViewBase.UpdateProgressText(
                        string.Format(
                            Resources.CopyingDictationToSELive,
                            System.IO.Path.GetFileName(dictationFilePath)));
                    mainController.UploadDictation(cacheItems, _webDriveViewBase, setNewlyArrivedFlag);
                }
            }
            catch (Exception x)
            {
                _webDriveViewBase.HandleExceptions(x);
                return false;
            }

            return true;
        }
    }

}
