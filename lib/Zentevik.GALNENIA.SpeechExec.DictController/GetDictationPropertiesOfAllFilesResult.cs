namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The dictations of a folder: their properties and the files the folder holds.</summary>
    public class GetDictationPropertiesOfAllFilesResult
    {
        public IDictationProperty[] DictationProperties { get; set; }

        public SimpleFileInfo[] FileInfos { get; set; }
    }
}
