namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>Asks whether an update that was found is to be downloaded.</summary>
    public class QueryDownloadUpdateEventArgs
    {
        public QueryDownloadUpdateEventArgs(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }

        public bool DownloadUpdate { get; set; }
    }
}
