namespace Zentevik.GALNENIA.SpeechExec.Recognition.WinAPI
{
    /// <summary>The window messages the recognition windows handle.</summary>
    public enum Message
    {
        /// <summary>WM_QUERYENDSESSION: Windows asks whether the session may end.</summary>
        QueryEndSession = 0x0011
    }
}
