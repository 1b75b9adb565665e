namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public class SEProTelemetryArguments
    {
        public string FileExtension { get; set; }
        public string DictationLength { get; set; }
        public string IsEncrypted { get; set; }//options: yes, no
        public string DragonNaturallySpeakingEdition { get; set; }//options: Home, Premium, Professional, Legal, Medical, Copy Provided
        public string DragonNaturallySpeakingVersion { get; set; }
    }
}
