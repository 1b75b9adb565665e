namespace SpeechExec.Recognition.Settings.UI.Toolbar
{
    /// <summary>The fixed Ctrl+key shortcuts of the text editors.</summary>
    public enum RtfHotkeys
    {
        NoHotkey,
        Bold,
        Italic,
        Underline,
        AlignLeft,
        AlignCenter,
        AlignRight,
        Undo,
        Redo,
        Copy
    }
}
