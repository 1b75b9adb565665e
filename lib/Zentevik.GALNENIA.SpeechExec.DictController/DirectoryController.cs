using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>
    /// Watches each added folder with a FileSystemWatcher and tells the owning DictationPropertyControl of
    /// dictations created, changed (sound or property file) and deleted, and of a folder that went away.
    /// </summary>
    internal class DirectoryController : IDirectoryController
    {
        private readonly DictationPropertyControl m_owner;
        private readonly Dictionary<int, FileSystemWatcher> m_watchers = new Dictionary<int, FileSystemWatcher>();
        private int m_nextHandle = 1;

        public DirectoryController(DictationPropertyControl owner)
        {
            m_owner = owner;
        }

        public ISynchronizeInvoke SynchronizingObject { get; set; }

        public bool PollingEnabled { get; set; }

        public bool PollingWindowsNetworkFoldersEnabled { get; set; }

        public int PollingIntervall { get; set; }

        public void AddDirectory(ref int handle, string directory, bool recursive, SimpleFileInfo[] knownFiles)
        {
            int id = handle = m_nextHandle++;
            FileSystemWatcher watcher = new FileSystemWatcher(directory.Replace('\\', Path.DirectorySeparatorChar))
                { IncludeSubdirectories = recursive, SynchronizingObject = SynchronizingObject };
            watcher.Created += (s, e) => OnChange(id, e.FullPath, WatcherChangeTypes.Created);
            watcher.Changed += (s, e) => OnChange(id, e.FullPath, WatcherChangeTypes.Changed);
            watcher.Deleted += (s, e) => OnChange(id, e.FullPath, WatcherChangeTypes.Deleted);
            watcher.Renamed += (s, e) =>
            {
                OnChange(id, e.OldFullPath, WatcherChangeTypes.Deleted);
                OnChange(id, e.FullPath, WatcherChangeTypes.Created);
            };
            watcher.Error += (s, e) =>
            {
                if (!Directory.Exists(directory))
                    m_owner.RaiseDeletedDirectory(id, directory);
            };
            watcher.EnableRaisingEvents = true;
            lock (m_watchers)
                m_watchers[id] = watcher;
        }

        public void RemoveDirectory(int handle)
        {
            lock (m_watchers)
            {
                FileSystemWatcher watcher;
                if (m_watchers.TryGetValue(handle, out watcher))
                {
                    watcher.Dispose();
                    m_watchers.Remove(handle);
                }
            }
        }

        public void DeInitialize()
        {
            lock (m_watchers)
            {
                foreach (FileSystemWatcher watcher in m_watchers.Values)
                    watcher.Dispose();
                m_watchers.Clear();
            }
        }

        private void OnChange(int handle, string path, WatcherChangeTypes change)
        {
            string soundFile = path;
            if (string.Equals(Path.GetExtension(path), ".xml", System.StringComparison.OrdinalIgnoreCase))
            {
                // a property file changed: its dictation is the sound file of the same name
                soundFile = null;
                if (DictFileMan.GetWebDriveHelper(path) != null && ExtensionConstants.fileHasMediaExtension(path.Substring(0, path.Length - 4)))
                {
                    // <sound>.xml of a web-drive dictation: the dictation is this file until its sound is downloaded
                    if (File.Exists(path.Substring(0, path.Length - 4)))
                        m_owner.RaiseFileEvent(handle, path.Substring(0, path.Length - 4), WatcherChangeTypes.Changed);
                    else
                        m_owner.RaiseFileEvent(handle, path, change);
                    return;
                }
                foreach (string extension in ExtensionConstants.MediaExtensions)
                {
                    string candidate = Path.ChangeExtension(path, extension);
                    if (File.Exists(candidate))
                        soundFile = candidate;
                }
                if (soundFile == null)
                    return;
                change = WatcherChangeTypes.Changed;
            }
            else if (!ExtensionConstants.fileHasMediaExtension(path))
            {
                return;
            }
            // the watcher hands its events on in any order (under Mono a move is a Deleted and a Created): the file as it is now tells whether it came or went
            if (!File.Exists(soundFile))
                change = WatcherChangeTypes.Deleted;
            else if (change == WatcherChangeTypes.Deleted)
                change = WatcherChangeTypes.Created;
            m_owner.RaiseFileEvent(handle, soundFile, change);
        }
    }
}
