namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>Whether a top folder of the tree was expanded.</summary>
    public class FolderExpandedStateInfo
    {
        public FolderExpandedStateInfo(bool isExpanded)
        {
            IsExpanded = isExpanded;
        }

        public bool IsExpanded { get; }
    }
}
