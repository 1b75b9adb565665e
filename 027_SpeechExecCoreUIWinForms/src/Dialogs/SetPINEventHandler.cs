namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>Sets a new PIN (with the PUK where one is needed); false when the PUK is wrong.</summary>
    public delegate bool SetPINEventHandler(string puk, string newPin);
}
