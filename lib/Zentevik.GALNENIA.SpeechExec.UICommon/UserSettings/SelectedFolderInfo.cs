using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>The folder that was selected in the tree: its type and path.</summary>
    public class SelectedFolderInfo
    {
        public SelectedFolderInfo(FolderType storedFolderType, string storedFolderPath)
        {
            StoredFolderType = storedFolderType;
            StoredFolderPath = storedFolderPath;
        }

        public FolderType StoredFolderType { get; }

        public string StoredFolderPath { get; }
    }
}
