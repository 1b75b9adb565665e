/*
 * Handlers receive the edited properties and may set Cancel on them.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes
{
    public delegate void PropertyListCancelEventHandler(PropertyListCancelEventArgs e);
}
