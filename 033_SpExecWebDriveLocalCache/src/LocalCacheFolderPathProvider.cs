/*
 * Builds the local disk paths for one product's cache database files and cached dictation files,
 * all under a product folder inside the user's local application data. The constructor picks a
 * short product folder name from the application type and the author role. Every getter then
 * derives its path from that one value through GetProductAppDataFolder, so one instance always
 * points at one product folder. Paths are only computed: nothing here creates or checks folders or
 * files.
 */
namespace SpExec.WebDrive.LocalCache
{
    using Zentevik.GALNENIA.SpeechExec.Common.Enums;
    using Zentevik.GALNENIA.SpeechExec;
    using System;
    using System.IO;

    using Model;

    public class LocalCacheFolderPathProvider
    {
        /// <summary>
        /// Joined with the platform separator by Path.Combine, while the cache file getters below
        /// embed literal backslashes in their subpaths.
        /// </summary>
        public static readonly string WEBDRIVE_DICTATIONS_SUBPATH = Path.Combine("SpeechDrive", "Dictations");

        /// <summary>
        /// Set once by the constructor and never changed afterwards, so all getters on an instance
        /// agree on the product folder.
        /// </summary>
        private string _ProductNameAcronym;

        public LocalCacheFolderPathProvider(WorklistAppType appType, bool isAuthor)
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "LocalCacheFolderPathProvider", "{0}", isAuthor);
            // An unknown WorklistAppType makes InitalizeProductNameAcronym throw, so the
            // constructor fails before any path can be requested.
            _ProductNameAcronym = InitalizeProductNameAcronym(appType, isAuthor);
        }

        private string InitalizeProductNameAcronym(WorklistAppType appType, bool isAuthor)
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "InitalizeProductNameAcronym", "{0}", isAuthor);
            // Umbrella is the only type that yields a two-letter name: with isAuthor false it
            // gives "PT". Standard follows the role alone, so it shares folders "D" and "T" with
            // the Dictation and Transcription types.
            switch (appType)
            {
                case WorklistAppType.Umbrella:
                    return isAuthor ? "PD" : "PT";
                case WorklistAppType.Dictation:
                    return "D";
                case WorklistAppType.Transcription:
                    return "T";
                case WorklistAppType.Standard: // one application, dictating or transcribing by its role
                    return isAuthor ? "D" : "T";
                default:
                    throw new InvalidOperationException("Invalid (unknown) WorklistAppType enum value!");
            }
        }

        private string GetProductAppDataFolder()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetProductAppDataFolder");
            // DoNotVerify returns the path even when the folder does not exist, so the getters
            // never touch the disk.
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            // Example: for the Umbrella type with an author this gives the local application data
            // folder followed by Zentevik Speech\SpeechExec\PD.
            return Path.Combine(localAppData, "Zentevik Speech", "SpeechExec", _ProductNameAcronym);
        }

        public virtual string GetLocalCacheDbFilesRootFolder()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDbFilesRootFolder");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache");
        }

        public virtual string GetLocalCacheDbFilePath()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDbFilePath");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache\\WebDriveLocalCache101.sdf");
        }

        public virtual string GetLocalCacheSQLiteDbFilePath()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheSQLiteDbFilePath");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache\\SpLiveLocalCache_11_8.sqlite");
        }


        public virtual string GetLocalCacheDbFilePathVersion100()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDbFilePathVersion100");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache\\WebDriveLocalCache100.sdf");
        }

        public virtual string GetLocalCacheDbFilePathVersion86()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDbFilePathVersion86");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache\\WebDriveLocalCache86.sdf");
        }

        public virtual string GetLocalCacheDbFilePathVersion80()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDbFilePathVersion80");
            return Path.Combine(GetProductAppDataFolder(), "SpeechDrive\\Cache\\WebDriveLocalCache80.sdf");
        }

        public virtual string GetLocalCacheDictationsRootFolder()
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDictationsRootFolder");
            return Path.Combine(GetProductAppDataFolder(), WEBDRIVE_DICTATIONS_SUBPATH);
        }

        public virtual string GetLocalCacheDictationsFolderForSubscriptionIDFolderId(int subscriptionID, Guid seLiveFolderID)
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalCacheDictationsFolderForSubscriptionIDFolderId", "{0}, {1}", subscriptionID, seLiveFolderID);
            // Example: subscription 42 gives the product folder plus SpeechDrive\Dictations\42 and
            // then the GUID in its default hyphenated text form.
            return Path.Combine(Path.Combine(Path.Combine(GetProductAppDataFolder(), WEBDRIVE_DICTATIONS_SUBPATH), subscriptionID.ToString()), seLiveFolderID.ToString());
        }

        public virtual string GetLocalPathForCacheItem(CacheItemInfoWithoutId cacheItem)
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalPathForCacheItem");
            // Unpacks the cache item's fields and uses the overload below, so both overloads build
            // the same path.
            return GetLocalPathForCacheItem(cacheItem.SubscriptionId, cacheItem.WebDriveFolderId, cacheItem.Hierarchy, cacheItem.FileName);
        }

        public virtual string GetLocalPathForCacheItem(int subscriptionId, Guid seLiveFolderID, string hierarchy, string filename)
        {
            Trace.LogEnter(nameof(LocalCacheFolderPathProvider), "GetLocalPathForCacheItem", "subsId = {0}, webFolderId = {1}, hierarchy = {2}, filenam = {3}", subscriptionId, seLiveFolderID, hierarchy, filename);
            string rootFolderForSubscriptionId = this.GetLocalCacheDictationsFolderForSubscriptionIDFolderId(subscriptionId, seLiveFolderID);
            // A null, empty or whitespace-only hierarchy adds no folder level, and the file then
            // sits directly in the subscription and folder ID folder.
            if (!string.IsNullOrWhiteSpace(hierarchy))
            {
                rootFolderForSubscriptionId = Path.Combine(rootFolderForSubscriptionId, hierarchy);
            }
            // The file name is appended last and is not checked, so it must be a plain name for
            // the result to stay inside the cache folder.
            return Path.Combine(rootFolderForSubscriptionId, filename);
        }
    }
}
