namespace Zentevik.GALNENIA.SpeechExec.DPM.Interfaces
{
    public interface IDpmDictationDeleter
    {
        /// <summary>The names of the files that make up the dictation.</summary>
        string[] GetDictationFiles();
    }
}
