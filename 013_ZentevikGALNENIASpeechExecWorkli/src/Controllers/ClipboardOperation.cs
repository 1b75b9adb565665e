/*
 * Three clipboard operation kinds; Cut is 0 and so is the default value.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal enum ClipboardOperation { Cut, Copy, Other }
}
