using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;

namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>What a web-drive thread works on: the progress window it reports to, and whether it was aborted.</summary>
    public class WebDriveThreadParamBase
    {
        public IProgressCallback ProgressForm { get; set; }

        public bool IsAborted { get; set; }
    }
}
