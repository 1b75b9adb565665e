namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>Watches folders for dictations that come, change and go.</summary>
    public interface IDirectoryController
    {
        void AddDirectory(ref int handle, string directory, bool recursive, SimpleFileInfo[] knownFiles);
        void RemoveDirectory(int handle);
        void DeInitialize();
        /// <summary>The object on whose thread the changes are told (the window the watched folders' lists are bound to).</summary>
        System.ComponentModel.ISynchronizeInvoke SynchronizingObject { get; set; }
        bool PollingEnabled { get; set; }
        bool PollingWindowsNetworkFoldersEnabled { get; set; }
        int PollingIntervall { get; set; }
    }
}
