namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    /// <summary>How the dictation properties dialog is being closed.</summary>
    public enum enDictPropDialogPressedButtonEnum
    {
        OK,
        /// <summary>Closed without OK (Cancel, Skip all or the window's close box).</summary>
        CloseNoOK
    }
}
