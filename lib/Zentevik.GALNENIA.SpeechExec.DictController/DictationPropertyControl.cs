/*
 * Keeps the properties of dictations in a cache and raises events about them. The cache is keyed
 * by sound file path and guarded by locking on the dictionary itself. GetDictationProperty fills
 * it lazily, and folder reads go through it. File events from DirectoryController remove an entry
 * before they are raised, so the next read loads the file again. SaveCache and LoadCache carry
 * entries over to the next start, and the XML file's write time decides which of them are still
 * valid. Initialize must run first, or the configuration getters return nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>
    /// Reads the properties of dictations (one at a time or a folder at once), keeps those it read in a cache (which
    /// can be saved to a file and taken back at the next start),
    /// gives the dictation property configuration and the folder watcher, and tells of dictations that change.
    /// </summary>
    public class DictationPropertyControl
    {
        /// <summary>
        /// Only case is ignored in the keys: a relative path and a full path to the same file are
        /// two different entries. Every use of the cache locks this dictionary.
        /// </summary>
        private readonly Dictionary<string, IDictationProperty> m_cache = new Dictionary<string, IDictationProperty>(StringComparer.OrdinalIgnoreCase);
        private DictationPropertyConfiguration m_configuration;
        /// <summary>
        /// Created on the first GetDirectoryController call, and then shared by every caller.
        /// </summary>
        private DirectoryController m_directoryController;

        public event NewDictationDelegate NewDictationEvent;
        public event EditedDictationDelegate EditedDictationEvent;
        public event LockedDictationDelegate LockedDictationEvent;
        public event UnlockedDictationDelegate UnlockedDictationEvent;
        public event DeletedDictationDelegate DeletedDictationEvent;
        public event DeletedDirectoryDelegate DeletedDirectoryEvent;
        public event ChangedStateDirectoryDelegate ChangedStateDirectoryEvent;
        public event Action<int, enDirectoryEventType, string> SpeechExecLinkFileChangedEvent;

        /// <summary>Reads the dictation property configuration file (ExInvalidPropertyConfig when it is corrupt).</summary>
        public void Initialize(string dictPropConfigFile)
        {
            m_configuration = new DictationPropertyConfiguration(dictPropConfigFile);
        }

        /// <summary>The properties of the configuration, in its order.</summary>
        public IDictationPropertyInformation[] PropertyInformations
        {
            // Before Initialize this returns an empty array rather than null.
            get { return m_configuration == null ? new IDictationPropertyInformation[0] : m_configuration.Properties; }
        }

        public void GetDictationPropertyConfiguration(ref IDictationPropertyConfiguration configuration)
        {
            // Null until Initialize has run.
            configuration = m_configuration;
        }

        public void GetDirectoryController(ref IDirectoryController directoryController)
        {
            if (m_directoryController == null)
                m_directoryController = new DirectoryController(this);
            directoryController = m_directoryController;
        }

        /// <summary>The properties of one dictation, from the cache when it holds them.</summary>
        public void GetDictationProperty(string dictFileSpec, ref IDictationProperty properties)
        {
            // The file is read while the lock is held. Concurrent requests for the same file
            // therefore get one shared object, but other cache users wait while it is read.
            lock (m_cache)
            {
                if (!m_cache.TryGetValue(dictFileSpec, out properties))
                {
                    properties = new DictationProperty(dictFileSpec);
                    m_cache[dictFileSpec] = properties;
                }
            }
        }

        /// <summary>The dictations of a folder (and its subfolders when recursive) and the files it holds.</summary>
        public GetDictationPropertiesOfAllFilesResult GetDictationPropertiesOfAllFiles(string folder, bool useCache, bool recursive, bool includeSpecialInstructionVersion)
        {
            List<IDictationProperty> properties = new List<IDictationProperty>();
            // Every sound file goes through the cache. With useCache false, each entry is removed
            // first, so the file is read again and the new object replaces the old one in the
            // cache.
            foreach (string soundFile in DictFileMan.GetSoundFiles(folder, recursive))
            {
                IDictationProperty property = null;
                if (!useCache)
                    DeleteFileFromCache(soundFile);
                GetDictationProperty(soundFile, ref property);
                properties.Add(property);
            }
            // FileInfos lists every file, not only sound files, and uses the same recursion.
            // GetFiles throws DirectoryNotFoundException for a missing folder.
            SimpleFileInfo[] files = new DirectoryInfo(folder)
                .GetFiles("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Select(f => new SimpleFileInfo(f.FullName, f.LastWriteTime, f.Length))
                .ToArray();
            return new GetDictationPropertiesOfAllFilesResult { DictationProperties = properties.ToArray(), FileInfos = files };
        }

        public void GetDictationPropertiesOfAllFiles(string folder, out IDictationProperty[] properties)
        {
            // Always bypasses the cache and searches recursively. The file list is dropped.
            properties = GetDictationPropertiesOfAllFiles(folder, false, true, false).DictationProperties;
        }

        public void SaveFileToCache(IDictationProperty properties)
        {
            lock (m_cache)
                m_cache[properties is DictationProperty ? ((DictationProperty)properties).FileSpec : properties.DictationFileName] = properties;
        }

        public void DeleteFileFromCache(string dictFileSpec)
        {
            lock (m_cache)
                m_cache.Remove(dictFileSpec);
        }

        public void RefreshCacheForDirectory(string directory)
        {
            // Turned into a full path without a trailing separator, so "dict" and "dict" with a
            // separator at the end give the same key.
            string folder = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
            lock (m_cache)
            {
                // Only files directly in the folder are removed; files in subfolders stay. ToList
                // copies the keys first, because removing entries while enumerating Keys would
                // throw.
                foreach (string file in m_cache.Keys.Where(f => string.Equals(Path.GetDirectoryName(Path.GetFullPath(f)), folder, StringComparison.OrdinalIgnoreCase)).ToList())
                    m_cache.Remove(file);
            }
        }

        public void ClearCache()
        {
            lock (m_cache)
                m_cache.Clear();
        }

        /// <summary>
        /// Writes the cached properties to <paramref name="cacheFile"/>, each with the time of its XML file, so that
        /// LoadCache takes back those whose file is unchanged.
        /// </summary>
        public void SaveCache(string cacheFile)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("DictationCache"));
            lock (m_cache)
            {
                // Entries that are not DictationProperty objects, and those whose XML file doesn't
                // exist, are not written.
                foreach (DictationProperty property in m_cache.Values.OfType<DictationProperty>().Where(p => File.Exists(p.XMLFileName)))
                {
                    XmlElement dictation = (XmlElement)root.AppendChild(doc.CreateElement("Dictation"));
                    dictation.SetAttribute("File", property.FileSpec);
                    // The time is the one the XML file has when the cache is saved, not when its
                    // properties were read.
                    dictation.SetAttribute("Written", XmlFileTime(property.FileSpec));
                    foreach (KeyValuePair<string, string> pair in property.Values)
                    {
                        XmlElement value = (XmlElement)dictation.AppendChild(doc.CreateElement("Property"));
                        value.SetAttribute("Id", pair.Key);
                        // A null value is written without a Value attribute, and LoadCache reads a
                        // missing attribute back as null. This keeps null and "" apart.
                        if (pair.Value != null)
                            value.SetAttribute("Value", pair.Value);
                    }
                }
            }
            // The file is written after the lock is released. An existing file is overwritten.
            doc.Save(cacheFile);
        }

        /// <summary>Takes the properties that SaveCache wrote into the cache, but not those whose XML file changed or went since.</summary>
        public void LoadCache(string cacheFile)
        {
            // A missing cache file is ignored. A corrupt one makes Load throw XmlException.
            if (!File.Exists(cacheFile))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(cacheFile);
            lock (m_cache)
            {
                foreach (XmlElement dictation in doc.DocumentElement.SelectNodes("Dictation"))
                {
                    string soundFile = dictation.GetAttribute("File");
                    // The times are compared as strings of ticks, so any difference, even one
                    // tick, discards the entry and the dictation is read again later.
                    if (!File.Exists(DictFileMan.GetXmlFileName(soundFile)) || XmlFileTime(soundFile) != dictation.GetAttribute("Written"))
                        continue;
                    // Overwrites any entry that was already read for the same file.
                    m_cache[soundFile] = new DictationProperty(soundFile, dictation.SelectNodes("Property").Cast<XmlElement>()
                        .Select(p => new KeyValuePair<string, string>(p.GetAttribute("Id"), p.HasAttribute("Value") ? p.GetAttribute("Value") : null)));
                }
            }
        }

        private static string XmlFileTime(string soundFile)
        {
            // Ticks of the UTC write time, written with invariant culture, so the string doesn't
            // depend on the time zone or the culture.
            return File.GetLastWriteTimeUtc(DictFileMan.GetXmlFileName(soundFile)).Ticks.ToString(CultureInfo.InvariantCulture);
        }

        internal void RaiseFileEvent(int handle, string soundFile, WatcherChangeTypes change)
        {
            // The entry is removed before the event is raised, so a handler that calls
            // GetDictationProperty gets values read freshly from the file.
            DeleteFileFromCache(soundFile);
            switch (change)
            {
                case WatcherChangeTypes.Deleted:
                    DeletedDictationEvent?.Invoke(handle, soundFile);
                    break;
                case WatcherChangeTypes.Created:
                    // The object passed with these events is new and is not put into the cache.
                    NewDictationEvent?.Invoke(handle, new DictationProperty(soundFile));
                    break;
                // Covers every change type other than Deleted and Created.
                default:
                    EditedDictationEvent?.Invoke(handle, new DictationProperty(soundFile));
                    break;
            }
        }

        internal void RaiseDeletedDirectory(int handle, string directory)
        {
            DeletedDirectoryEvent?.Invoke(handle, directory);
        }
    }
}
