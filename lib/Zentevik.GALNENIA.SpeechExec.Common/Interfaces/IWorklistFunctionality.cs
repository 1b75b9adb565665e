namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>
    /// The Worklist's services (playback, password checks, conversion, dictation cache) handed to the settings
    /// windows. Nothing calls them through this interface yet, so it names none of them.
    /// </summary>
    public interface IWorklistFunctionality
    {
    }
}
