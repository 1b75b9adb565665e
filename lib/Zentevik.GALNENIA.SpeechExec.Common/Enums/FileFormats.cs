namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The audio file type of a dictation as the file list stores it (column WL_EXTENSION);
    /// 6 and 7 are the template and the corrected recognition file the file list checks for.</summary>
    public enum FileFormats
    {
        Wav = 0,
        Ds2 = 1,
        Dss = 2,
        Mp3 = 3,
        Dra = 4,
        Wma = 5,
        M4A = 8
    }
}
