namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum ProductName
    {
        PDBI,
        PDSR,
        PDCO,
        PDUB,
        PDUS,
        PTBI,
        PTSR,
        PTCO,
        PTUB,
        PTUS,
        SDBI,
        STBI,
        PDDR, // Zentevik SpeechExec DR Dictate
        PTDR, // Zentevik SpeechExec DR Transcribe
    }
}
