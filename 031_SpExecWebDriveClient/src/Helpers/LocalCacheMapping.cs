/*
 * Builds an in-memory lookup of locally cached XML dictation entries for one subscription folder
 * and answers lookups by dictation path. FillMapping must run before GetItem, which only reads the
 * dictionary that FillMapping fills; the dictionary is never cleared, so repeated fills add to it.
 * Both methods match entries through the same lowercase key made of file name and subfolder
 * hierarchy.
 */
namespace SpExec.WebDrive.Client.Helpers
{
  using System;
  using System.Collections.Generic;
  using Zentevik.GALNENIA.SpeechExec.Core;
  using Zentevik.GALNENIA.SpeechExec;
  using SpExec.WebDrive.LocalCache.Interfaces;
  using SpExec.WebDrive.LocalCache.Model;
  using SpExec.WebDrive.LocalCache.Model.SQLite;
  using SpExec.WebDrive.LocalCache.Repositories;

  public class LocalCacheMapping
  {
    /// <summary>
    /// Keyed by CreateDictationFileKey, so it holds at most one cache item per key.
    /// </summary>
    private readonly Dictionary<string, CacheItem> _localCacheDictationsList;
    private WebDriveUtility _webDriveUtility;

    public LocalCacheMapping()
    {
      _localCacheDictationsList = new Dictionary<string, CacheItem>();
      _webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
    }

    public virtual void FillMapping(int subscriptionId, Guid webDriveFolderId)
    {
      ILocalCacheRepository cacheRepository = ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>();

      //This operation returns only xml dictations.
      IEnumerable<CacheItem> cacheItems = cacheRepository.GetCacheItemsForFolder(subscriptionId, webDriveFolderId, ".xml");

      foreach (CacheItem cacheItem in cacheItems)
      {
        try
        {
          var dictationKey = CreateDictationFileKey(cacheItem.FileName, cacheItem.Hierarchy);
          // A key seen twice means the cache database holds duplicates: the entry is dropped from
          // the map and the repository deletes them, so GetItem then returns null for that
          // dictation.
          if (_localCacheDictationsList.ContainsKey(dictationKey))
          {
            //if mapping already contains element we have detected duplicated item in the LocalCache db
            //We should get rid on it for safety purpose
            _localCacheDictationsList.Remove(dictationKey);
            cacheRepository.DeleteDuplicatedCacheItems(new CacheItemInfoWithoutId(cacheItem.FileName, cacheItem.Hierarchy,
              webDriveFolderId, subscriptionId));
          }
          else
          {
            _localCacheDictationsList.Add(dictationKey, cacheItem);
          }
        }
        catch (Exception ex)
        {
          // A failure on one item is logged and the loop goes on with the next item.
          Trace.LogError(ex);
        }
      }
    }

    public virtual CacheItem GetItem(int subscriptionId, Guid webDriveFolderId, string dictationFileName)
    {
      if (string.IsNullOrEmpty(dictationFileName))
      {
        return null;
      }

      string fileName = System.IO.Path.GetFileName(dictationFileName);
      // The hierarchy is derived from the full path while only the bare file name is kept, giving
      // the same two parts FillMapping keyed on.
      string subfolderHierarchy = _webDriveUtility.ConstructSubfolderHierarchy(subscriptionId, webDriveFolderId, dictationFileName);
      CacheItem cacheItem = null;
      _localCacheDictationsList.TryGetValue(CreateDictationFileKey(fileName, subfolderHierarchy), out cacheItem);
      return cacheItem;
    }

    private string CreateDictationFileKey(string fileName, string subfolderHierarchy)
    {
      // Lowercased so lookups ignore case; for example "Memo.XML" in hierarchy "Sub" gives
      // "memo.xml_sub".
      return string.Format("{0}_{1}", fileName, subfolderHierarchy).ToLower();
    }
  }
}
