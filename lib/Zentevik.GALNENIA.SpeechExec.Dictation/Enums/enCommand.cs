/*
 * Switches for the recorder's behaviour, given by name only; their numbers follow member position,
 * so inserting or reordering members changes their values.
 */
namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Switches of the recorder's behaviour.</summary>
    public enum enCommand
    {
        RECORD_WITHOUT_DS2_RECORDING_FORMAT,
        START_NEW_SEQUENCE,
        SHOW_DIALOG_RECORD_SPOKEN_INSTRUCTIONS,
        SHOW_FORCE_APPEND_MODE_ALERT_SPEECH,
        IGNORE_ELECTRET_AT_RECORD_START,
        INSTRUCTION_CREATE_EMPTY_SEQUENCE,
        USE_SHORT_RECORD,
        IGNORE_LEVEL_TEST_RESULT,
        SHOW_RECORDING_FORMAT_ALERT
    }
}
