namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>How the value of a string property is entered.</summary>
    public enum enStringEditTypes
    {
        FREE_TEXT,
        /// <summary>Picked from its set of strings, which the user may extend.</summary>
        SET_OF_STRINGS
    }
}
