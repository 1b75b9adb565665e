namespace Zentevik.GALNENIA.SpeechExec.Recognition.Enums
{
    /// <summary>The device buttons (and button gestures) that a user's hotkey or Dragon command can be bound to.</summary>
    public enum DragonCommandBindingKeys
    {
        None = 0,
        DictationCommand1,
        DictationCommand2,
        DictationCommand3,
        DictationCommand4,
        DictationCommand5,
        DictationCommand6,
        DictationCommand7,
        DictationCommand8,
        DictationCommand9,
        DictationCommand1DoubleClick,
        DictationCommand2DoubleClick,
        DictationCommand3DoubleClick,
        DictationCommand4DoubleClick,
        DictationCommand5DoubleClick,
        DictationCommand6DoubleClick,
        DictationCommand7DoubleClick,
        DictationCommand8DoubleClick,
        SDPWheelInc,
        SDPWheelDec
    }
}
