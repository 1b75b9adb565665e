using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpExec.WebDrive.Client
{
    /// <summary>
    /// WebDriveUtility part containing helper methods.
    /// </summary>
    public partial class WebDriveUtility
    {
        /// <summary>
        /// Exception catch helper method to check if the exception is caused by expired <see cref="StorageCredentialsSharedAccessSignature"/> and still renewable.
        /// </summary>
        /// <param name="ex">The inner exception that caused the original <see cref="StorageException"/>.</param>
        /// <returns>True if the exception was caused by <see cref="StorageCredentialsSharedAccessSignature"/> being renewable and returning false 
        /// because it expired, otherwise false.</returns>
        virtual internal bool IsSharedAccessSignatureExpiredException(Exception ex)
        {
            Trace.LogEnter("WebDriveUtility", "IsSharedAccessSignatureExpiredException");

            if (ex is StorageException)
            {
                StorageException sEx = (StorageException)ex;
                if (sEx.RequestInformation != null && sEx.RequestInformation.ExtendedErrorInformation != null && sEx.RequestInformation.ExtendedErrorInformation.ErrorCode == "AuthenticationFailed")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a path is a WebDriveView path.
        /// </summary>
        /// <param name="path">The path to check.</param>
        /// <returns>True if it is a LocalDictations WebDrive path, otherwise false.</returns>
        virtual public bool IsWebDrivePath(string path)
        {
            Trace.LogEnter("WebDriveUtility", "IsWebDrivePath", "{0}", path);
            path = path.ToLower();
            return path.StartsWith(ObjectFactory.GetInstance<LocalCacheFolderPathProvider>().GetLocalCacheDictationsRootFolder().ToLower());
        }

        /// <summary>
        /// Checks if any of the passed in paths are a WebDriveView path.
        /// </summary>
        /// <param name="paths">The path/s to check.</param>
        /// <returns>True if at least one of the provided paths is a WebDriveView path, otherwise false.</returns>
        virtual public bool IsAnyWebDrivePath(string[] paths)
        {
            Trace.LogEnter("WebDriveUtility", "IsAnyWebDrivePath");
            foreach (string path in paths)
            {
                if (IsWebDrivePath(path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the Webfolder ID for the WebDrive folder where the dictation is positioned in.
        /// </summary>
        /// <param name="dictationFilePath">The dictation path which is used to parse the Webfolder ID.</param>
        /// <returns>The Webfolder ID for the WebDrive folder where the dictation is positioned in.</returns>
        virtual public Guid GetWebfolderId(string dictationFilePath)
        {
            Trace.LogEnter("WebDriveUtility", "GetWebfolderId", "{0}", dictationFilePath);
            Guid webdriveFolderID = Guid.Empty;
            try
            {
                if (IsWebDrivePath(dictationFilePath))
                {
                    int webDriveFolderIdStart = dictationFilePath.IndexOf(LocalCacheFolderPathProvider.WEBDRIVE_DICTATIONS_SUBPATH, StringComparison.InvariantCultureIgnoreCase);
                    if (webDriveFolderIdStart > -1)
                    {
                        string tempPath = dictationFilePath.Substring(webDriveFolderIdStart + LocalCacheFolderPathProvider.WEBDRIVE_DICTATIONS_SUBPATH.Length);
                        tempPath = tempPath.TrimStart(Path.DirectorySeparatorChar);
                        if (!string.IsNullOrEmpty(tempPath))
                        {
                            string[] tempPathArray = tempPath.Split(Path.DirectorySeparatorChar);
                            if (tempPathArray.Length > 1)
                            {
                                tempPath = tempPathArray[1];
                                Guid.TryParse(tempPath, out webdriveFolderID);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Trace.LogError(string.Format("Error when getting SELiveFodlerID from path {0}", dictationFilePath), ex);
            }
            return webdriveFolderID;
        }

        virtual public string ConstructSubfolderHierarchy(int subscriptionId, Guid seLiveFolderID, string dictationFilePath)
        {
            Trace.LogEnter("WebDriveUtility", "ConstructSubfolderHierarchy", "{0}", dictationFilePath);
            string dictationSeLiveFolderRoot = GetLocalPathForWebfolderId(subscriptionId, seLiveFolderID);
            if (dictationSeLiveFolderRoot == null)
            {
                throw new WebDriveFolderNotFoundException(string.Format("No SE Live folder with ID {0} was found.", seLiveFolderID));
            }
            string dictationSeLiveFolderRootResolved = DirectoryHelper.resolvePath(dictationSeLiveFolderRoot);

            string relativeHierarchy = DirectoryHelper.addMissingBackslash(Path.GetDirectoryName(dictationFilePath));
            string tempContainerPath = string.Empty;
            try
            {
                tempContainerPath = relativeHierarchy.Remove(0, dictationSeLiveFolderRootResolved.Length).Trim('\\', '/');
            }
            catch
            {

            }
            return tempContainerPath;
        }

        /// <summary>
        /// Gets the full local path for the webfolderId.
        /// </summary>
        /// <param name="subscriptionId">The subscription the folder belongs to.</param>
        /// <param name="seLiveFolderID">The webfolderId for which we construct the path.</param>
        /// <returns>Full local path for the webfolderId.</returns>
        virtual public string GetLocalPathForWebfolderId(int subscriptionId, Guid seLiveFolderID)
        {
            Trace.LogEnter("WebDriveUtility", "GetLocalPathForWebfolderId", "{0}", seLiveFolderID);
            return ObjectFactory.GetInstance<LocalCacheFolderPathProvider>().GetLocalCacheDictationsFolderForSubscriptionIDFolderId(subscriptionId, seLiveFolderID);
        }

        /// <summary>
        /// Refresh the Target dictation folder if there is any tag missing like ".ddt.mp3.idx.xml" only ".ddt" tag is there in the folder avoid copy/move issue in a race cond
        /// </summary>
        /// <param name="sourceDictationFilePath">Arguments for source dictation</param>
        /// <param name="targetDictationFilePath">Arguments for target dictation</param>
        /// <param name="sourceDictationCacheItems">The file cache items of source dictation</param>
        /// <param name="targetDictationCacheItems">The file cache items of target dictation</param> 
        /// <param name="webDriveViewBase">View implementation providing various information about WebDrive interface</param>
        virtual public void RefreshTargetDictationIfNeeded(CacheItemInfoWithHash[] sourceDictationCacheItems, string targetDictationFilePath, ref CacheItemInfoWithHash[] targetDictationCacheItems, IWebDriveViewBase webDriveViewBase)
        {
            // Copy/move issue when copy/moving quickly - target material
            // we should check whether the target folder is refreshed or not.
            if (targetDictationCacheItems.Length < sourceDictationCacheItems.Length && targetDictationCacheItems.Length == 1)
            {
                var connectionManager = ObjectFactory.GetInstance<ConnectionManager>();
                if (connectionManager.IsOffline)
                {
                    throw new OfflineModeException();
                }
                ObtainMissingDictationFiles(targetDictationFilePath, webDriveViewBase, true);
                var mainController = ObjectFactory.GetInstance<MainController>();
                targetDictationCacheItems = mainController.CreateCacheItemsOfDictation(targetDictationFilePath, webDriveViewBase,
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document); // refresh target items.
            }
        }

        /// <summary>
        /// Adds new attached media file cache item into dictation cache items.
        /// If dictation cache items already contain media cache item this one removes it from the array and appends the new one
        /// and returns array with new item and without old item.
        /// </summary>
        /// <param name="dictationCacheItems">Cache items that represent files inside the dictation.</param>
        /// <param name="newAttachedDocCacheItem">The new attached media file cache item</param>
        /// <returns>Array of cache items where old attached media file item is removed, and new attached media file item is added.</returns>
        public virtual CacheItemInfoWithHash[] AddNewOrReplaceExistingAttachedDocCacheItem(CacheItemInfoWithHash[] dictationCacheItems, CacheItemInfoWithHash newAttachedDocCacheItem)
        {
            // remove existing item from list
            List<CacheItemInfoWithHash> dictationCacheItemsList = dictationCacheItems.ToList();
            CacheItemInfoWithHash existingAttachedDocCacheItem = dictationCacheItems.SingleOrDefault(
                x => !x.FileName.EndsWith(".xml") && !ExtensionConstants.fileHasMediaExtension(x.FileName) // find another file that is not .xml and not media
                );


            if (existingAttachedDocCacheItem != null) // if some file was found
            {
                newAttachedDocCacheItem.DictationId = existingAttachedDocCacheItem.DictationId;
                dictationCacheItemsList.Remove(existingAttachedDocCacheItem); // then remove it and then add new document into the list of cache items
            }
            dictationCacheItemsList.Add(newAttachedDocCacheItem);

            // return as array
            return dictationCacheItemsList.ToArray();
        }

        /// <summary>
        /// Determines whether the current dictation (audio file) is corrupted. This is known by the conditions below:
        /// No file to download.
        /// Only audio file to be deleted.
        /// </summary>
        /// <param name="filesToDownload">Array of files to be downloaded sent from Web API.</param>
        /// <param name="filesToDelete">Array of files to be deleted sent from Web API.</param>
        /// <returns>True if the current dictation (audio file) is corrupted, otherwise false.</returns>
        public virtual bool IsDictationCorrupt(WebDriveFileInfoWithDictationId[] filesToDownload, WebDriveFileInfoWithHash[] filesToDelete)
        {
            // It is confirmed with Web API that if the server sends one file to delete which is an audio file, and no files to download, the dictation 
            // is corrupted, because an xml file is always needed for a dictation to exist. That's how we consider that the audio file is corrupted.
            if (filesToDelete != null && filesToDelete.Length == 1
                && !filesToDelete[0].Name.EndsWith(".xml")
                && !ExtensionConstants.fileHasMediaExtension(filesToDelete[0].Name)
                && filesToDownload != null && filesToDownload.Length == 0)
            {
                return true;
            }

            return false;
        }
    }
}
