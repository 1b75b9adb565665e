namespace Zentevik.GALNENIA.SpeechExec.SR
{
    /// <summary>A file handed to a recognizer: the dictation's audio file and the file in a format the engine accepts.</summary>
    public struct SConversionStruct
    {
        public string m_sSourceFileName;
        public string m_sConvertedFileName;
    }
}
