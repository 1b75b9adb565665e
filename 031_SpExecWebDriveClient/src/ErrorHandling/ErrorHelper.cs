/*
 * Recovers from a failed upload or synchronization by inspecting the server fault carried as the
 * inner exception of a SynchronizeFromClientException and choosing a local response for the
 * dictation whose cache items it lists. Each public entry point turns those items into
 * CacheItemInfoWithHash values and then branches on the fault type. Depending on the fault, the
 * code takes the server copy through DictationConflictResolver, saves the local copy as a new
 * dictation, finalizes or undoes pending cache operations, resynchronizes from the server, or
 * exports locally. Shared helpers build the download and delete lists for the resolver, and a
 * corruption check runs before the resolver. The original exception is rethrown at the end unless
 * a branch returns early, and IsSilent marks the cases that were already handled.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Repositories;

namespace SpExec.WebDrive.Client.ErrorHandling
{
    /// <summary>
    /// Stateless helper whose members are all virtual. Every collaborator is resolved through
    /// ObjectFactory at the point of use, so it holds no fields and calls may come in any order.
    /// </summary>
    public class ErrorHelper
    {
        /// <summary>
        /// Takes the server version without asking the user. It always ends by rethrowing ex,
        /// except in the already-exists case with a client-side copy, which returns after saving
        /// the dictation as new.
        /// </summary>
        public virtual void TakeServerVersion(Exception ex, IWebDriveViewBase commonWebDriveView)
        {
            Trace.LogEnter("ErrorHelper", "TakeServerVersion");
            // Exceptions of another type, or with no inner fault, skip every branch and go
            // straight to the rethrow at the end.
            if (ex is SynchronizeFromClientException && ex.InnerException != null)
            {
                // Flattens each change record to its CacheItemInfoWithHash. The later steps use
                // this array to find the web folder, the .xml item and the dictation id.
                var dictationCacheItems = ((SynchronizeFromClientException) ex).DictationCacheItemChanges.Select(dictCacheItem => dictCacheItem.CacheItemInfoWithHash).ToArray();

                if (ex.InnerException is FaultException<DictationChangedOnServerFault> ||
                    ex.InnerException is FaultException<DictationDeletedOnServerFault>)
                {
                    // Passes the outer exception. The helper itself reads ex.InnerException, so
                    // the fault must stay wrapped here.
                    CollectDictationConflictResolveInfoAndTakeServerVersion(ex, dictationCacheItems, commonWebDriveView);
                }
                else if (ex.InnerException is FaultException<DictationFileAlreadyExistsFault>)
                {
                    // When the server made the copy itself, the local pending operations are
                    // rolled back. Otherwise the local copy is saved as a new dictation.
                    if (((FaultException<DictationFileAlreadyExistsFault>) ex.InnerException).Detail
                        .IsServerSideCopy)
                    {
                        ObjectFactory.GetInstance<LocalCacheHelper>().UndoPendingCacheOperationOfDictation(dictationCacheItems);
                    }
                    else
                    {
                        // canAbort is false, so the user is not offered an abort. The method
                        // returns here without rethrowing, and the bool result is ignored.
                        HandleAlreadyExistingDictationError(dictationCacheItems, commonWebDriveView, canAbort: false);
                        return;
                    }
                }
                else if (ex.InnerException is FaultException<SubscriptionSuspendedFault> ||
                         ex.InnerException is FaultException<AccountSuspendedTooManyDevicesFault>)
                {
                    // Pending operations are finalized first, then every file kind (xml, audio and
                    // document) is pulled from the server to overwrite the local state.
                    ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);
                    ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeDictationFromServer(dictationCacheItems, commonWebDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
                }
                else if (ex.InnerException is FaultException<FolderNotFoundFault> ||
                         ex.InnerException is FaultException<DictationFileNotFoundFault>)
                {
                    // The target folder or file no longer exists on the server, so the pending
                    // cache operations are finalized and nothing is downloaded.
                    ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);
                }
                else if (ex.InnerException is FaultException<MainDocumentNotFoundFault>)
                {
                    HandleMainDocumentNotFoundFault(ex, dictationCacheItems, commonWebDriveView);
                }
            }
            // Reached for every handled fault apart from the early return above, and for
            // unrecognized exceptions, so callers still see the failure.
            throw ex;
        }

        /// <summary>
        /// Upload variant of TakeServerVersion that asks the user through EventManager events. Its
        /// bool result comes only from the already-exists branch. Every other path ends in a throw,
        /// and IsSilent tells whether that throw was already dealt with.
        /// </summary>
        public virtual bool HandleUploadDictationError(Exception ex, IWebDriveViewBase commonWebDriveView, bool canExportLocally = true, bool canAbortAlreadyExistsConflict = false)
        {
            Trace.LogEnter("ErrorHelper", "HandleUploadDictationError");
            if (ex is SynchronizeFromClientException && ex.InnerException != null)
            {
                // Only connection loss while recovering is translated. Any other exception raised
                // by a handler escapes unchanged and replaces ex.
                try
                {
                    var dictationCacheItems = ((SynchronizeFromClientException)ex).DictationCacheItemChanges.Select(dictCacheItem => dictCacheItem.CacheItemInfoWithHash).ToArray();

                    if (ex.InnerException is FaultException<DictationChangedOnServerFault> ||
                        ex.InnerException is FaultException<DictationDeletedOnServerFault>)
                    {
                        Guid webFolderId;
                        WebDriveFileInfoWithDictationId[] filesToDownload;
                        WebDriveFileInfoWithHash[] filesToDelete;
                        // Receives ex.InnerException, the fault itself.
                        // CollectDictationConflictResolveInfoAndTakeServerVersion instead expects
                        // the wrapper.
                        CollectDictationConflictResolveInfo(ex.InnerException, dictationCacheItems, out webFolderId, out filesToDownload,
                            out filesToDelete);
                        // If the server copy is corrupt, this call throws. The resolver and the
                        // user prompt below are then never reached.
                        CheckForCorruptedDictation(dictationCacheItems, filesToDownload, filesToDelete, commonWebDriveView);

                        // The resolver is built before the user is asked, so both outcomes of the
                        // prompt below can use it.
                        var dictationConflictResolver = ObjectFactory.GetInstance<DictationConflictResolver>(dictationCacheItems,
                            webFolderId, filesToDownload, filesToDelete, commonWebDriveView);

                        // The local path is resolved from the cache items and is what the prompt
                        // shows the user.
                        string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                        // canExportLocally is passed through to the event, and the returned choice
                        // selects the resolver action.
                        var dictationConflictResolveType = commonWebDriveView.EventManager.FireDictationChangedErrorOccuredEvent(dictationPathName, canExportLocally);
                        switch (dictationConflictResolveType)
                        {
                            case DictationConflictResolveType.SaveAsNewDictation:
                                // Passes false for the second argument, whereas
                                // HandleAlreadyExistingDictationError passes true for the same
                                // call.
                                dictationConflictResolver.SaveAsNewDictation(commonWebDriveView.DictationFileSpec, false);
                                break;
                            case DictationConflictResolveType.TakeServerVersion:
                            // Both server-version choices share the same resolver call.
                            case DictationConflictResolveType.TakeServerVersionInMeanwhile:
                                dictationConflictResolver.TakeServerVersion();
                                break;
                            default:
                                // Any other choice throws before IsSilent is set, so this
                                // exception replaces the original one.
                                throw new Exception("Unknown DictationConflictResolveType");
                        }

                        ((SynchronizeFromClientException)ex).IsSilent = true;
                    }
                    else if (ex.InnerException is FaultException<DictationFileAlreadyExistsFault>)
                    {
                        // As in TakeServerVersion, a server-side copy only undoes the pending
                        // local operations and then falls through to the rethrow.
                        if (((FaultException<DictationFileAlreadyExistsFault>)ex.InnerException).Detail.IsServerSideCopy)
                        {
                            ObjectFactory.GetInstance<LocalCacheHelper>().UndoPendingCacheOperationOfDictation(dictationCacheItems);
                        }
                        else
                        {
                            // The caller decides whether the user may abort. The result of the
                            // prompt is returned directly and ex is not rethrown.
                            return HandleAlreadyExistingDictationError(dictationCacheItems, commonWebDriveView, canAbortAlreadyExistsConflict);
                        }
                    }
                    else if (ex.InnerException is FaultException<SubscriptionSuspendedFault> ||
                             ex.InnerException is FaultException<AccountSuspendedTooManyDevicesFault>)
                    {
                        string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                        // A false answer from the event resynchronizes the dictation from the
                        // server. A true answer switches WebDrive off instead. Both outcomes mark
                        // the exception silent.
                        if (!commonWebDriveView.EventManager.FireSubscriptionSuspendedErrorOccuredEvent(dictationPathName))
                        {
                            ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);
                            ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeDictationFromServer(dictationCacheItems, commonWebDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
                        }
                        else
                        {
                            commonWebDriveView.SwitchOffWebDrive();
                        }
                        ((SynchronizeFromClientException)ex).IsSilent = true;
                    }
                    else if (ex.InnerException is FaultException<SubscriptionCanceledFault>)
                    {
                        // Settings are cleared and the upload queue restarted before the user is
                        // told and before the cache is finalized.
                        commonWebDriveView.DeleteNonProxySettingsAndRestartUploadQueue();

                        string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                        // The event receives the account id carried in the fault detail along with
                        // the local path.
                        commonWebDriveView.EventManager.FireSubscriptionCanceledErrorOccuredEvent(dictationPathName, ((FaultException<SubscriptionCanceledFault>)ex.InnerException).Detail.AccountID);

                        ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);
                        ((SynchronizeFromClientException)ex).IsSilent = true;
                    }
                    else if (ex.InnerException is FaultException<FolderNotFoundFault> ||
                             ex.InnerException is FaultException<DictationFileNotFoundFault>)
                    {
                        // Cache operations are always finalized here. The exception becomes silent
                        // only when local export is allowed and performed; otherwise it propagates
                        // normally.
                        ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);
                        if (canExportLocally)
                        {
                            commonWebDriveView.ExportDictationLocally();
                            ((SynchronizeFromClientException)ex).IsSilent = true;
                        }
                    }
                    else if (ex.InnerException is FaultException<MainDocumentNotFoundFault>)
                    {
                        // Not marked silent, so after recovery the exception still reaches the
                        // caller.
                        HandleMainDocumentNotFoundFault(ex, dictationCacheItems, commonWebDriveView);
                    }
                    else if (ex.InnerException is FaultException<UnexpectedFault>)
                    {
                        // The generic detail from the fault is completed with the local path
                        // before the event fires.
                        var genericFaultDetail = CollectGenericFaultDetail(ex.InnerException);
                        genericFaultDetail.DictationFilePath = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                        commonWebDriveView.EventManager.FireGenericErrorOccuredEvent(genericFaultDetail);

                        // After the user is informed, the server version is taken, just as for a
                        // changed-on-server fault in TakeServerVersion.
                        CollectDictationConflictResolveInfoAndTakeServerVersion(ex, dictationCacheItems, commonWebDriveView);
                        ((SynchronizeFromClientException)ex).IsSilent = true;
                    }
                    else if (ex.InnerException is FileNotFoundException)
                    {
                        // The local file is missing, so the pending cache operations are undone.
                        ObjectFactory.GetInstance<LocalCacheHelper>().UndoPendingCacheOperationOfDictation(dictationCacheItems);
                        string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                        // GetDictationFilePathFromCacheItems falls back to the .xml file name when
                        // the extensionless file is absent. For an item named rec.wav.xml, a
                        // missing rec.wav yields rec.wav.xml, which skips both the export and the
                        // delete.
                        if (!dictationPathName.EndsWith(".xml") && canExportLocally)
                        {
                            commonWebDriveView.ExportDictationLocally();
                            DirectoryHelper.deleteFileSafe(dictationPathName);
                        }
                        ((SynchronizeFromClientException)ex).IsSilent = true;
                    }
                }
                catch (EndpointNotFoundException)
                {
                    // Rewraps with a fixed message, but keeps the server fault (ex.InnerException)
                    // as the inner exception rather than the caught one.
                    throw new EndpointNotFoundException("Lost connection during refreshing the dictation file from SpeechDrive.", ex.InnerException);
                }
                catch (TimeoutException)
                {
                    throw new TimeoutException("Lost connection during refreshing the dictation file from SpeechDrive.", ex.InnerException);
                }
            }
            throw ex;
        }

        /// <summary>
        /// Builds the local path of the dictation from the web folder path, the .xml item's
        /// Hierarchy, and its file name.
        /// </summary>
        public virtual string GetDictationFilePathFromCacheItems(CacheItemInfo[] dictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            Trace.LogEnter("ErrorHelper", "GetDictationFilePathFromCacheItems");
            var webFolderId = ObjectFactory.GetInstance<LocalCacheHelper>().GetWebfolderIdForDictation(dictationCacheItems);
            string localPathForWebfolderId = ObjectFactory.GetInstance<WebDriveUtility>().GetLocalPathForWebfolderId(commonWebDriveView.SubscriptionId, webFolderId);

            // Requires exactly one item whose extension is .xml, compared case-insensitively. With
            // more than one, SingleOrDefault throws; with none, cacheItemInfo is null for the next
            // line.
            var cacheItemInfo = dictationCacheItems.SingleOrDefault(item => string.Compare(Path.GetExtension(item.FileName), ".xml", true) == 0);
            // First tries the .xml name with its last extension stripped. For example, rec.wav.xml
            // becomes rec.wav.
            string dictationPathName = Path.Combine(localPathForWebfolderId, cacheItemInfo.Hierarchy, Path.GetFileNameWithoutExtension(cacheItemInfo.FileName));
            if (!ObjectFactory.GetInstance<IOOperation>().FileExists(dictationPathName))
            {
                // Falls back to the .xml file itself when the stripped name does not exist on
                // disk.
                dictationPathName = Path.Combine(localPathForWebfolderId, cacheItemInfo.Hierarchy, cacheItemInfo.FileName);
            }
            return dictationPathName;
        }

        /// <summary>
        /// Returns false when the event declines without touching anything. Otherwise it saves the
        /// local copy as a new dictation and returns true.
        /// </summary>
        public virtual bool HandleAlreadyExistingDictationError(CacheItemInfo[] dictationCacheItems, IWebDriveViewBase commonWebDriveView, bool canAbort)
        {
            Trace.LogEnter("ErrorHelper", "HandleAlreadyExistingDictationError");
            string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
            if (!commonWebDriveView.EventManager.FirePreviewDictationAlreadyExistsErrorOccuredEvent(dictationPathName, canAbort))
                return false;

            var webFolderId = ObjectFactory.GetInstance<LocalCacheHelper>().GetWebfolderIdForDictation(dictationCacheItems);
            // No download or delete lists are given, because the server copy is not merged. Only a
            // save as new is performed.
            ObjectFactory.GetInstance<DictationConflictResolver>(dictationCacheItems, webFolderId, null, null, commonWebDriveView)
                        .SaveAsNewDictation(commonWebDriveView.DictationFileSpec, true);

            return true;
        }

        /// <summary>
        /// Schedules every cached file of the dictation for deletion through a server
        /// synchronization with no downloads. It resolves the web folder from the same cache items.
        /// </summary>
        public virtual void DeleteDictationFiles(CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            var filesToDelete = dictationCacheItems.Select(dictCacheItem =>
                new WebDriveFileInfoWithHash
                {
                    Name = dictCacheItem.FileName,
                    Hierarchy = dictCacheItem.Hierarchy,
                    Hash = dictCacheItem.Hash
                })
                .ToArray();
            var webFolderId = ObjectFactory.GetInstance<LocalCacheHelper>().GetWebfolderIdForDictation(dictationCacheItems);
            ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeDictationFilesFromServer(null, filesToDelete, webFolderId, commonWebDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
        }

        /// <summary>
        /// Expects the fault itself, not the wrapper. The web folder defaults to the one in the
        /// local cache and both lists default to null. For fault types not listed here, those
        /// defaults are returned as they are.
        /// </summary>
        public virtual void CollectDictationConflictResolveInfo(
            Exception ex,
            CacheItemInfoWithHash[] dictationCacheItems,
            out Guid webFolderId,
            out WebDriveFileInfoWithDictationId[] filesToDownload,
            out WebDriveFileInfoWithHash[] filesToDelete)
        {
            webFolderId = ObjectFactory.GetInstance<LocalCacheHelper>().GetWebfolderIdForDictation(dictationCacheItems);
            filesToDownload = null;
            filesToDelete = null;

            if (ex is FaultException<DictationChangedOnServerFault>)
            {
                var dictationChangedOnServerFault = ex as FaultException<DictationChangedOnServerFault>;
                if (dictationChangedOnServerFault != null && dictationChangedOnServerFault.Detail != null)
                {
                    filesToDownload = dictationChangedOnServerFault
                                    .Detail
                                    .FilesChangedOnServer
                                    .Select(fileToDownload =>
                                            new WebDriveFileInfoWithDictationId
                                            {
                                                Name = fileToDownload.Name,
                                                Hierarchy = fileToDownload.Hierarchy,
                                                Hash = fileToDownload.Hash,
                                                DictationId = fileToDownload.Name.EndsWith(".xml") ?
                                                                dictationChangedOnServerFault.Detail.DictationId :
                                                                Guid.NewGuid()
                                            })
                                    .ToArray();
                    // Files removed on the server are passed through unchanged, and the fault's
                    // FolderId replaces the locally cached web folder id.
                    filesToDelete = dictationChangedOnServerFault.Detail.FilesDeletedOnServer;
                    webFolderId = dictationChangedOnServerFault.Detail.FolderId;
                }
            }
            else if (ex is FaultException<DictationDeletedOnServerFault>)
            {
                // The whole dictation is gone on the server, so every local item is scheduled for
                // deletion and nothing is downloaded.
                filesToDelete = dictationCacheItems.Select(dictCacheItem =>
                                                    new WebDriveFileInfoWithHash
                                                    {
                                                        Name = dictCacheItem.FileName,
                                                        Hierarchy = dictCacheItem.Hierarchy,
                                                        Hash = dictCacheItem.Hash
                                                    })
                                            .ToArray();
            }
            else if (ex is FaultException<MainDocumentNotFoundFault>)
            {
                var mainDocumentNotFoundFault = ex as FaultException<MainDocumentNotFoundFault>;
                if (mainDocumentNotFoundFault != null && mainDocumentNotFoundFault.Detail != null)
                {
                    // Builds the download list in the same way as for a changed dictation.
                    // filesToDelete stays null and the local web folder id is kept.
                    filesToDownload = mainDocumentNotFoundFault
                                    .Detail
                                    .FilesChangedOnServer
                                    .Select(fileToDownload =>
                                            new WebDriveFileInfoWithDictationId
                                            {
                                                Name = fileToDownload.Name,
                                                Hierarchy = fileToDownload.Hierarchy,
                                                Hash = fileToDownload.Hash,
                                                DictationId = fileToDownload.Name.EndsWith(".xml") ?
                                                                mainDocumentNotFoundFault.Detail.DictationId :
                                                                Guid.NewGuid()
                                            })
                                    .ToArray();
                }
            }
        }

        /// <summary>
        /// Expects the wrapping exception and hands its inner fault on. The corruption check may
        /// throw before the resolver takes the server version.
        /// </summary>
        public virtual void CollectDictationConflictResolveInfoAndTakeServerVersion(Exception ex, CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            Trace.LogEnter("ErrorHelper", "CollectDictationConflictResolveInfoAndTakeServerVersion");
            Guid webFolderId = Guid.Empty;
            WebDriveFileInfoWithDictationId[] filesToDownload = null;
            WebDriveFileInfoWithHash[] filesToDelete = null;
            CollectDictationConflictResolveInfo(ex.InnerException, dictationCacheItems, out webFolderId, out filesToDownload, out filesToDelete);
            CheckForCorruptedDictation(dictationCacheItems, filesToDownload, filesToDelete, commonWebDriveView);
            ObjectFactory.GetInstance<DictationConflictResolver>(dictationCacheItems, webFolderId, filesToDownload, filesToDelete, commonWebDriveView).TakeServerVersion();
        }

        /// <summary>
        /// Acts only when WebDriveUtility reports the server lists as corrupt and exactly one .xml
        /// item exists. Every path that acts re-uploads the dictation and then throws, so callers
        /// never continue to the resolver.
        /// </summary>
        public virtual void CheckForCorruptedDictation(
            CacheItemInfoWithHash[] dictationCacheItems,
            WebDriveFileInfoWithDictationId[] filesToDownload,
            WebDriveFileInfoWithHash[] filesToDelete,
            IWebDriveViewBase commonWebDriveView)
        {
            try
            {
                if (ObjectFactory.GetInstance<WebDriveUtility>().IsDictationCorrupt(filesToDownload, filesToDelete))
                {
                    // EndsWith is used here, unlike the extension comparison in
                    // GetDictationFilePathFromCacheItems. More than one match makes
                    // SingleOrDefault throw.
                    var modifiedXml = dictationCacheItems.SingleOrDefault(x => x.FileName.EndsWith(".xml"));
                    if (modifiedXml != null)
                    {
                        CacheItemInfoWithHash oldXml = null;
                        try
                        {
                            // A failed lookup is swallowed and leaves oldXml null, which selects
                            // the non-rename path below.
                            oldXml = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetOldCacheItemBeforeUpdate(dictationCacheItems.GetDictationId());
                        }
                        catch
                        { }

                        // The rename path is taken only when the cached file name before the
                        // update differs from the current .xml name, ignoring case.
                        if (oldXml != null && !StringHelper.compare(oldXml.FileName, modifiedXml.FileName, true))
                        {
                            // Rollback operations involving rename. Update local cache accordingly.
                            ObjectFactory.GetInstance<LocalCacheHelper>().FinalizeCachedOperations(dictationCacheItems);

                            // update DictationIds so these operations will be processed in next upload process from the queue
                            dictationCacheItems.ToList().ForEach(x => x.DictationId = Guid.NewGuid());

                            // Re-enqueues the dictation items under their new ids before the error
                            // is raised.
                            ObjectFactory.GetInstance<MainController>().UploadDictation(dictationCacheItems, commonWebDriveView, false);

                            string oldFileName = Path.GetFileNameWithoutExtension(oldXml.FileName);
                            string newFileName = Path.GetFileNameWithoutExtension(modifiedXml.FileName);

                            // The message shows both names without their extensions, for example
                            // rec1 and rec2 for rec1.xml and rec2.xml.
                            throw new Exception(string.Format(Resources.ErrorRenameWasNotDoneProperly, oldFileName, newFileName));
                        }

                        // Non-rename path: the pending local operations are undone before the
                        // cache entry is removed.
                        ObjectFactory.GetInstance<LocalCacheHelper>().UndoPendingCacheOperationOfDictation(dictationCacheItems);

                        // Picks the single item that is neither .xml nor has a media extension. It
                        // may be null if none exists, and more than one match throws.
                        var localAudio = dictationCacheItems.SingleOrDefault(x => !x.FileName.EndsWith(".xml") &&
                                                                     !ExtensionConstants.fileHasMediaExtension(x.FileName));
                        ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>()
                                                     .DeleteCacheItem(new Guid?(dictationCacheItems.GetDictationId()), localAudio);
                        ObjectFactory.GetInstance<MainController>().UploadDictation(dictationCacheItems, commonWebDriveView, false);
                        // Re-uploads first, then throws a generic error so the caller stops its
                        // conflict handling.
                        throw new Exception(Resources.ErrorUnknownError);
                    }
                }
            }
            catch
            {
                // Every exception from the try block, including the two raised on purpose, is
                // logged with this text and then rethrown unchanged.
                Trace.LogError("Corrupt dictation was found on server, but SE resolved it.");
                throw;
            }
        }

        /// <summary>
        /// Takes the server version first. It then re-reads the dictation's cache items from the
        /// local cache using the fault's DictationId instead of reusing the array passed in, clears
        /// the attached document at that path, and uploads again.
        /// </summary>
        public virtual void HandleMainDocumentNotFoundFault(Exception ex, CacheItemInfoWithHash[] dictationCacheItems, IWebDriveViewBase commonWebDriveView)
        {
            Trace.LogEnter("ErrorHelper", "HandleMainDocumentNotFoundFault");
            CollectDictationConflictResolveInfoAndTakeServerVersion(ex, dictationCacheItems, commonWebDriveView);
            var mainDocumentNotFoundFault = ex.InnerException as FaultException<MainDocumentNotFoundFault>;
            if (mainDocumentNotFoundFault != null && mainDocumentNotFoundFault.Detail != null)
            {
                Guid dictationId = mainDocumentNotFoundFault.Detail.DictationId;
                dictationCacheItems = ObjectFactory.GetInstance<LocalCacheHelper>().GetCacheItemsOfDictation(dictationId).Select(dictCacheItem => dictCacheItem.CacheItemInfoWithHash).ToArray();
                string dictationPathName = GetDictationFilePathFromCacheItems(dictationCacheItems, commonWebDriveView);
                commonWebDriveView.ClearAttachedDocument(dictationPathName);
                ObjectFactory.GetInstance<MainController>().UploadDictation(dictationCacheItems, commonWebDriveView, false);
            }
        }

        /// <summary>
        /// For an UnexpectedFault, copies its help reference and actions and keeps the fault as
        /// Exception. For anything else it returns an empty detail.
        /// </summary>
        public virtual GenericFaultDetail CollectGenericFaultDetail(Exception ex)
        {
            if (ex is FaultException<UnexpectedFault>)
            {
                var detail = ex as FaultException<UnexpectedFault>;
                return new GenericFaultDetail
                       {
                           Exception = detail,
                           HelpReference = detail.Detail.HelpReference,
                           ActionsToProvide = detail.Detail.ActionsToProvide
                       };
            }
            return new GenericFaultDetail();
        }
    }
}
