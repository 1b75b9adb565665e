using System;
using System.Collections.Generic;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.DirNameCaching
{
    /// <summary>
    /// Keeps the subdirectory lists of network folders, whose listing is slow: a list is read again only
    /// when the folder's last write time (which changes when a subdirectory is added, removed or renamed)
    /// differs from the one it was read at. Other folders are always listed directly.
    /// </summary>
    public sealed class DirNameCacheManager
    {
        private static readonly DirNameCacheManager s_instance = new DirNameCacheManager();

        private readonly Dictionary<string, KeyValuePair<DateTime, string[]>> m_cache =
            new Dictionary<string, KeyValuePair<DateTime, string[]>>(StringComparer.OrdinalIgnoreCase);

        private DirNameCacheManager() { }

        public static DirNameCacheManager I
        {
            get { return s_instance; }
        }

        /// <summary>The full paths of the subdirectories of <paramref name="path"/>.</summary>
        public string[] getDirectories(string path, VolumeInfo volume)
        {
            if (volume == null || volume.VolumeType != VolumeTypes.Network)
                return Directory.GetDirectories(path);

            DateTime lastWrite = Directory.GetLastWriteTimeUtc(path);
            lock (m_cache)
            {
                KeyValuePair<DateTime, string[]> entry;
                if (m_cache.TryGetValue(path, out entry) && entry.Key == lastWrite)
                    return (string[])entry.Value.Clone();
            }

            string[] dirs = Directory.GetDirectories(path);
            lock (m_cache)
                m_cache[path] = new KeyValuePair<DateTime, string[]>(lastWrite, dirs);
            return (string[])dirs.Clone();
        }
    }
}
