using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.WindowsAzure.Storage;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.Client.WebDriveServer;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace SpExec.WebDrive.Client
{
    /// <summary>
    /// Utility class with semantic (business) level methods that should be used from GALNENIAControl.
    /// </summary>
    public partial class WebDriveUtility
    {
        /// <summary>
        /// Computes the SHA256 hash of the file on the given path.
        /// </summary>
        /// <param name="filePath">Full path to the file.</param>
        /// <returns>The computed hash.</returns>
        public virtual byte[] ComputeHash(string filePath)
        {
            Trace.LogEnter("WebDriveUtility", "ComputeHash", "{0}", filePath);
            if (!ObjectFactory.GetInstance<IOOperation>().FileExists(filePath))
            {
                throw new FileNotFoundException(string.Format(CommonStrings.MESSAGE_ERROR_FILE_CANNOT_BE_FOUND, filePath), filePath);
            }
            using (Stream fileStream = ObjectFactory.GetInstance<IOOperation>().OpenFile(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return ComputeHash(fileStream);
            }
        }

        /// <summary>
        /// Computes the SHA256 hash of the given stream.
        /// </summary>
        /// <param name="fileStream">The stream to hash.</param>
        /// <returns>The computed hash.</returns>
        public virtual byte[] ComputeHash(Stream fileStream)
        {
            Trace.LogEnter("WebDriveUtility", "ComputeHash");
            using (SHA256Managed sha256 = new SHA256Managed())
            {
                return sha256.ComputeHash(fileStream);
            }
        }

        /// <summary>
        /// Moves the dictation into the matching "in progress" state and saves its properties.
        /// </summary>
        /// <param name="dictProp">Properties of the dictation.</param>
        public virtual void SetStateToInProgress(IDictationProperty dictProp)
        {
            Trace.LogEnter("WebDriveUtility", "SetStateToInProgress");
            enDictationState newState;
            switch (dictProp.State)
            {
                case enDictationState.DictationSuspended:
                    newState = enDictationState.DictationInProgress;
                    break;
                case enDictationState.DictationFinished:
                case enDictationState.TranscriptionSuspended:
                case enDictationState.TranscriptionPending:
                    newState = enDictationState.TranscriptionInProgress;
                    break;
                case enDictationState.TranscriptionFinished:
                case enDictationState.CorrectionSuspended:
                    newState = enDictationState.CorrectionInProgress;
                    break;
                case enDictationState.SpeechRecognitionPending:
                    newState = enDictationState.SpeechRecognitionInProgress;
                    break;
                case enDictationState.DictationInProgress:
                case enDictationState.TranscriptionInProgress:
                case enDictationState.CorrectionInProgress:
                case enDictationState.SpeechRecognitionInProgress:
                case enDictationState.SpeechRecognitionFinished:
                case enDictationState.Done:
                case enDictationState.Archived:
                case enDictationState.Sent:
                    return;
                default:
                    throw new Exception("Unexpected dictation state.");
            }
            dictProp.State = newState;
            dictProp.SaveDictationProperties();
        }

        /// <summary>
        /// Restores the previous dictation state and saves the dictation properties.
        /// </summary>
        /// <param name="dictProp">Properties of the dictation.</param>
        /// <param name="oldState">The state to restore.</param>
        public virtual void ClearInProgressState(IDictationProperty dictProp, enDictationState oldState)
        {
            Trace.LogEnter("WebDriveUtility", "ClearInProgressState");
            dictProp.State = oldState;
            dictProp.SaveDictationProperties();
        }

        /// <summary>
        /// Determines whether the state is one of the "in progress" states.
        /// </summary>
        /// <param name="state">The state to check.</param>
        /// <returns>True if the state is an "in progress" state, otherwise false.</returns>
        public virtual bool IsInprogressState(enDictationState state)
        {
            return state == enDictationState.DictationInProgress
                || state == enDictationState.TranscriptionInProgress
                || state == enDictationState.CorrectionInProgress
                || state == enDictationState.SpeechRecognitionInProgress;
        }

        /// <summary>
        /// Shows folder dialog to show to the user so they can choose a folder they want to export to locally.
        /// </summary>
        /// <param name="selectedPath">Set to the path the user has selected if the return dialog result is <see cref="DialogResult.OK"/>, otherwise empty.</param>
        /// <returns>One of the <see cref="DialogResult"/> values. This depends which button the user presses to close the dialog.</returns>
        public virtual DialogResult ShowFolderBrowserDialog(out string selectedPath)
        {
            Trace.LogEnter("WebDriveUtility", "ShowFolderBrowserDialog");
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.RootFolder = Environment.SpecialFolder.Desktop;
                var result = folderDialog.ShowDialog();
                selectedPath = folderDialog.SelectedPath;
                return result;
            }
        }

        /// <summary>
        /// Obtains any missing dictation xml/audio/attached document files.
        /// This method should be called from GALNENIAControl before playing dictation or before starting typist mode.
        /// This method will obtain any dictation xml/audio/attached document files that are not present in local cache (it contains logic to check this),
        /// but also must be called in a scenario where the dictation changed on server (e.g. a new audio file has been uploaded), so the passed in dictationFilePath
        /// must be in a style that maches one for a local dictation (GALNENIAControl LocalDicatation aware).
        /// If there is a new dictation audio file available, then all previously downloaded files will be removed, so only the new copies will be available locally.
        /// </summary>
        /// <param name="dictationFilePath">Full local path to dictation file (must be in a style that maches one for a local dictation because GALNENIAControl LocalDicatation aware patterns are probably in use)</param>
        /// <param name="webDriveViewBase">IWebDriveViewBase implementation (in GALNENIAControl).</param>
        /// <returns>)
        ///     -Updated local dictation file path if dictation audio file  was downloaded (generated or modified by <see cref="DictationUtility"/>.<see cref="DictationUtility.GetDictationFileSpecForModifiedMediaFileType"/>
        ///     -Unmodified dictation file path otherwise</returns>  
        public virtual string ObtainMissingDictationFiles(string dictationFilePath, IWebDriveViewBase webDriveViewBase, bool forceUpdate, GetWebDriveFileTypes fileTypes = GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document)
        {
            Trace.LogEnter("WebDriveUtility", "ObtainMissingDictationFiles", "{0}", dictationFilePath);
            bool isAnyFileMissing = false;
            dictationFilePath = GetAudioFileNameForDictation(dictationFilePath);
            LocalCacheHelper mLocalCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();
            if (fileTypes.IsAudioNeeded() && !mLocalCacheHelper.IsAudioFileProperlyDownloaded(dictationFilePath, webDriveViewBase))
            {
                isAnyFileMissing = true;
            }
            if (fileTypes.IsDocumentNeeded() && !mLocalCacheHelper.IsAttachedDocumentProperlyDownloaded(dictationFilePath, webDriveViewBase))
            {
                isAnyFileMissing = true;
            }
            if (isAnyFileMissing || forceUpdate)
            {
                MainController mainController = ObjectFactory.GetInstance<MainController>(true);
                CacheItemInfoWithHash[] cacheItems = mainController.CreateCacheItemsOfDictation(dictationFilePath, webDriveViewBase,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);
                var dictationCacheItems = mLocalCacheHelper.GetCacheItemsOfDictation(cacheItems.GetDictationId());
                    if (!mLocalCacheHelper.XmlCacheItemHasOperation(dictationCacheItems)) //don't need to check for xmlNotAvailableLocally since cacheItems.Length could be === if dictation was created but has audio missing -> still could say xml is needed
                    {
                        SynchronizationHelper synchronizationHelper = ObjectFactory.GetInstance<SynchronizationHelper>(true);
                        var downloadedFiles = synchronizationHelper.SynchronizeDictationFromServer(cacheItems, webDriveViewBase, fileTypes);
                        if (!fileTypes.IsAudioNeeded())//Audio is not selected
                        {
                            if (downloadedFiles.Length != 0)
                            {
                                string selectedDictationFile = downloadedFiles[0];
                                string fileName = Path.Combine(Path.GetDirectoryName(dictationFilePath), selectedDictationFile);
                                if (!ObjectFactory.GetInstance<IOOperation>().FileExists(fileName))
                                {
                                    //Invalid dictation file selection.
                                    dictationFilePath = string.Empty;
                                }
                            }
                        }
                        else if (!ObjectFactory.GetInstance<IOOperation>().FileExists(dictationFilePath))
                        {
                            dictationFilePath = string.Empty;
                        }
                    }
            }
            webDriveViewBase.SetDictationFileSpec(dictationFilePath);
            return dictationFilePath;
        }

        /// <summary>
        /// Constructs an {see cref="CacheItemInfoWithoutId"/> for the dictation audio file, with RelativeHierarchy relative
        /// to it's WebDriveView root folder.  This method uses the passed in IWebDriveViewBase implementation methods
        /// to figure out the WebDriveView root folder and subscription ID.  No id's are associated with the new CacheItem.  All Hash values are also empty.
        /// </summary>
        /// <param name="dictationFilePath">Full local path to dictation file (must be in a style that maches one for a local dictation because GALNENIAControl LocalDicatation aware patterns are probably in use)</param>
        /// <param name="webDriveViewBase">IWebDriveViewBase implementation (in GALNENIAControl).</param>
        /// <returns>CacheItemInfoWithoutId will all Id and Hash values empty</returns>
        public virtual CacheItemInfoWithoutId ConstructDictationCacheItem(string dictationFilePath, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter("WebDriveUtility", "ConstructDictationCacheItem", "{0}", dictationFilePath);
            int currentSubscriptionId = webDriveViewBase.SubscriptionId;
            Guid webfolderId = GetWebfolderId(dictationFilePath);//ok because we're using a dictationFilePath that should be LocalDicatation aware, so passed in path should match WebDriveView structure.
            string relativeHierarchy = ConstructSubfolderHierarchy(currentSubscriptionId, webfolderId, dictationFilePath);
            return new CacheItemInfoWithoutId(Path.GetFileName(dictationFilePath), relativeHierarchy, webfolderId, currentSubscriptionId);
        }

        /// <summary>
        /// Appends xml extension to the file path.
        /// If the file path already has xml extension, then it will be not appended one more time. 
        /// </summary>
        /// <param name="dictationFilePath">The file path where the xml extension is going to be added.</param>
        /// <returns>The dictationFilePath with xml extension.</returns>
        public virtual string GetXMLFileNameForDictation(string dictationFilePath)
        {
            Trace.LogEnter("WebDriveUtility", "GetXMLFileNameForDictation", "{0}", dictationFilePath);
            return dictationFilePath.EndsWith(".xml") ? dictationFilePath : (dictationFilePath + ".xml");
        }


        /// <summary>
        /// Remove '.xml' extension if the dictation has one.
        /// If not returns the dictationFilePath.
        /// </summary>
        /// <param name="dictationFilePath">The file path where the .xml extension is going to be removed from.</param>
        /// <returns>The dictationFilePath without xml extension.</returns>
        public virtual string GetAudioFileNameForDictation(string dictationFilePath)
        {
            Trace.LogEnter("WebDriveUtility", "GetAudioFileNameForDictation", "{0}", dictationFilePath);

            return !dictationFilePath.EndsWith(".xml")? dictationFilePath: DirectoryHelper.getFullFileNameWithoutExtension(dictationFilePath);
        }

        /// <summary>
        /// Gets a proper cased version of the passed in dictationFilePath using properly cased path from the first passed in cache item.
        /// This prevents issues arriving with passed in dictationFilePath as some applications .tolower() all paths.
        /// </summary>
        /// <param name="dictationFilePath">Full local path to dictation file (must be in a style that maches one for a local dictation because GALNENIAControl LocalDicatation aware patterns are probably in use)</param>
        /// <param name="dictationCacheItems"></param>
        /// <param name="webDriveViewBase">IWebDriveViewBase implementation (in GALNENIAControl).</param>
        /// <returns>Properly cased full local path to dictation file for use by GALNENIAControl LocalDicatation aware patterns</returns>
        public virtual string GetProperlyCasedDictationFilePath(string dictationFilePath, CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase webDriveViewBase)
        {
            Trace.LogEnter("WebDriveUtility", "GetProperlyCasedDictationFilePath", "{0}", dictationFilePath);
            if (dictationCacheItems == null || dictationCacheItems.Length == 0)
            {
                throw new ArgumentOutOfRangeException("There are no cache items for this dictation.");
            }
            return Path.Combine(GetLocalPathForWebfolderId(webDriveViewBase.SubscriptionId, dictationCacheItems[0].WebDriveFolderId), dictationCacheItems[0].Hierarchy, Path.GetFileName(dictationFilePath));
        }
    }
}
