namespace Zentevik.GALNENIA.SpeechExec.Recognition.Enums
{
    /// <summary>The formatting voice commands the engine hands to the recognition window's text.</summary>
    public enum VoiceCommand
    {
        Bold,
        UnBold,
        Italic,
        Unitalic,
        Underline,
        Ununderline
    }
}
