namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>Watches folders for dictations that come, change and go.</summary>
    public interface IDirectoryController
    {
        void AddDirectory(ref int handle, string directory, bool recursive, SimpleFileInfo[] knownFiles);
        void RemoveDirectory(int handle);
        void DeInitialize();
        bool PollingEnabled { get; set; }
        bool PollingWindowsNetworkFoldersEnabled { get; set; }
        int PollingIntervall { get; set; }
    }
}
