namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Buttons of a control device (SpeechMike, foot control, DPM).</summary>
    public enum enAudioControlDeviceEvent
    {
        PRESSED_RECORD,
        PRESSED_STOP,
        PLAY_BACK,
        PRESSED_FAST_FORWARD,
        PRESSED_REWIND,
        PRESSED_END_OF_LETTER,
        PRESSED_PRIORITY,
        PRESSED_INSTRUCTION,
        PRESSED_INDEX,
        PRESSED_OVERWRITE,
        PRESSED_DICTATIONPROPERTY,
        PRESSED_HEADER,
        PRESSED_DELETEHEADER,
        PRESSED_F1,
        PRESSED_F2,
        PRESSED_F3,
        PRESSED_F4,
        PRESSED_DPM_BUTTON,
        PRESSED_DPM_F1,
        PRESSED_DPM_F2,
        PRESSED_DPM_F3,
        PRESSED_DPM_OK
    }
}
