namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Buttons of the recorder window that the host handles.</summary>
    public enum enUIControlEvent
    {
        FINISH,
        SUSPEND,
        CANCEL,
        CLOSE,
        EDIT_PROGRESS_PROPERTIES,
        DICTATION_PROPERTY,
        MARK_BEGIN_OF_SELECTION,
        MARK_END_OF_SELECTION,
        DELETE_MARKED_SECTION,
        UNDO_LAST_DELETION
    }
}
