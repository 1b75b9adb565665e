using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class TreeDisplayMode
    {
        public bool IsOnline { get; private set; }
        public bool IsTodoVisible { get; private set; }

        public TreeDisplayMode(bool isOnline, bool isTodoVisible)
        {
            // Traces the call with both argument values before they are stored.
            Trace.LogEnter("TreeDisplayMode", "TreeDisplayMode", "{0}, {1}", isOnline, isTodoVisible);
            IsOnline = isOnline;
            IsTodoVisible = isTodoVisible;
        }
    }
}
