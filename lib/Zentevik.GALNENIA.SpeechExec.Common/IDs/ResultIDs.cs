namespace Zentevik.GALNENIA.SpeechExec.Common.IDs
{
    /// <summary>The results that the option buttons of a task dialog return (the numbers follow DialogResult where one fits).</summary>
    public enum ResultIDs
    {
        RESULT_OK = 1,
        RESULT_IGNORE = 5,
        RESULT_PLAY = 100
    }
}
