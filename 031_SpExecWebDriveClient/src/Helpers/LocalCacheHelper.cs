/*
 * Wraps the local cache repository for dictations, where a dictation is a group of cache items and
 * at most one of them is the .xml item that carries its dictation id. No state is held between
 * calls: each method gets the repository, the WebDriveUtility or the IOOperation from
 * ObjectFactory when it needs them. Query methods check a dictation's pending operations, its
 * shared web folder and its XML item. Other methods pair disk changes (download, delete, removing
 * empty subfolders) with the matching cache registration. UpdateDictationInLocalCache compares
 * files on disk with the stored entries, and the rest wrap the upload queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SpExec.WebDrive.LocalCache.Model;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Exceptions;
using SpExec.WebDrive.LocalCache.Repositories;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Controllers;

using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;


namespace SpExec.WebDrive.Client.Helpers
{
		public class LocalCacheHelper
		{

				/// <summary>
				/// Gets the dictation id from the items. If that step throws ArgumentException, the
				/// id stays null and the repository still runs the pending operations of the items.
				/// Any other exception from GetDictationId propagates.
				/// </summary>
				public virtual void FinalizeCachedOperations(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "FinalizeCachedOperations");

						Guid? dictationId = null;
						try
						{
								dictationId = dictationCacheItems.GetDictationId();
						//...ignore if dictation id cannot be resolved, or is empty

						}
						catch (System.ArgumentException)
						{

						}

						ObjectFactory
								.GetInstance<ILocalCacheRepository, LocalCacheRepository>()
								.ExecuteCacheItemOperation(dictationId, dictationCacheItems);
				}

				/// <summary>
				/// True when every item found in the cache has the New operation. Items that are
				/// not in the cache are skipped, so an empty array, or one with no cached items,
				/// also returns true. Example: [New, not cached, Update] gives false when it
				/// reaches the third item.
				/// </summary>
				public virtual bool IsNewlyCreatedDictation(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "IsNewlyCreatedDictation");

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						bool allMatch = true;
						foreach (CacheItemInfo cacheItemInfo in dictationCacheItems)
						{
								CacheItemChangeInfo cacheItemChangeInfo = null;
								try
								{
										cacheItemChangeInfo = localCacheRepository.GetCacheItem(cacheItemInfo);

								}
								catch (CacheItemNotFoundException)
								{
										continue;
								}

								// Operation is nullable, so an item with no operation also counts
								// as not New and gives false.
								if (cacheItemChangeInfo.Operation != LocalCacheOperation.New)
								{
										allMatch = false;
										break;
								}
						}
						return allMatch;
				}

				/// <summary>
				/// Unlike IsNewlyCreatedDictation, a missing item is not caught here: whatever
				/// GetCacheItem throws propagates. An empty array returns true.
				/// </summary>
				public virtual bool IsDictationSetForDelete(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "IsDictationSetForDelete");

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						bool allMatch = true;
						foreach (CacheItemInfo cacheItemInfo in dictationCacheItems)
						{
								if (localCacheRepository.GetCacheItem(cacheItemInfo).Operation != LocalCacheOperation.Delete)
								{
										allMatch = false;
										break;
								}
						}
						return allMatch;
				}

				/// <summary>
				/// Every item must resolve to the same web folder id, or InvalidOperationException
				/// is thrown, which also happens for null or empty input.
				/// </summary>
				public virtual Guid GetWebfolderIdForDictation(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "GetWebfolderIdForDictation");

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						if ((dictationCacheItems == null) || (dictationCacheItems.Length == 0))
						{
								throw new InvalidOperationException();
						}

						Guid firstWebfolderId = Guid.Empty;

						// If even one item is missing from the cache, the folder ids on the items
						// passed in are used. Only when all items are cached are the stored folder
						// ids compared. Example: with folders X, X and one item not cached, the
						// result is X taken from the input.
						if (!dictationCacheItems.All(p => localCacheRepository.DoesCacheItemExist(p)))
						{
								firstWebfolderId = dictationCacheItems[0].WebDriveFolderId;
								if (!dictationCacheItems.All(p => p.WebDriveFolderId == firstWebfolderId))
								{
										throw new InvalidOperationException();
								}
						}
						else
						{
								// Each item is looked up in the repository again for the
								// comparison, so a call makes one lookup per item plus one for the
								// first item.
								firstWebfolderId = (localCacheRepository.GetCacheItem(dictationCacheItems[0]).CacheItemInfoWithHash).WebDriveFolderId;
								if (!dictationCacheItems.All(p => (localCacheRepository.GetCacheItem(p).CacheItemInfoWithHash).WebDriveFolderId == firstWebfolderId))
								{
										throw new InvalidOperationException();
								}
						}

						return firstWebfolderId;
				}

				/// <summary>
				/// Same single-folder rule as the overload above, but the folder ids are read
				/// straight from each change info, with no repository lookup.
				/// </summary>
				public virtual Guid GetWebfolderIdForDictation(CacheItemChangeInfo[] dictationCacheItemChangeInfos)
				{
						Trace.LogEnter("LocalCacheHelper", "GetWebfolderIdForDictation");

				if ((dictationCacheItemChangeInfos == null) || (dictationCacheItemChangeInfos.Length == 0))
				{
						throw new System.InvalidOperationException();
				}

				Guid firstWebfolderId = dictationCacheItemChangeInfos[0].CacheItemInfoWithHash.WebDriveFolderId;
						if (!dictationCacheItemChangeInfos.All(p => p.CacheItemInfoWithHash.WebDriveFolderId == firstWebfolderId))
						{
								throw new InvalidOperationException();
						}
						return firstWebfolderId;
				}

				/// <summary>
				/// Returns null when there are no items or no file name ends with ".xml". EndsWith
				/// here is case-sensitive, so ".XML" is not matched. SingleOrDefault throws
				/// InvalidOperationException if more than one .xml item is present.
				/// </summary>
				public virtual Guid? GetDictationIdForDictation(CacheItemChangeInfo[] dictationCacheItemChangeInfos)
				{
						Trace.LogEnter("LocalCacheHelper", "GetDictationIdForDictation");

						if ((dictationCacheItemChangeInfos == null) || (dictationCacheItemChangeInfos.Length == 0))
						{
								return null;
						}

						var xmlCacheItem = dictationCacheItemChangeInfos.SingleOrDefault(x => x.CacheItemInfoWithHash.FileName.EndsWith(".xml"));
						if (xmlCacheItem == null)
						{
								return null;
						}

						Guid dictationId = xmlCacheItem.CacheItemInfoWithHash.DictationId;
						// An XML item that has an empty Guid is treated as an error, not as "no
						// id".
						if (dictationId == Guid.Empty)
						{
								throw new ArgumentException("The Dictation Id cannot be an empty Guid.");
						}

						return dictationId;
				}

				/// <summary>
				/// True only when exactly one .xml item exists and its Operation has a value. No
				/// items or no XML item gives false, and more than one XML item throws from
				/// SingleOrDefault.
				/// </summary>
				public virtual bool XmlCacheItemHasOperation(CacheItemChangeInfo[] dictationCacheItemChangeInfos)
				{
						Trace.LogEnter("LocalCacheHelper", "XmlCacheItemHasOperation");

						if ((dictationCacheItemChangeInfos == null) || (dictationCacheItemChangeInfos.Length == 0))
						{
								return false;
						}

						var xmlCacheItem = dictationCacheItemChangeInfos.SingleOrDefault(x => x.CacheItemInfoWithHash.FileName.EndsWith(".xml"));
						if (xmlCacheItem == null)
						{
								return false;
						}

						return xmlCacheItem.Operation.HasValue;
				}

				// DOES NOT RESOLVE CACHE CONFLICT
				public virtual void DownloadFileWithCacheRegistrationIfLocalFileHasNoOperation(
						CacheItemInfo cacheItemInfo,
						string localFolderPathWithHierarchy,
						IWebDriveViewBase webDriveView,
						FileTransferController fileTransferController
				)
				{
						// The download runs only when the repository agrees to start registering
						// an item that has no pending operation. FinishAddOrUpdateCacheItem then
						// stores the hash of the downloaded file.
						Trace.LogEnter("LocalCacheHelper", "DownloadFileWithCacheRegistrationIfLocalFileHasNoOperation", "{0}", cacheItemInfo.FileName);

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						if (localCacheRepository.StartAddOrUpdateCacheItemIfItHasNoOperation(cacheItemInfo))
						{
								try
								{
										fileTransferController.DownloadFile(cacheItemInfo, localFolderPathWithHierarchy, webDriveView);
										// The hash is read from localFolderPathWithHierarchy plus
										// FileName, so DownloadFile must place the file at exactly
										// that path.
										localCacheRepository.FinishAddOrUpdateCacheItem(
												cacheItemInfo,
												ObjectFactory.GetInstance<WebDriveUtility>(true).ComputeHash(Path.Combine(localFolderPathWithHierarchy, cacheItemInfo.FileName))
										);
								}
								catch (PathTooLongException pathTooLongException)
								{
										// Only PathTooLongException is handled. The cache entry is
										// removed so the item is not left registered with no file.
										Trace.LogError(pathTooLongException);
										localCacheRepository.DeleteCacheItem(cacheItemInfo.DictationId, cacheItemInfo);
								}
						}
				}

				//...DOES NOT RESOLVE CACHE CONFLICT
				public virtual void DeleteFileWithCacheRegistration(
						Guid? dictationId,
						CacheItemInfoWithoutId cacheItemInfo,
						string dictationFilePath,
						IWebDriveViewBase webDriveView
				)
				{
						// Steps run in this order: show progress, remove the cache entry, delete
						// the file from disk and from the view, then remove empty hierarchy
						// folders.
						Trace.LogEnter("LocalCacheHelper", "DeleteFileWithCacheRegistration", "{0}", cacheItemInfo.FileName);

						webDriveView.UpdateProgressText(string.Format(SpExec.WebDrive.Client.Properties.Resources.DeletingFile, cacheItemInfo.FileName));
						try
						{
								ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().DeleteCacheItem(dictationId, cacheItemInfo);
						}
						catch (CacheItemNotFoundException)
						{
						} // Cache may not have beed updated for a file downloaded in previous version. But eventually exivce item should be deleted

						// The file is removed from disk and from the view even when no cache entry
						// was found.
						IOOperation ioOperation = ObjectFactory.GetInstance<IOOperation>();
						if (ioOperation.FileExists(dictationFilePath))
						{
								ioOperation.DeleteFile(dictationFilePath);
								// The view entry is removed only when the file existed on disk.
								webDriveView.DeleteDictationEntryFromFolder(dictationFilePath);
						}

						// An empty Hierarchy means the file sits directly in the web folder, so
						// there is no subfolder to remove.
						if (!string.IsNullOrEmpty(cacheItemInfo.Hierarchy))
						{
								DeleteSubfolderIfEmpty(
										ObjectFactory.GetInstance<WebDriveUtility>().GetLocalPathForWebfolderId(cacheItemInfo.SubscriptionId, cacheItemInfo.WebDriveFolderId),
										cacheItemInfo.Hierarchy
								);
						}
				}

				// will recursively delete all empty folders, going upwards, if the previous subfolder's deletion caused its parent to become empty
				public virtual void DeleteSubfolderIfEmpty(string localFolderPath, string subfolderHierarchy)
				{
						// Works bottom-up from the deepest folder. Example: with hierarchy
						// "A\B\C", an empty C is deleted, then the call repeats with "A\B", then
						// with "A". It stops at the first folder that still has files, or when no
						// backslash is left. localFolderPath itself is never deleted.
						IOOperation ioOperation = ObjectFactory.GetInstance<IOOperation>();
						string subFolderPath = Path.Combine(localFolderPath, subfolderHierarchy);
						if (!ioOperation.DirectoryExists(subFolderPath))
						{
								return;
						}

						string[] filesInSubfolder = null;
						try
						{
								filesInSubfolder = ioOperation.GetFilesInDirectory(subFolderPath);
						}
						catch (Exception exception)
						{
								// If the folder cannot be listed, the error is logged and nothing
								// is deleted.
								Trace.LogError(exception);
								return;
						}

						if ((filesInSubfolder == null) || (filesInSubfolder.Length == 0))
						{
								ioOperation.DeleteDirectory(subFolderPath);
								// Only the backslash counts as a separator when stepping up to the
								// parent.
								if (subfolderHierarchy.Contains('\\'))
								{
										DeleteSubfolderIfEmpty(localFolderPath, subfolderHierarchy.Remove(subfolderHierarchy.LastIndexOf('\\')));
								}
						}
				}

				// Please excercise caution while using this method. This deletes the dictation, only if no XML cache item in the dictation has a pending operation.
				public virtual void DeleteDictationWithCacheRegistrationIfItHasNoOperation(CacheItemInfoWithoutId xmlCacheItem, string localFolderPath, IWebDriveViewBase webDriveView)
				{
						// All cache items of the dictation that owns xmlCacheItem are fetched. The
						// whole deletion is skipped while the XML item has a pending operation.
						Trace.LogEnter("LocalCacheHelper", "DeleteDictationWithCacheRegistrationIfItHasNoOperation", "{0}", xmlCacheItem.FileName);

						CacheItemChangeInfo[] cacheItemChangeInfosOfDictation = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetCacheItemsOfDictation(xmlCacheItem);

						if (XmlCacheItemHasOperation(cacheItemChangeInfosOfDictation))
						{
								return;
						}

						// The id can be null when no XML item is found. An XML item with an empty
						// id throws here before any file is deleted.
						Guid? dictationId = GetDictationIdForDictation(cacheItemChangeInfosOfDictation);

						foreach (CacheItemChangeInfo cacheItemChangeInfo in cacheItemChangeInfosOfDictation)
						{
								CacheItemInfo cacheItemInfo = cacheItemChangeInfo.CacheItemInfoWithHash;
								// Each file path is localFolderPath\Hierarchy\FileName. With an
								// empty Hierarchy, Path.Combine gives localFolderPath\FileName.
								string dictationFilePath = Path.Combine(localFolderPath, cacheItemInfo.Hierarchy, cacheItemInfo.FileName);
								DeleteFileWithCacheRegistration(dictationId, cacheItemInfo, dictationFilePath, webDriveView);
						}
				}

				/// <summary>
				/// Compares the files now on disk with the entries stored for the dictation. A
				/// missing file gets a Delete operation, an unmatched file gets a New one, and a
				/// changed file gets an Update. A stored entry with no current counterpart is
				/// marked for delete. Throws ArgumentException on null or empty input.
				/// </summary>
				public virtual void UpdateDictationInLocalCache(
					Guid dictationId, 
					CacheItemInfoWithHash[] currentDictCacheItems, 
					bool setNewlyArrivedFlag = false, 
					bool isBackgroundProcessed = false)
				{
						Trace.LogEnter("LocalCacheHelper", "UpdateDictationInLocalCache");

						if ((currentDictCacheItems == null) || (currentDictCacheItems.Length == 0))
						{
								throw new ArgumentException("LocalCacheHelper.UpdateDictationInLocalCache() : dictationCacheItems array cannot be null or empty!");
						}

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();

						// A null result from the repository is treated as "nothing stored yet", so
						// every current file with a hash ends up added as New.
						CacheItemInfoWithHash[] storedDictationCacheItems = (localCacheRepository.GetCacheItemsOfDictation(dictationId) ?? new CacheItemChangeInfo[0])
										.Select(storedCacheItemChangeInfo => storedCacheItemChangeInfo.CacheItemInfoWithHash).ToArray();

						WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();

						foreach (CacheItemInfoWithHash currentDictCacheItem in currentDictCacheItems)
						{
								try
								{
										// This overwrites Hash on the caller's items. The file is
										// found under the local path of the item's subscription
										// and web folder, then its Hierarchy and FileName.
										currentDictCacheItem.Hash =
												webDriveUtility.ComputeHash(Path.Combine(webDriveUtility.GetLocalPathForWebfolderId(
														(currentDictCacheItem.SubscriptionId), currentDictCacheItem.WebDriveFolderId), currentDictCacheItem.Hierarchy, currentDictCacheItem.FileName));
								}
								catch (FileNotFoundException)
								{
										// Only FileNotFoundException is turned into a null hash.
										// Any other I/O error propagates and stops the update
										// partway through.
										currentDictCacheItem.Hash = null;
								}

								if (currentDictCacheItem.Hash == null)
								{
										localCacheRepository.SetDeleteOperation(currentDictCacheItem);
								}
								else
								{
										// The repository pairs current and stored items by file
										// extension, not by full name, so a renamed file with the
										// same extension is treated as an update.
										CacheItemInfoWithHash storedCacheItem = localCacheRepository.GetMatchingCacheItemByExtension(storedDictationCacheItems, currentDictCacheItem.FileName);
										if (storedCacheItem == null)
										{
												localCacheRepository.AddCacheItemWithNewOperation(currentDictCacheItem, currentDictCacheItem.Hash, setNewlyArrivedFlag, isBackgroundProcessed);
										}
										else
										{
												// File name and hierarchy are compared ignoring
												// case, while the folder id and the hash bytes must
												// match exactly. Example: "Rec.DSS" against
												// "rec.dss" with the same folder and hash gives no
												// update.
												if (String.Compare(currentDictCacheItem.FileName, storedCacheItem.FileName, true) != 0 ||
												String.Compare(currentDictCacheItem.Hierarchy, storedCacheItem.Hierarchy, true) != 0 ||
												currentDictCacheItem.WebDriveFolderId != storedCacheItem.WebDriveFolderId ||
												!currentDictCacheItem.Hash.SequenceEqual(storedCacheItem.Hash))
												{
														localCacheRepository.SetUpdateOperation(storedCacheItem, currentDictCacheItem, isBackgroundProcessed);
												}
										}
								}
						}

						// The second pass checks the other direction: a stored entry whose
						// extension no current item has is marked Delete.
						foreach (CacheItemInfoWithHash storedDictationCacheItem in storedDictationCacheItems)
						{
								if (localCacheRepository.GetMatchingCacheItemByExtension(currentDictCacheItems, storedDictationCacheItem.FileName) == null)
								{
										localCacheRepository.SetDeleteOperation(storedDictationCacheItem);
								}
						}
				}

				/// <summary>
				/// Marks each item for delete, then removes empty folders using only the first
				/// item's hierarchy, subscription and web folder. An empty array marks nothing and
				/// removes nothing.
				/// </summary>
				public virtual void SetDictationDeleteWithCacheRegistration(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "SetDictationDeleteWithCacheRegistration");

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();

						foreach (CacheItemInfo cacheItemInfo in dictationCacheItems)
						{
								localCacheRepository.SetDeleteOperation(cacheItemInfo);
						}
						var firstCacheItem = dictationCacheItems.FirstOrDefault();
						if (firstCacheItem != null && !String.IsNullOrEmpty(firstCacheItem.Hierarchy))
						{
								DeleteSubfolderIfEmpty(
									ObjectFactory.GetInstance<WebDriveUtility>().GetLocalPathForWebfolderId(firstCacheItem.SubscriptionId, firstCacheItem.WebDriveFolderId),
									firstCacheItem.Hierarchy
									);
						}
				}

				public virtual void UndoPendingCacheOperationOfDictation(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "UndoPendingCacheOperationOfDictation");
						// GetDictationId is not guarded here, so an ArgumentException reaches the
						// caller, unlike in FinalizeCachedOperations.
						ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().UndoCacheItemOperations(dictationCacheItems.GetDictationId(), dictationCacheItems);
				}

				/// <summary>
				/// A null result from the repository becomes CacheItemNotFoundException. The Guid
				/// overload below returns null unchanged.
				/// </summary>
				public virtual CacheItemInfoWithHash[] GetCacheItemsOfDictation(CacheItemInfoWithoutId cacheItem)
				{
						Trace.LogEnter("LocalCacheHelper", "GetCacheItemsOfDictation", "{0}", cacheItem.FileName);

						CacheItemChangeInfo[] cacheItemChangeInfos = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetCacheItemsOfDictation(cacheItem);
						if (cacheItemChangeInfos == null)
						{
								throw new CacheItemNotFoundException(cacheItem);
						}

						return cacheItemChangeInfos.Select(cacheItemChangeInfo => cacheItemChangeInfo.CacheItemInfoWithHash).ToArray();
				}


				/// <summary>
				/// This can return null, which UpdateDictationInLocalCache handles with its ??
				/// fallback.
				/// </summary>
				public virtual CacheItemChangeInfo[] GetCacheItemsOfDictation(Guid dictationId)
				{
						Trace.LogEnter("LocalCacheHelper", "GetCacheItemsOfDictation", "{0}", dictationId);

						return ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetCacheItemsOfDictation(dictationId);
				}

				/// <summary>
				/// Maps the given dictation path to its audio file name, builds the cache item for
				/// that path, and checks it.
				/// </summary>
				public virtual bool IsAudioFileProperlyDownloaded(string dictationFilePath, IWebDriveViewBase webDriveViewBase)
				{
						Trace.LogEnter("LocalCacheHelper", "CheckIfAudioFileDownloadedAndResolveCacheConflict", "{0}", dictationFilePath);

						WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(true);
						dictationFilePath = webDriveUtility.GetAudioFileNameForDictation(dictationFilePath);

						return IsDictationFileProperlyDownloaded(dictationFilePath, webDriveUtility.ConstructDictationCacheItem(dictationFilePath, webDriveViewBase));
				}

				/// <summary>
				/// Reads the dictation's XML to find its main document. The document path is the
				/// directory of DictationFileName combined with MainDocumentFileName. A dictation
				/// with no main document counts as downloaded.
				/// </summary>
				public virtual bool IsAttachedDocumentProperlyDownloaded(string dictationFilePath, IWebDriveViewBase webDriveViewBase)
				{
						Trace.LogEnter("LocalCacheHelper", "CheckIfAttachedDocumentDownloadedAndResolveCacheConflict", "{0}", dictationFilePath);

						WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(true);
						string xmlFileNmae = webDriveUtility.GetXMLFileNameForDictation(dictationFilePath);

						Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty dictation = webDriveViewBase.CreateWebDriveDictationFromXml(xmlFileNmae);

						if (!String.IsNullOrEmpty(dictation.MainDocumentFileName))
						{
								ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
								string attachedDocPath = Path.Combine(Path.GetDirectoryName(dictation.DictationFileName), dictation.MainDocumentFileName);

								return IsDictationFileProperlyDownloaded(attachedDocPath, webDriveUtility.ConstructDictationCacheItem(attachedDocPath, webDriveViewBase));
						}

						return true;
				}

				/// <summary>
				/// True only when the cache entry exists and the file is on disk. A cache entry
				/// with no file is deleted, with a null dictation id, and false is returned. A file
				/// with no cache entry also gives false.
				/// </summary>
				public virtual bool IsDictationFileProperlyDownloaded(string dictationFilePath, CacheItemInfoWithoutId dictationCacheItem)
				{
						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						if (localCacheRepository.DoesCacheItemExist(dictationCacheItem))
						{
								if (ObjectFactory.GetInstance<IOOperation>().FileExists(dictationFilePath))
								{
										return true;
								}

								localCacheRepository.DeleteCacheItem(null, dictationCacheItem);
						}

						return false;
				}

				public Guid GetDictationIdOfCacheItem(CacheItemInfoWithoutId cacheItemId)
				{
						Trace.LogEnter("UIHelper", "GetDictationIdOfCacheItem");
						return ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetDictationIdOfCacheItem(cacheItemId);
				}

				public virtual void AddDictationToUploadQueue(Guid dictationId, string accountName, UploadPriority priority, string extraInfo)
				{
						Trace.LogEnter("LocalCacheHelper", "AddDictationToUploadQueue", "dictationId = {0}, accountName = {1}, priority = {2}, extraInfo = {3}", dictationId, accountName, priority, extraInfo);
						// An empty dictation id is rejected before the repository is called.
						if (dictationId == Guid.Empty)
						{
								throw new System.ArgumentException("LocalCacheHelper.AddDictationToUploadQueue() : dictationId cannot be empty!");
						}

						// The queue time is local DateTime.Now, while
						// SetBeginUploadStartedOfDictation uses UtcNow. The priority is passed as
						// its byte value.
						ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().AddCacheItemOfDictationToUploadQueue(
								dictationId, accountName, System.DateTime.Now, (byte) priority, extraInfo);
				}

				public virtual void RemoveDictationFromUploadQueue(Guid dictationId)
				{
						Trace.LogEnter("LocalCacheHelper", "RemoveDictationFromUploadQueue", "{0}", dictationId);
						// The same empty-id check as AddDictationToUploadQueue.
						if (dictationId == Guid.Empty)
						{
								throw new System.ArgumentException("LocalCacheHelper.RemoveDictationFromUploadQueue() : dictationId cannot be empty!");
						}

						ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().RemoveCacheItemOfDictationFromUploadQueue(dictationId);
				}

				public virtual void RemoveDictationFromUploadQueueIfExistsOnlyLocally(string dictationPath, IWebDriveViewBase webDriveViewBase)
				{
						Trace.LogEnter("LocalCacheHelper", "RemoveDictationFromUploadQueue", "{0}", dictationPath);

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(true);

						// The cache item is built from the dictation's XML file, not from the path
						// passed in, so any file of the dictation leads to the same entry.
						string xmlFileName = webDriveUtility.GetXMLFileNameForDictation(dictationPath);
						CacheItemInfoWithoutId dictCacheItem = webDriveUtility.ConstructDictationCacheItem(xmlFileName, webDriveViewBase);

						localCacheRepository.RemoveDictationFromUploadQueueIfExistsOnlyLocally(dictCacheItem);
				}

				public virtual CacheItemStateInUploadQueue GetCacheItemStateInUploadQueue(string dictationPath, IWebDriveViewBase webDriveViewBase)
				{
						Trace.LogEnter("LocalCacheHelper", "GetCacheItemStateInUploadQueue", "{0}", dictationPath);

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();
						WebDriveUtility webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(true);

						string xmlFileName = webDriveUtility.GetXMLFileNameForDictation(dictationPath);
						CacheItemInfoWithoutId dictCacheItem = webDriveUtility.ConstructDictationCacheItem(xmlFileName, webDriveViewBase);

						// The lookup item is wrapped in a CacheItemInfo with Guid.Empty as the
						// first constructor argument.
						return localCacheRepository.GetCacheItemStateInUploadQueue(
								new CacheItemInfo(Guid.Empty, dictCacheItem));
				}

				public virtual bool IsDictationInUploadQueue(string dictationPath, IWebDriveViewBase webDriveViewBase)
				{
						Trace.LogEnter("LocalCacheHelper", "IsDictationInUploadQueue", "{0}", dictationPath);

						// Any state other than NotInUploadQueue counts as queued.
						return GetCacheItemStateInUploadQueue(dictationPath, webDriveViewBase) != CacheItemStateInUploadQueue.NotInUploadQueue;
				}

				public virtual bool IsDictationInUploadQueue(CacheItemInfo cacheItemInfo)
				{
						Trace.LogEnter("LocalCacheHelper", "IsDictationInUploadQueue");
						return ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>().GetCacheItemStateInUploadQueue(cacheItemInfo) != CacheItemStateInUploadQueue.NotInUploadQueue;
				}

				public virtual bool IsFilePathTooLongForDownload(CacheItemInfo cacheItemInfo, string localFolderPathWithHierarchy)
				{
						// while downloading, it is first downloaded as .tmp, so include that too while checking path length
				var fullLocalFilePathWithHierarchy = Path.Combine(localFolderPathWithHierarchy, cacheItemInfo.FileName) + ".tmp";
				return fullLocalFilePathWithHierarchy.Length > 260;
				}

				public virtual void SetBeginUploadStartedOfDictation(CacheItemInfo[] dictationCacheItems)
				{
						Trace.LogEnter("LocalCacheHelper", "SetBeginUploadStartedOfDictation");

						ILocalCacheRepository localCacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();

						// One UTC timestamp is taken before the loop, so every item of the
						// dictation gets the same start time.
						DateTime now = System.DateTime.UtcNow;
						foreach (CacheItemInfo cacheItemInfo in dictationCacheItems)
						{
								localCacheRepository.SetBeginUploadStartedOfCacheItem(cacheItemInfo, now);
						}
				}

		}
}
