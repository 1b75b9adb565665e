using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.IO;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Diagnostics;
using System.Data.SQLite;
using System.Reflection;
using System.Data;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Core;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpExec.WebDrive.LocalCache.Model.SQLite;
using SpExec.WebDrive.LocalCache.Model;
using LastCacheItemOperation = SpExec.WebDrive.LocalCache.Model.LocalCacheOperation;
using SpExec.WebDrive.LocalCache.Exceptions;
using SpExec.WebDrive.LocalCache.Helpers;
using SpExec.WebDrive.LocalCache.Interfaces;

namespace SpExec.WebDrive.LocalCache.Repositories
{
    /// <summary>
    /// Repository for local file cache and operations related to the cache.
    /// </summary>
    public class LocalCacheRepository : ILocalCacheRepository, IDisposable
    {
        #region Const fields

        private const string LocalCacheModelUri = "Model.SQLite.Entities";
        private const string EmbeddedSQLiteFileResourceName = "SpExec.WebDrive.LocalCache.Resources.LocalCache.sqlite";

        #endregion

        #region Private fields

        private string _SQLCEDbFilePath;
        private string _SQLiteDbFilePath;

        private string _SQLiteConnectionString;
        private string _EntityConnectionString;
        private SQLiteConnection _SQLiteConnection;
        
        private IOOperation _IOOperation = ObjectFactory.GetInstance<Zentevik.GALNENIA.SpeechExec.Common.Utility.IOOperation>(true);
        private EFUpdateHelper _EFUpdateHelper = ObjectFactory.GetInstance<EFUpdateHelper>(true);

        private bool _Initialized = false;
        private SQLiteConnectionStrategy _SQLiteConnectionStrategy;

        #endregion

        #region Events

        /// <summary>
        /// Occours when a new element is added to the upload queue.
        /// </summary>
        public event Action<CacheItemInfoToUpload> UploadQueueItemAdded;

        /// <summary>
        /// Occours when an item removed from the local cache that was in the upload queue.
        /// </summary>
        public event Action<CacheItemInfo[], string> UploadQueueItemsDeleted;

        #endregion

        #region Public methods

        /// <summary>
        /// Default constructor. Initializes the object.
        /// </summary>
        public LocalCacheRepository()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(LocalCacheRepository));
            _SQLCEDbFilePath = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalCacheDbFilePath();
            Trace.Log($"Local cache db file path : {_SQLCEDbFilePath}");

            _SQLiteDbFilePath = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalCacheSQLiteDbFilePath();

            SQLiteConnectionStringBuilder sqliteCsb = new SQLiteConnectionStringBuilder
            {
                DataSource = _SQLiteDbFilePath,
                BinaryGUID = false,
                DateTimeKind = DateTimeKind.Local,
                DateTimeFormat = SQLiteDateFormats.ISO8601,
                // The cache commits its own changes; under Mono a WCF call leaves an ambient transaction on the thread,
                // which would otherwise take each connection in and keep the database locked.
                Enlist = false
            };

            _SQLiteConnectionString = sqliteCsb.ConnectionString;

            EntityConnectionStringBuilder entityCsb = new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SQLite.EF6",
                Metadata = $"res://*/{LocalCacheModelUri}.csdl|res://*/{LocalCacheModelUri}.ssdl|res://*/{LocalCacheModelUri}.msl",
                ProviderConnectionString = _SQLiteConnectionString
            };

            _EntityConnectionString = entityCsb.ToString();

            Trace.Log($"SQLite local cache db file path : {_SQLiteDbFilePath}");
        }

        /// <summary>
        /// Gets the cache item with the specified dictation ID.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="dictationId">The specified dictation ID.</param>
        /// <returns>Returns the cache item with the specified dictation ID.</returns>
        private CacheItem GetCacheItem(Entities ctx, Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItem));

            return ctx.CacheItems.Where(i => i.DictationId == dictationId).FirstOrDefault();
        }

        /// <summary>
        /// Returns the cache items matching the specified cache item identifier information.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="cacheItemIdentifier">Identifies the cache item.</param>
        /// <returns>Returns the cache items matching the specified cache item identifier.</returns>
        private IQueryable<CacheItem> GetCacheItems(Entities ctx, CacheItemInfoWithoutId cacheItemIdentifier)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItems));

            return ctx.CacheItems.ToArray().Where(i =>
                i.SubscriptionId == cacheItemIdentifier.SubscriptionId &&
                i.WebDriveFolderId == cacheItemIdentifier.WebDriveFolderId &&
                string.Compare(i.Hierarchy, cacheItemIdentifier.Hierarchy, true) == 0 &&
                string.Compare(i.FileName, cacheItemIdentifier.FileName, true) == 0).AsQueryable();
        }

        /// <summary>
        /// Returns the cache item for the specified cache item identifier information.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="cacheItemIdentifier">Identifies the cache item.</param>
        /// <returns>Returns the cache items matching the specified cache item identifier.</returns>
        private CacheItem GetCacheItem(Entities ctx, CacheItemInfoWithoutId cacheItemIdentifier)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItem));

            return GetCacheItems(ctx, cacheItemIdentifier).FirstOrDefault();
        }

        /// <summary>
        /// Gets the cache item info entity to upload with the specified cache item ID.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="dictationId">The specified dictation ID.</param>
        /// <returns>Returns the cache item info entity to upload with the specified cache item ID.</returns>
        private CacheItemToUpload GetCacheItemToUpload(Entities ctx, Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemToUpload));

            return ctx.CacheItemToUploads.Where(i => i.DictationId == dictationId).FirstOrDefault();
        }

        /// <summary>
        /// Returns with the cache item version before the last update operation.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="dictationId">The ID of the cache item.</param>
        /// <returns>Returns with the cache item version before the last update operation.</returns>
        private OldCacheItemBeforeUpdate GetOldCacheItemBeforeUpdate(Entities ctx, Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetOldCacheItemBeforeUpdate));

            return ctx.OldCacheItemBeforeUpdates.Where(i => i.DictationId == dictationId).FirstOrDefault();
        }

        /// <summary>
        /// Returns with the cache item version before the last update operation.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="cacheItemIdentifier">Identifies the cache item.</param>
        /// <returns>Returns with the cache item version before the last update operation.</returns>
        private OldCacheItemBeforeUpdate GetOldCacheItemBeforeUpdate(Entities ctx, CacheItemInfoWithoutId cacheItemIdentifier)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetOldCacheItemBeforeUpdate));

            OldCacheItemBeforeUpdate oldItem = ctx.OldCacheItemBeforeUpdates.Where(i =>
                i.FileName.ToLower() == cacheItemIdentifier.FileName.ToLower() &&
                i.Hierarchy.ToLower() == cacheItemIdentifier.Hierarchy.ToLower() &&
                i.WebDriveFolderId == cacheItemIdentifier.WebDriveFolderId &&
                i.SubscriptionId == cacheItemIdentifier.SubscriptionId
                ).FirstOrDefault();
            return oldItem;
        }

        /// <summary>
        /// Adds cache item with a NEW operation to context.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="cacheItemInfo">The cache item information for the cache item to be added.</param>
        /// <param name="newHash">The hash value of the cache item to be addded.</param>
        private void AddCacheItemWithNewOperationToContext(Entities ctx, CacheItemInfo cacheItemInfo, byte[] newHash, bool setNewlyArrivedFlag, bool isBackgroundProcessed)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(AddCacheItemWithNewOperationToContext));

            CacheItem item = cacheItemInfo.CreateCacheItemWithNewOperation(cacheItemInfo.DictationId, newHash, setNewlyArrivedFlag, isBackgroundProcessed);
            ctx.CacheItems.Add(item);

            _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
        }

        /// <summary>
        /// Executes NEW operation on the specified CacheItem.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="item">The specified cache item.</param>
        private void ExecuteNewOperation(Entities ctx, CacheItem item)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(ExecuteNewOperation));

            item.Operation = null;
            item.IsBackgroundProcessed = false;
            item.BeginUploadStarted = null;
        }

        /// <summary>
        /// Executes UPDATE operation on the specified CacheItem.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="item">The specified cache item.</param>
        private void ExecuteUpdateOperation(Entities ctx, CacheItem item, Guid? dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(ExecuteUpdateOperation));

            OldCacheItemBeforeUpdate oldItem = FindRelevantOldCacheItemBeforeUpdate(ctx, dictationId, new CacheItemInfo(item.DictationId, item.FileName, item.Hierarchy, item.WebDriveFolderId, item.SubscriptionId));
            ctx.OldCacheItemBeforeUpdates.Remove(oldItem);
            item.Operation = null;
            item.IsBackgroundProcessed = false;
            item.BeginUploadStarted = null;
        }

        /// <summary>
        /// Finds the relevant cache item from the context.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="dictationId">The dictation ID of the cache item.</param>
        /// <param name="searchedCacheItem">The searched cache item.</param>
        /// <returns>Returns the relevant cached item.</returns>
        private CacheItem FindRelevantCacheItem(Entities ctx, Guid? dictationId, CacheItemInfo searchedCacheItem)
        {
            CacheItemInfo cacheItemId = searchedCacheItem;

            if (dictationId != null)
            {
                var cacheItems = GetCacheItemsOfDictation(dictationId.Value);

                if (cacheItems == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }

                // Gets all CacheItemInfoWithHash (not just the currently updated) items of the dictation from the DB.
                IEnumerable<CacheItemInfoWithHash> dictationCacheItemInfos = cacheItems.Select(cacheItem => cacheItem.CacheItemInfoWithHash);

                // Gets the relevant cached item info using the type/extension/format of the searched (updated) file.
                cacheItemId = GetMatchingCacheItemByExtension(dictationCacheItemInfos.ToArray(), searchedCacheItem.FileName);
                if (cacheItemId == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }
            }

            // Gets the cache item with the relevant file name.
            CacheItem item = GetCacheItem(ctx, cacheItemId);
            if (item == null)
            {
                throw new CacheItemNotFoundException(cacheItemId);
            }

            return item;
        }

        /// <summary>
        /// Finds the relevant OldCacheItemBeforeUpdate item from the context.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="dictationId">The cache item's UNIQUE ID.</param>
        /// <param name="cacheItemInfo">The cache item identifier.</param>
        /// <returns>Returns the old relevant OldCacheItemBeforeUpdate item.</returns>
        private OldCacheItemBeforeUpdate FindRelevantOldCacheItemBeforeUpdate(Entities ctx, Guid? dictationId, CacheItemInfoWithoutId cacheItemInfo)
        {
            CacheItemInfoWithHash oldCacheItem = GetOldCacheItemForCurrentlyUpdatedCacheItem(dictationId, cacheItemInfo);
            if (oldCacheItem == null)
            {
                throw new CacheItemNotFoundException(oldCacheItem);
            }

            OldCacheItemBeforeUpdate oldItem = GetOldCacheItemBeforeUpdate(ctx, oldCacheItem);
            if (oldItem == null)
            {
                throw new CacheItemNotFoundException(oldCacheItem);
            }

            return oldItem;
        }

        /// <summary>
        /// Executes DELETE operation on the specified CacheItem.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="item">The specified cache item.</param>
        private void ExecuteDeleteOperation(Entities ctx, CacheItem item)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(ExecuteDeleteOperation));

            ctx.CacheItems.Remove(item);
        }

        /// <summary>
        /// Gets the cache items of dictation complete file set for the specified item.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="soundFileName">The filename of the dictation sound file.</param>
        /// <param name="hierarchy">The cache item's Hierarchy property.</param>
        /// <param name="webDriveFolderId">The web drive folder's ID.</param>
        /// <param name="subscriptionId">The subscription the file is associated with.</param>
        /// <returns>Returns with the cache items of dictation complete file set for the specified item.</returns>
        public List<CacheItem> GetCacheItemListOfDictation(Entities ctx, string soundFileName, string hierarchy, Guid webDriveFolderId, int subscriptionId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemListOfDictation), "{0}, {1}, {2}, {3}", soundFileName, hierarchy, webDriveFolderId, subscriptionId);

            IQueryable<CacheItem> query = ctx.CacheItems.Where(c =>
                c.FileName.ToLower().StartsWith(soundFileName.ToLower()) &&
                c.Hierarchy.ToLower() == hierarchy.ToLower() &&
                c.WebDriveFolderId == webDriveFolderId &&
                c.SubscriptionId == subscriptionId);

            List<CacheItem> relevantDictationItemsList = new List<CacheItem>();

            query.ToList().ForEach(ci =>
            {
                if (IsMatchingDictationFile(ci.FileName, soundFileName))
                {
                    relevantDictationItemsList.Add(ci);
                }
            });

            return relevantDictationItemsList.Count == 0 ? null : relevantDictationItemsList;
        }

        public virtual bool IsMatchingDictationFile(string searchedFileName, string audioFileName)
        {
            string fileNamePostfix = searchedFileName.Substring(audioFileName.Length);
            if (fileNamePostfix.Count(c => c == '.') > 1)
            {
                return false;
            }
            if (ExtensionConstants.fileHasMediaExtension(fileNamePostfix))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the change information array of the cache items of a whole dictation..
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="soundFileName">The filename of the dictationsound file.</param>
        /// <param name="hierarchy">The cache item's Hierarchy property.</param>
        /// <param name="webDriveFolderId">The web drive folder's ID, where the item was uploaded from.</param>
        /// <param name="subscriptionId">The subscription the file is associated with.</param>
        /// <returns>Returns with the change information array of the cache items of a whole dictation.</returns>
        private CacheItemChangeInfo[] GetCacheItemChangeInfoArrayOfDictation(Entities ctx, string soundFileName, string hierarchy, Guid webDriveFolderId, int subscriptionId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemChangeInfoArrayOfDictation), "{0}, {1}, {2}, {3}", soundFileName, hierarchy, webDriveFolderId, subscriptionId);

            var relevantDictationItems = GetCacheItemListOfDictation(ctx, soundFileName, hierarchy, webDriveFolderId, subscriptionId);
            if (relevantDictationItems != null)
            {
                return relevantDictationItems.ConvertAll(c => c.GetItemChangeInfoFromCacheItem()).ToArray();
            }

            return null;
        }

        /// <summary>
        /// Gets the cache item of a whole dictation.
        /// </summary>
        /// <param name="ctx">The EF model.</param>
        /// <param name="soundFileName">The filename of the dictationsound file.</param>
        /// <param name="hierarchy">The cache item's Hierarchy property.</param>
        /// <param name="webDriveFolderId">The web drive folder's ID, where the item was uploaded from.</param>
        /// <param name="subscriptionId">The subscription the file is associated with.</param>
        /// <returns>Returns with the cache item of a whole dictation.</returns>
        private CacheItemInfoWithHash[] GetOldCacheItemBeforeUpdateArrayOfDictation(Entities ctx, string soundFileName, string hierarchy, Guid webDriveFolderId, int subscriptionId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetOldCacheItemBeforeUpdateArrayOfDictation), "{0}, {1}, {2}, {3}", soundFileName, hierarchy, webDriveFolderId, subscriptionId);

            IQueryable<OldCacheItemBeforeUpdate> query = ctx.OldCacheItemBeforeUpdates.Where(c =>
                c.FileName.ToLower().StartsWith(soundFileName.ToLower()) &&
                c.Hierarchy.ToLower() == hierarchy.ToLower() &&
                c.WebDriveFolderId == webDriveFolderId &&
                c.SubscriptionId == subscriptionId);

            List<OldCacheItemBeforeUpdate> relevantDictationItemsList = new List<OldCacheItemBeforeUpdate>();

            query.ToList().ForEach(oci =>
            {
                if (IsMatchingDictationFile(oci.FileName, soundFileName))
                {
                    relevantDictationItemsList.Add(oci);
                }
            });

            return relevantDictationItemsList.Count == 0 ? null : relevantDictationItemsList.ConvertAll(c => c.GetCacheItemInfoFromCacheItem()).ToArray();
        }

        /// <summary>
        /// Copies the empty embedded SQLite database script to AppData folder.
        /// </summary>
        private void CopyEmptySQLiteScriptToAppDataFolder()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(CopyEmptySQLiteScriptToAppDataFolder));
            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(EmbeddedSQLiteFileResourceName))
            {
                string dbDirectoryPath = Path.GetDirectoryName(_SQLiteDbFilePath);

                if (!_IOOperation.DirectoryExists(dbDirectoryPath))
                {
                    _IOOperation.CreateDirectory(dbDirectoryPath);
                }

                _IOOperation.CreateFile(resourceStream, _SQLiteDbFilePath);
            }
        }

        /// <summary>
        /// Generates the migration SQLite script of the SQL CE database if needed (if the first one does not exist).
        /// </summary>
        private void GenerateMigrationSQLiteScriptIfNeeded()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GenerateMigrationSQLiteScriptIfNeeded));

            if (!_IOOperation.FileExists(_SQLiteDbFilePath))
            {
                try
                {
                    RetryableOperation.DoOperation(CopyEmptySQLiteScriptToAppDataFolder);
                }
                catch (Exception ex)
                {
                    throw new LocalCacheRepositoryInitializationException("Could not initialize local cache repository! Tried to copy embedded db file to: " + _SQLiteDbFilePath, ex);
                }

                LocalCacheFolderPathProvider lcfpp = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false);
            
                if (_IOOperation.FileExists(_SQLCEDbFilePath))
                {
                    try
                    {
                        int updateResult = GenerateSQLiteUpdateScript();
                        if (updateResult == 0)
                        {
                            try
                            {
                                string newFilePath = Path.Combine(lcfpp.GetLocalCacheDbFilesRootFolder(), DateTime.Now.ToString("yyMMddHHmmss") + "_wd.sdf");
                                _IOOperation.MoveFile(_SQLCEDbFilePath, newFilePath);
                            }
                            catch (Exception ex)
                            {
                                Trace.LogErrorC(ex, nameof(GenerateMigrationSQLiteScriptIfNeeded));
                            }
                        }
                        else
                        {
                            Trace.LogErrorC($"Migration of SQL CE database file to SQLite failed with the following error code: {updateResult}", null, nameof(GenerateMigrationSQLiteScriptIfNeeded));
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.LogErrorC(ex, nameof(GenerateMigrationSQLiteScriptIfNeeded));
                    }
                }
            }
        }

        /// <summary>
        /// Runs an external application to generate the necessary script for updating SQLite database.
        /// </summary>
        public virtual int GenerateSQLiteUpdateScript()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GenerateSQLiteUpdateScript));
            LocalCacheFolderPathProvider lcfpp = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false);

            using (Process process = new Process())
            {
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.ErrorDialog = false;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = "SqlCEScriptCreator\\SqlCEScriptCreator.exe";
                process.StartInfo.Arguments = @"""" + _SQLCEDbFilePath + @""" """ + _SQLiteDbFilePath + @"""";

                process.Start();
                process.WaitForExit();

                return process.ExitCode;
            }
        }

        /// <summary>
        /// Opens database connections.
        /// </summary>
        private void OpenDbConnections()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(OpenDbConnections));

            _SQLiteConnection = new SQLiteConnection(_SQLiteConnectionString);

            _SQLiteConnection.Open();
        }

        /// <summary>
        /// Raises UploadQueueItemsDeleted event with a single item.
        /// </summary>
        private void RaiseUploadQueueItemDeletedEvent(CacheItemInfo cacheItemInfo, string extraInfo = null)
        {
            RaiseUploadQueueItemsDeletedEvent(new CacheItemInfo[] { cacheItemInfo }, extraInfo);
        }

        /// <summary>
        /// Raises the UploadQueueItemsDeleted event.
        /// </summary>
        /// <param name="cacheItemInfos">The items deleted.</param>
        private void RaiseUploadQueueItemsDeletedEvent(CacheItemInfo[] cacheItemInfos, string extraInfo = null)
        {
            if (cacheItemInfos == null || cacheItemInfos.Length == 0) return;

            Action<CacheItemInfo[], string> tmpEvent = UploadQueueItemsDeleted;
            if (tmpEvent != null)
            {
                try
                {
                    tmpEvent(cacheItemInfos, extraInfo);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Initializes the repository for use. This includes copying an empty SQLite database with updated schema to
        /// LocalCache folder (if doesn't exist), generating MigrationScript file (if required), opening DB connections etc.
        /// </summary>
        public virtual void Initialize(SQLiteConnectionStrategy connectionStrategy = SQLiteConnectionStrategy.Default)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(Initialize));

            GenerateMigrationSQLiteScriptIfNeeded();
            OpenDbConnections();

            _Initialized = true;
            _SQLiteConnectionStrategy = connectionStrategy;
        }

        /// <summary>
        /// Starts adding a cache item or updating a cache item's content besides which no operation is executed on it. This operation
        /// is the first step in two-phase synchronisation to local cache. Stops if the specified cache item has a NOT-NULL operation value.
        /// </summary>
        /// <param name="cacheItemInfo">The cache item information.</param>
        /// <returns>Returns false, if the cache item has a non-NULL operation field.</returns>
        public bool StartAddOrUpdateCacheItemIfItHasNoOperation(CacheItemInfo cacheItemInfo)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), "StartAddOrUpdateCacheItem");

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = ctx.CacheItems.Where(c => c.IsDirty == true).FirstOrDefault();

                if (item != null)
                {
                    throw new InvalidOperationException($"Dirty cache item already exists in database! FileName: {item.FileName}, FolderID: {item.WebDriveFolderId}, SubscriptionID: {item.SubscriptionId}");
                }

                CacheItem foundItem = GetCacheItem(ctx, cacheItemInfo.DictationId);

                if (foundItem == null && !cacheItemInfo.FileName.EndsWith(".xml"))
                {
                    foundItem = GetCacheItem(ctx, cacheItemInfo);
                }

                if (foundItem == null)
                {
                    item = cacheItemInfo.CreateDirtyCacheItem();
                    ctx.CacheItems.Add(item);
                }
                else
                {
                    if (foundItem.Operation != null)
                    {
                        return false; // <= Abort and return false, if the cache item has an operation to execute.
                    }

                    foundItem.Hash = null;
                    foundItem.Operation = null;

                    foundItem.IsDirty = true;

                    // This is the second step: After the sound file arrival and before the XML for this file arrives, the status is IsNewlyArrived.
                    GetCacheItemListOfDictation(ctx, foundItem.GetSoundFileName(), foundItem.Hierarchy, foundItem.WebDriveFolderId, foundItem.SubscriptionId).ForEach(c =>
                    {
                        c.IsNewlyArrived = true;
                    });
                }

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
            }

            return true;
        }

        /// <summary>
        /// Ends adding a cache item or updating a cache item's content. This operation is the second step in two-phase synchronisation to local cache.
        /// </summary>
        /// <param name="cacheItemInfo">The cache item information.</param>
        /// <param name="hash">the cache item's hash value.</param>
        public void FinishAddOrUpdateCacheItem(CacheItemInfo cacheItemInfo, byte[] hash)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(FinishAddOrUpdateCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            if (hash == null)
            {
                throw new ArgumentException("Hash cannot be null!");
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                var item = GetCacheItem(ctx, cacheItemInfo.DictationId);
                if (item == null && Zentevik.GALNENIA.SpeechExec.Common.Constants.ExtensionConstants.fileHasMediaExtension(cacheItemInfo.FileName))
                {
                    item = GetCacheItem(ctx, cacheItemInfo);
                }

                if (item == null)
                {
                    throw new CacheItemNotFoundException(cacheItemInfo);
                }

                if (item.Operation != null || !item.IsDirty || item.Hash != null)
                {
                    throw new InvalidOperationException("This cache item is not waiting for finishing the registration! (operation and hash should be null, isDirty should be true)");
                }

                item.Hash = hash;
                item.FileName = cacheItemInfo.FileName;
                item.Hierarchy = cacheItemInfo.Hierarchy;
                item.WebDriveFolderId = cacheItemInfo.WebDriveFolderId;

                item.IsDirty = false;

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
            }
        }

        /// <summary>
        /// Deletes the specified cache item without any operation.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        public void DeleteCacheItem(Guid? dictationId, CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(DeleteCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, cacheItemId);
                if (item == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }

                if (item.Operation == ((byte)LastCacheItemOperation.Update))
                {
                    if (dictationId == null || dictationId == Guid.Empty)
                    {
                        throw new InvalidOperationException("The Dictation ID cannot be null or empty GUID.");
                    }

                    OldCacheItemBeforeUpdate oldItem = FindRelevantOldCacheItemBeforeUpdate(ctx, dictationId, cacheItemId);
                    ctx.OldCacheItemBeforeUpdates.Remove(oldItem);
                }

                ctx.CacheItems.Remove(item);

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);

                RaiseUploadQueueItemDeletedEvent(item.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash);
            }
        }

        /// <summary>
        /// Adds a cache item to local cache with NEW operation.
        /// </summary>
        /// <param name="cacheItemInfo">The cache item information.</param>
        /// <param name="hash">the cache item's hash value.</param>
        public void AddCacheItemWithNewOperation(CacheItemInfo cacheItemInfo, byte[] hash, bool setNewlyArrivedFlag, bool isBackgroundProcessed)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(AddCacheItemWithNewOperation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            if (hash == null)
            {
                throw new ArgumentException("Hash cannot be null!");
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem existingItem = GetCacheItem(ctx, cacheItemInfo);
                if (existingItem != null)
                {
                    ctx.CacheItems.Remove(existingItem);
                }

                AddCacheItemWithNewOperationToContext(ctx, cacheItemInfo, hash, setNewlyArrivedFlag, isBackgroundProcessed);
            }
        }

        /// <summary>
        /// Sets a cache item to be updated when the local cache is synchronized with SpeechExec Server.
        /// </summary>
        /// <param name="sourceCacheItemInfo">The cache item information for the cache item to be updated.</param>
        /// <param name="targetCacheItemInfo">The cache item information for the cache item to be modified to.</param>
        public void SetUpdateOperation(CacheItemInfo sourceCacheItemInfo, CacheItemInfoWithHash targetCacheItemInfo, bool isBackgroundProcessed)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(SetUpdateOperation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            if (targetCacheItemInfo.Hash == null)
            {
                throw new ArgumentException("Hash cannot be null!");
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, sourceCacheItemInfo);
                if (item == null)
                {
                    AddCacheItemWithNewOperationToContext(ctx, targetCacheItemInfo, targetCacheItemInfo.Hash, false, isBackgroundProcessed);
                    return;
                }

                if (item.IsDirty)
                {
                    throw new InvalidOperationException("Dirty flag of the specifed cache item is set!");
                }

                if (item.IsNewlyArrived)
                {
                    // Ensures, that the files of the dictation (with the same name) don't have the Newly Arrived status on a SetUpdateOperation, so
                    // they will be uploaded with BackgroundProcessId only after the next XML save. This is the third step.
                    GetCacheItemListOfDictation(ctx, item.GetSoundFileName(), item.Hierarchy, item.WebDriveFolderId, item.SubscriptionId).ForEach(c =>
                    {
                        c.IsNewlyArrived = false;
                    });
                }

                switch (item.Operation)
                {
                    case null:

                        OldCacheItemBeforeUpdate oldItem = sourceCacheItemInfo.CreateOldCacheItemBeforeUpdate(sourceCacheItemInfo.DictationId, item.Hash);
                        ctx.OldCacheItemBeforeUpdates.Add(oldItem);

                        CacheItem existingCacheItem = GetCacheItem(ctx, targetCacheItemInfo);

                        if (existingCacheItem != null && existingCacheItem != item)
                        {
                            ctx.CacheItems.Remove(existingCacheItem);
                        }

                        item.FileName = targetCacheItemInfo.FileName;
                        item.Hierarchy = targetCacheItemInfo.Hierarchy;
                        item.WebDriveFolderId = targetCacheItemInfo.WebDriveFolderId;
                        item.SubscriptionId = targetCacheItemInfo.SubscriptionId;

                        item.Hash = targetCacheItemInfo.Hash;
                        item.IsBackgroundProcessed = isBackgroundProcessed;
                        item.Operation = ((byte)LastCacheItemOperation.Update);
                        item.IsDirty = false;

                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                        break;

                    case (byte)LastCacheItemOperation.New:

                        existingCacheItem = GetCacheItem(ctx, targetCacheItemInfo);

                        if (existingCacheItem != null && existingCacheItem != item)
                        {
                            ctx.CacheItems.Remove(existingCacheItem);
                        }

                        item.FileName = targetCacheItemInfo.FileName;
                        item.Hierarchy = targetCacheItemInfo.Hierarchy;
                        item.WebDriveFolderId = targetCacheItemInfo.WebDriveFolderId;
                        item.SubscriptionId = targetCacheItemInfo.SubscriptionId;

                        item.Hash = targetCacheItemInfo.Hash;
                        item.IsBackgroundProcessed = isBackgroundProcessed;
                        item.Operation = ((byte)LastCacheItemOperation.New);
                        item.IsDirty = false;

                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                        break;

                    default:
                        throw new InvalidOperationException("Cache item to update has got a pending operation already!");
                }
            }
        }

        /// <summary>
        /// Sets the specified cache item to be deleted.
        /// If the item is being inserted to the local cache, then it will be only instantly deleted without setting a delete operation.
        /// </summary>
        /// <param name="cacheItemId">The cache item's identified.</param>
        public void SetDeleteOperation(CacheItemInfo cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(SetDeleteOperation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, cacheItemId);
                if (item == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }

                if (item.IsDirty)
                {
                    throw new InvalidOperationException("Dirty flag of the specifed cache item is set!");
                }

                switch (item.Operation)
                {
                    case (byte)LastCacheItemOperation.New:
                        ctx.CacheItems.Remove(item);
                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                        RaiseUploadQueueItemDeletedEvent(item.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash);
                        break;

                    case null:
                        item.Operation = ((byte)LastCacheItemOperation.Delete);
                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                        break;

                    default:
                        throw new InvalidOperationException("Cache item to update has got a pending operation already!");
                }
            }
        }

        /// <summary>
        /// Executes NEW, UPDATE or DELETE operation on the specified cache items and removes their operation.
        /// </summary>
        /// <param name="dictationId">The dictation ID of the cache items, only for the UPDATE operation.</param>
        /// <param name="cacheItemIdArray">The identifier of the cache items.</param>
        public void ExecuteCacheItemOperation(Guid? dictationId, CacheItemInfo[] cacheItemIdArray)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(ExecuteCacheItemOperation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                var deletedItems = new List<CacheItemInfo>();

                foreach (var cacheItemId in cacheItemIdArray)
                {
                    CacheItem item = GetCacheItem(ctx, cacheItemId);
                    if (item == null)
                    {
                        throw new CacheItemNotFoundException(cacheItemId);
                    }

                    if (item.Operation == null)
                    {
                        continue;
                    }

                    if (item.IsDirty)
                    {
                        throw new InvalidOperationException("Dirty flag of the specifed cache item is set!");
                    }

                    switch (item.Operation)
                    {
                        case ((byte)LastCacheItemOperation.New):
                            ExecuteNewOperation(ctx, item);
                            break;

                        case ((byte)LastCacheItemOperation.Update):
                            ExecuteUpdateOperation(ctx, item, dictationId);
                            break;

                        case ((byte)LastCacheItemOperation.Delete):
                            ExecuteDeleteOperation(ctx, item);
                            deletedItems.Add(item.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash);
                            break;

                        default:
                            throw new InvalidOperationException("Unknown cache item operation!");
                    }
                }

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);

                RaiseUploadQueueItemsDeletedEvent(deletedItems.ToArray());
            }
        }

        /// <summary>
        /// Gets the cache items for the specified folder.
        /// </summary>
        /// <param name="subsId">The subscription ID</param>
        /// <param name="folderId">The folder ID inside the subscription</param>
        /// <param name="postfix">Optional ending of the file names to filter by.</param>
        /// <returns>An enumerable contating all the cached items of the given folder.</returns>
        public IEnumerable<CacheItem> GetCacheItemsForFolder(int subsId, Guid folderId, string postfix = null)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemsForFolder));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (var context = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                var cacheItems = context.CacheItems.Where(x => x.SubscriptionId == subsId && x.WebDriveFolderId == folderId).ToArray();

                if (!string.IsNullOrEmpty(postfix))
                {
                    return cacheItems.Where(y => y.FileName.EndsWith(postfix));
                }

                return cacheItems;
            }
        }

        /// <summary>
        /// Gets a cache item.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        /// <returns>Returns the cache item.</returns>
        public CacheItemChangeInfo GetCacheItem(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, cacheItemId);
                if (item == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }

                return item.GetItemChangeInfoFromCacheItem();
            }
        }

        /// <summary>
        /// Gets the old cache item before update operation.
        /// </summary>
        /// <param name="dictationId">The ID of the cache item.</param>
        /// <returns>The old version of the cache item before an update operation.</returns>
        public CacheItemInfoWithHash GetOldCacheItemBeforeUpdate(Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetOldCacheItemBeforeUpdate));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                OldCacheItemBeforeUpdate oldItem = GetOldCacheItemBeforeUpdate(ctx, dictationId);
                if (oldItem == null)
                {
                    throw new CacheItemNotFoundException();
                }

                return new CacheItemInfoWithHash(oldItem.FileName, oldItem.Hierarchy, oldItem.WebDriveFolderId, oldItem.SubscriptionId, oldItem.Hash, oldItem.DictationId);
            }
        }

        /// <summary>
        /// Gets the old cache item before update operation.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        /// <returns>The old version of the cache item before an update operation.</returns>
        public CacheItemInfoWithHash GetOldCacheItemBeforeUpdate(CacheItemInfo cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetOldCacheItemBeforeUpdate));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                OldCacheItemBeforeUpdate oldItem = GetOldCacheItemBeforeUpdate(ctx, cacheItemId);
                if (oldItem == null)
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }

                return new CacheItemInfoWithHash(oldItem.FileName, oldItem.Hierarchy, oldItem.WebDriveFolderId, oldItem.SubscriptionId, oldItem.Hash, oldItem.DictationId);
            }
        }

        /// <summary>
        /// Determines whether a cache item exists with the specified ID.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        /// <returns>Returns true if exists, false otherwise.</returns>
        public bool DoesCacheItemExist(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(DoesCacheItemExist));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                return GetCacheItem(ctx, cacheItemId) != null;
            }
        }

        /// <summary>
        /// Gets all the pending cache items that are neither already in the upload queue, nor background processed.
        /// </summary>
        /// <param name="excludeBackgroundProcessedItems">If set to 'true' background processed items will be excluded, otherwise no.</param>
        /// <returns>All the items that are found.</returns>
        public List<CacheItemChangeInfo[]> GetPendingDictationCacheItemsNotInUploadQueue(int currentSubscriptionId, bool excludeBackgroundProcessedItems, bool isBackgroundProcessRunning)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), "GetPendingDictationCacheItems");

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                IEnumerable<CacheItem> dictationCacheItems = ctx.CacheItems // <- In this expression an IQueryable<CacheItem> is built, that is not run yet.
                    .Where(item => isBackgroundProcessRunning && excludeBackgroundProcessedItems ?
                                                                item.Operation != null &&
                                                                item.FileName.Length > 4 &&
                                                                string.Compare(item.FileName.Substring(item.FileName.Length - 4), ".xml", true) == 0 &&
                                                                item.CacheItemToUpload == null &&
                                                                item.SubscriptionId == currentSubscriptionId &&
                                                                !item.IsBackgroundProcessed :

                                                                item.Operation != null &&
                                                                item.FileName.Length > 4 &&
                                                                string.Compare(item.FileName.Substring(item.FileName.Length - 4), ".xml", true) == 0 &&
                                                                item.CacheItemToUpload == null &&
                                                                item.SubscriptionId == currentSubscriptionId)
                    .ToArray() // <= Previous IQueryable from the expression is returned here.
                    .Distinct(new CacheItemByDictationComparer()); //<= ToArray is neccessary for this.

                if (dictationCacheItems.Count() == 0)
                {
                    return null;
                }

                List<CacheItemChangeInfo[]> dictationCacheItemOperationInfos = new List<CacheItemChangeInfo[]>();

                foreach (CacheItem cacheItem in dictationCacheItems)
                {
                    dictationCacheItemOperationInfos.Add(GetCacheItemChangeInfoArrayOfDictation(ctx, cacheItem.GetSoundFileName(), cacheItem.Hierarchy, cacheItem.WebDriveFolderId, cacheItem.SubscriptionId));
                }

                return dictationCacheItemOperationInfos.Count == 0 ? null : dictationCacheItemOperationInfos;
            }
        }

        /// <summary>
        /// Gets the dirty cache item.
        /// </summary>
        /// <returns>Returns the dirty cache item.</returns>
        public CacheItemInfoWithHash GetDirtyCacheItem()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetDirtyCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = ctx.CacheItems.Where(c => c.IsDirty == true).FirstOrDefault();

                return item == null ? null : item.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash;
            }
        }

        /// <summary>
        /// Gets the change info array of the whole dictation of the specified cache item ID.
        /// </summary>
        /// <param name="dictationId">The specified cache item ID.</param>
        /// <returns>Retuns with the array of cache item change infos of the whole dictation of the specified cache item ID.</returns>
        public CacheItemChangeInfo[] GetCacheItemsOfDictation(Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemsOfDictation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem cacheItem = GetCacheItem(ctx, dictationId);
                if (cacheItem == null)
                {
                    return null;
                }

                string soundFileName = cacheItem.FileName.GetSoundFileNameOfDictationFile();

                return GetCacheItemChangeInfoArrayOfDictation(ctx, soundFileName, cacheItem.Hierarchy, cacheItem.WebDriveFolderId, cacheItem.SubscriptionId);
            }
        }

        /// <summary>
        /// Gets the change info array of the whole dictation of the specified cache item ID.
        /// </summary>
        /// <param name="cacheItemId">The specified cache item identifier.</param>
        /// <returns>Retuns with the array of cache item change infos of the whole dictation of the specified cache item ID.</returns>
        public CacheItemChangeInfo[] GetCacheItemsOfDictation(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemsOfDictation));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem cacheItem = GetCacheItem(ctx, cacheItemId);
                if (cacheItem == null)
                {
                    return null;
                }

                string soundFileName = cacheItemId.FileName.GetSoundFileNameOfDictationFile();

                return GetCacheItemChangeInfoArrayOfDictation(ctx, soundFileName, cacheItemId.Hierarchy, cacheItemId.WebDriveFolderId, cacheItemId.SubscriptionId);
            }
        }

        /// <summary>
        /// Undoes operations on the specified cache items.
        /// </summary>
        /// <param name="dictationId">The ID of the dictation containing the specified cache items.</param>
        /// <param name="cacheItemIdArray">The specified cache items' IDs.</param>
        public void UndoCacheItemOperations(Guid dictationId, CacheItemInfo[] cacheItemIdArray)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(UndoCacheItemOperations));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                var deletedItems = new List<CacheItemInfo>();

                foreach (var cacheItemId in cacheItemIdArray)
                {
                    CacheItem item = GetCacheItem(ctx, cacheItemId);
                    if (item == null)
                    {
                        throw new CacheItemNotFoundException(cacheItemId);
                    }

                    if (item.IsDirty)
                    {
                        throw new InvalidOperationException("Dirty flag of the specifed cache item is set!");
                    }

                    switch (item.Operation)
                    {
                        case ((byte)LastCacheItemOperation.Delete):
                            item.BeginUploadStarted = null;
                            item.Operation = null;
                            break;

                        case ((byte)LastCacheItemOperation.Update):

                            CacheItemInfoWithHash oldCacheItem = GetOldCacheItemForCurrentlyUpdatedCacheItem(dictationId, cacheItemId);
                            if (oldCacheItem == null)
                            {
                                throw new CacheItemNotFoundException(oldCacheItem);
                            }

                            OldCacheItemBeforeUpdate oldItem = GetOldCacheItemBeforeUpdate(ctx, oldCacheItem);
                            if (oldItem == null)
                            {
                                throw new CacheItemNotFoundException(oldCacheItem);
                            }
                            ctx.OldCacheItemBeforeUpdates.Remove(oldItem);

                            item.FileName = oldCacheItem.FileName;
                            item.Hierarchy = oldCacheItem.Hierarchy;
                            item.WebDriveFolderId = oldCacheItem.WebDriveFolderId;
                            item.SubscriptionId = oldCacheItem.SubscriptionId;
                            item.Hash = oldCacheItem.Hash;
                            item.IsDirty = false;

                            item.IsBackgroundProcessed = false;
                            item.BeginUploadStarted = null;
                            item.Operation = null;
                            break;

                        case ((byte)LastCacheItemOperation.New):
                            if (!item.FileName.EndsWith(".xml") && !ExtensionConstants.fileHasMediaExtension(item.FileName))
                            {
                                ctx.CacheItems.Remove(item);
                                deletedItems.Add(item.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash);
                                break;
                            }
                            item.BeginUploadStarted = null;
                            item.Operation = null;
                            break;

                        default:
                            item.BeginUploadStarted = null;
                            item.Operation = null;
                            break;
                    }
                }

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);

                RaiseUploadQueueItemsDeletedEvent(deletedItems.ToArray());
            }
        }

        /// <summary>
        /// Gets the 'Newly arrived' data attribute of the specific cache item.
        /// </summary>
        /// <param name="cacheItemId">The ID of the specific cache item.</param>
        /// <returns>Retunrs with the 'Newly arrived' data attribute of the specific cache item.</returns>
        public bool GetCacheItemNewlyArrivedValue(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetCacheItemNewlyArrivedValue));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            SQLiteCommand command = new SQLiteCommand("select IsNewlyArrived from CacheItem where FileName = @FileName AND WebDriveFolderId = @WebDriveFolderId AND subscriptionid = @subscriptionid and hierarchy = @hierarchy", _SQLiteConnection);

            command.Parameters.Add(new SQLiteParameter("@FileName", cacheItemId.FileName));
            command.Parameters.Add(new SQLiteParameter("@WebDriveFolderId", cacheItemId.WebDriveFolderId));
            command.Parameters.Add(new SQLiteParameter("@subscriptionid", cacheItemId.SubscriptionId));
            command.Parameters.Add(new SQLiteParameter("@hierarchy", cacheItemId.Hierarchy));

            using (command)
            using (SQLiteDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
            {
                if (!reader.Read())
                {
                    return false;
                }
                return (bool)reader.GetValue(0);
            }
        }

        /// <summary>
        /// Gets the dictation ID of a specific cache item.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        /// <returns>Returns with the dictation ID of a specific cache item.</returns>
        /// <exception cref="CacheItemNotFoundException">Throws if no cache item was found.</exception>
        public Guid GetDictationIdOfCacheItem(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetDictationIdOfCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            SQLiteCommand command = new SQLiteCommand("select DictationId from CacheItem where FileName = @FileName AND WebDriveFolderId = @WebDriveFolderId AND subscriptionid = @subscriptionid and hierarchy = @hierarchy",
                _SQLiteConnection);

            command.Parameters.Add(new SQLiteParameter("@FileName", cacheItemId.FileName));
            command.Parameters.Add(new SQLiteParameter("@WebDriveFolderId", cacheItemId.WebDriveFolderId));
            command.Parameters.Add(new SQLiteParameter("@subscriptionid", cacheItemId.SubscriptionId));
            command.Parameters.Add(new SQLiteParameter("@hierarchy", cacheItemId.Hierarchy));

            using (command)
            using (SQLiteDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
            {
                if (!reader.Read())
                {
                    throw new CacheItemNotFoundException(cacheItemId);
                }
                return (Guid)reader.GetValue(0);
            }
        }

        /// <summary>
        /// Gets the old cache item version for the specified cache item (before it was updated).
        /// </summary>
        /// <param name="dictationId">The dictation ID of the specified cache item.</param>
        /// <param name="searchedCacheItemInfo">The cache item ID of the specified cache item.</param>
        /// <returns>Returns with the old cache item version for the specified cache item (before it was updated).</returns>
        public CacheItemInfoWithHash GetOldCacheItemForCurrentlyUpdatedCacheItem(Guid? dictationId, CacheItemInfoWithoutId searchedCacheItemInfo)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), "GetOldCacheItemForCurrentlyUpdatedDictation");

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItemInfoWithHash[] oldDictationCacheItemInfoList = null;
                string soundFileName = null;

                OldCacheItemBeforeUpdate oldItem = dictationId != null ? GetOldCacheItemBeforeUpdate(ctx, dictationId.Value) : GetOldCacheItemBeforeUpdate(ctx, searchedCacheItemInfo);
                if (oldItem == null)
                {
                    CacheItem cacheItem = dictationId != null ? GetCacheItem(ctx, dictationId.Value) : GetCacheItem(ctx, searchedCacheItemInfo);
                    soundFileName = cacheItem.FileName.GetSoundFileNameOfDictationFile();
                    oldDictationCacheItemInfoList = GetOldCacheItemBeforeUpdateArrayOfDictation(ctx, soundFileName, cacheItem.Hierarchy, cacheItem.WebDriveFolderId, cacheItem.SubscriptionId);
                }
                else
                {
                    soundFileName = oldItem.FileName.GetSoundFileNameOfDictationFile();
                    oldDictationCacheItemInfoList = GetOldCacheItemBeforeUpdateArrayOfDictation(ctx, soundFileName, oldItem.Hierarchy, oldItem.WebDriveFolderId, oldItem.SubscriptionId);
                }

                return GetMatchingCacheItemByExtension(oldDictationCacheItemInfoList, searchedCacheItemInfo.FileName);
            }
        }

        /// <summary>
        /// Gets the cache item from the array having the same file extension as the specified file.
        /// </summary>
        /// <param name="dictationCacheItemInfos">The array of CacheItemInfoWithHash.</param>
        /// <param name="searchedCacheItemName">The file name of the specified cache item.</param>
        /// <returns>Returns with the cache item from the array having the same file extension as the specified file.</returns>
        public CacheItemInfoWithHash GetMatchingCacheItemByExtension(CacheItemInfoWithHash[] dictationCacheItemInfos, string searchedCacheItemName)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetMatchingCacheItemByExtension));

            CacheItemInfoWithHash oldCacheItem = null;

            if (dictationCacheItemInfos == null)
            {
                return null;
            }

            if (searchedCacheItemName.EndsWith(".xml"))
            {
                oldCacheItem = dictationCacheItemInfos.SingleOrDefault(x => x.FileName.EndsWith(".xml"));

            }
            else if (ExtensionConstants.fileHasMediaExtension(searchedCacheItemName))
            {
                oldCacheItem = dictationCacheItemInfos.SingleOrDefault(x => ExtensionConstants.fileHasMediaExtension(x.FileName));
            }
            else
            {
                oldCacheItem = dictationCacheItemInfos.SingleOrDefault(x => !x.FileName.EndsWith(".xml") && !ExtensionConstants.fileHasMediaExtension(x.FileName));
            }

            return oldCacheItem;
        }

        /// <summary>
        /// Updates the hash of the specified pending cache item.
        /// </summary>
        /// <param name="cacheItem">The specified pending cache item.</param>
        /// <param name="newHash">The new hash of the specified cache item.</param>
        public void UpdateHashOfPendingCacheItem(CacheItemInfo cacheItem, byte[] newHash)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(UpdateHashOfPendingCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, cacheItem);
                switch (item.Operation)
                {
                    case (byte)LastCacheItemOperation.Update:
                        item.Hash = newHash;
                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes 'OldCacheItemBeforeUpdates' that are orphaned (no current update releated to them).
        /// </summary>
        public void DeleteOrphanedOldCacheItems()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(DeleteOrphanedOldCacheItems));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                OldCacheItemBeforeUpdate[] orphanedItems = ctx.OldCacheItemBeforeUpdates.ToArray();

                if (orphanedItems.Length == 0)
                {
                    return;
                }

                if (ctx.CacheItems.Any(i => (int?)i.Operation == ((int?)LastCacheItemOperation.Update)))
                {
                    return;
                }

                ctx.OldCacheItemBeforeUpdates.RemoveRange(orphanedItems);

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
            }
        }

        /// <summary>
        /// Sets BeginUploadStarted.
        /// </summary>
        /// <param name="cacheItem">The cache item identifier.</param>
        /// <param name="value">The time the upload began.</param>
        public void SetBeginUploadStartedOfCacheItem(CacheItemInfo cacheItem, DateTime value)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(SetBeginUploadStartedOfCacheItem));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, cacheItem);
                if (item == null)
                {
                    throw new CacheItemNotFoundException(cacheItem);
                }

                item.BeginUploadStarted = value;
                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
            }
        }

        /// <summary>
        /// Deletes all the cache items except for the dirty one that match the specified cache item info. There
        /// should only be one, but in cases a copy/paste operation failed, duplicates could have been created.
        /// </summary>
        /// <param name="cacheItemId">The cache item info to compare with.</param>
        public void DeleteDuplicatedCacheItems(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(DeleteDuplicatedCacheItems));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                var cacheItemArray = GetCacheItems(ctx, cacheItemId);
                foreach (var item in cacheItemArray)
                {
                    if (!item.IsDirty)
                    {
                        ctx.CacheItems.Remove(item);

                        _EFUpdateHelper.SaveChangesOfContext(ctx, 5);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the specified cache item of a dictation to the upload queue.
        /// </summary>
        /// <param name="dictationId">The dictation ID of the cache item to add to the upload queue.</param>
        public void AddCacheItemOfDictationToUploadQueue(Guid dictationId, string accountName, DateTime queuedTime, byte priority, string extraInfo)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(AddCacheItemOfDictationToUploadQueue), "dictationId = {0}, accountName = {1}, queuedTime = {2}, priority = {3}", dictationId, accountName, queuedTime, priority);

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItem item = GetCacheItem(ctx, dictationId);
                if (item == null)
                {
                    return;
                }

                // If a cache item to upload already exists for this cache item, don't add it again, just return
                if (item.CacheItemToUpload != null)
                {
                    return;
                }

                CacheItemToUpload cacheItemToUpload = new CacheItemToUpload();
                cacheItemToUpload.CacheItem = item;
                cacheItemToUpload.AccountName = accountName;
                cacheItemToUpload.Priority = priority;
                cacheItemToUpload.QueuedTime = queuedTime;
                cacheItemToUpload.ExtraInfo01 = extraInfo;

                ctx.CacheItemToUploads.Add(cacheItemToUpload);

                _EFUpdateHelper.SaveChangesOfContext(ctx, 5);

                UploadQueueItemAdded?.Invoke(cacheItemToUpload.GetItemInfoFromCacheItemToUpload());
            }
        }

        /// <summary>
        /// Removes the specified cache item of a dictation from the upload queue.
        /// </summary>
        /// <param name="dictationId">The dictation ID of the cache item to remove from the upload queue.</param>
        public void RemoveCacheItemOfDictationFromUploadQueue(Guid dictationId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(RemoveCacheItemOfDictationFromUploadQueue), "{0}", dictationId);

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                CacheItemToUpload itemToUpload = GetCacheItemToUpload(ctx, dictationId);
                if (itemToUpload != null)
                {
                    CacheItemInfo deletedItem = itemToUpload.CacheItem.GetItemChangeInfoFromCacheItem().CacheItemInfoWithHash;

                    ctx.CacheItemToUploads.Remove(itemToUpload);

                    _EFUpdateHelper.SaveChangesOfContext(ctx, 5);

                    RaiseUploadQueueItemDeletedEvent(deletedItem, itemToUpload.ExtraInfo01);
                }
            }
        }

        /// <summary>
        /// Removes the specified dictation from the upload queue, if it exists only locally. This exists only locally also means if the
        /// operation is NEW.
        /// </summary>
        /// <param name="cacheItemId">The cache item identifier.</param>
        public void RemoveDictationFromUploadQueueIfExistsOnlyLocally(CacheItemInfoWithoutId cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(RemoveDictationFromUploadQueueIfExistsOnlyLocally));

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            try
            {
                SQLiteCommand command = new SQLiteCommand("select c.DictationId, c.Operation from CacheItem AS c INNER JOIN CacheItemToUpload AS u ON c.DictationId = u.DictationId where c.FileName = @FileName AND c.WebDriveFolderId = @WebDriveFolderId AND c.subscriptionid = @subscriptionid and c.hierarchy = @hierarchy", _SQLiteConnection);

                command.Parameters.Add(new SQLiteParameter("@FileName", cacheItemId.FileName));
                command.Parameters.Add(new SQLiteParameter("@WebDriveFolderId", cacheItemId.WebDriveFolderId));
                command.Parameters.Add(new SQLiteParameter("@subscriptionid", cacheItemId.SubscriptionId));
                command.Parameters.Add(new SQLiteParameter("@hierarchy", cacheItemId.Hierarchy));

                using (command)
                using (SQLiteDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    if (!reader.Read())
                    {
                        return;
                    }

                    int operation = int.Parse(reader.GetValue(1).ToString());
                    if (operation == 0)
                    {
                        Guid dictationId = Guid.Parse(reader.GetValue(0).ToString());
                        RemoveCacheItemOfDictationFromUploadQueue(dictationId);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets all the cache items from the upload queue for the specified subscription and account.
        /// </summary>
        /// <param name="subscriptionId">The ID of the subscription.</param>
        /// <param name="accountName">The name of the user.</param>
        /// <param name="commonFolderIds">The IDs of the subscription's common folders (like Transcribe Later).</param>
        /// <returns>The list of all the cache items in the upload queue.</returns>
        public CacheItemInfoToUpload[] GetUploadQueueContent(int subscriptionId, string accountName, IEnumerable<Guid> commonFolderIds)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(GetUploadQueueContent), "subscriptionId = {0}, accountName = {1}", subscriptionId, accountName);

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            var commonFolderIdSet = commonFolderIds != null ? new HashSet<Guid>(commonFolderIds) : new HashSet<Guid>();

            List<CacheItemInfoToUpload> infos = new List<CacheItemInfoToUpload>();

            using (Entities ctx = new Entities(_EntityConnectionString, SQLiteConnectionStrategy.Default))
            {
                foreach (var item in ctx.CacheItemToUploads.Where(c => c.AccountName.ToLower() == accountName.ToLower() &&
                                                                        c.CacheItem.SubscriptionId == subscriptionId ||
                                                                        commonFolderIdSet.Contains(c.CacheItem.WebDriveFolderId)))
                {
                    infos.Add(item.GetItemInfoFromCacheItemToUpload());
                }
            }

            return infos.ToArray();
        }

        /// <summary>
        /// Gets the existence state of the cache item in the upload queue.
        /// </summary>
        /// <param name="cacheItemId">The cache item ID.</param>
        /// <returns>Returns with the state of the cache item in the upload queue.</returns>
        public CacheItemStateInUploadQueue GetCacheItemStateInUploadQueue(CacheItemInfo cacheItemId)
        {
            Trace.LogEnter(nameof(LocalCacheRepository), "IsCacheItemInUploadQueue");

            if (!_Initialized)
            {
                throw new LocalCacheRepositoryNotInitializedException();
            }

            try
            {
                var commandText = "select c.Operation from CacheItem AS c INNER JOIN CacheItemToUpload AS u ON c.DictationId = u.DictationId where c.subscriptionid = @subscriptionid";
                if (cacheItemId.DictationId != Guid.Empty)
                {
                    commandText += " AND c.DictationId = @DictationID";
                }
                else
                {
                    commandText += " AND c.FileName = @FileName AND c.WebDriveFolderId = @WebDriveFolderId AND c.hierarchy = @hierarchy";
                }

                SQLiteCommand command = new SQLiteCommand(commandText, _SQLiteConnection);

                command.Parameters.Add(new SQLiteParameter("@subscriptionid", cacheItemId.SubscriptionId));

                if (cacheItemId.DictationId != Guid.Empty)
                {
                    command.Parameters.Add(new SQLiteParameter("@DictationID", cacheItemId.DictationId));
                }
                else
                {
                    command.Parameters.Add(new SQLiteParameter("@FileName", cacheItemId.FileName));
                    command.Parameters.Add(new SQLiteParameter("@WebDriveFolderId", cacheItemId.WebDriveFolderId));
                    command.Parameters.Add(new SQLiteParameter("@hierarchy", cacheItemId.Hierarchy));
                }

                using (command)
                using (SQLiteDataReader reader = command.ExecuteReader(CommandBehavior.SingleResult))
                {
                    if (!reader.Read())
                    {
                        return CacheItemStateInUploadQueue.NotInUploadQueue;
                    }
                    int value;
                    if (int.TryParse(reader.GetValue(0).ToString(), out value))
                    {
                        return value == 0 ? CacheItemStateInUploadQueue.OnlyExistsLocally : CacheItemStateInUploadQueue.WaitingForDeleteInUploadQueue;
                    }
                }
                return CacheItemStateInUploadQueue.ExistsOnServer;
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(GetCacheItemStateInUploadQueue));
                throw;
            }
        }

        /// <summary>
        /// Disposes the repository cleanly if not already disposed.
        /// </summary>
        public void Dispose()
        {
            Trace.LogEnter(nameof(LocalCacheRepository), nameof(Dispose));

            using (_SQLiteConnection)
            {
            }

            // On Windows Embedded 7 everything is slow. Sometimes this is happening to us:
            // A SQLiteConnection will be locked in dispose, because there is an active 'DataReader' object associated with it.
            // See: http://system.data.sqlite.org/index.html/tktview/36cb17740bf97c9ce977dd1979d0a0ec9049b655#stick_topic.
            // To avoid this a Garbage Collector run is executed here when the SQLiteConnectionStrategy.GCCollectAtDispose is set
            if (_SQLiteConnectionStrategy == SQLiteConnectionStrategy.GCCollectAtDispose)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        #endregion
    }
}
