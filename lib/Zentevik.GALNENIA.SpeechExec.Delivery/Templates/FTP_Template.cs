namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    /// <summary>An upload: the server and the folder on it the files go to.</summary>
    public class FTP_Template : TemplateClass
    {
        public string FTPServer { get; set; }

        public string MainPath { get; set; }
    }
}
