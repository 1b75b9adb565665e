namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Parts of the recorder window that the host shows or hides.</summary>
    public enum enUIElement
    {
        ALL_FILE_OP_BUTTONS,
        TOOLBAR,
        CANCEL_OR_OK,
        USER_LABELS
    }
}
