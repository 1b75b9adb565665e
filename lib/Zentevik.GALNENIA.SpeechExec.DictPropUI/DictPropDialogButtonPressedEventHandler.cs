/*
 * Handler signature for CloseDialogBox; setting e.Cancel keeps the dialog open.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    public delegate void DictPropDialogButtonPressedEventHandler(DictPropDialogButtonPressedEventArgs e);
}
