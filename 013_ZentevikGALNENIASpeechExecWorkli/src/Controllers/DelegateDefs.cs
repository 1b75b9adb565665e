/*
 * Declares five void delegate types, each taking a single event-arguments object, for the request
 * and settings-change events of the controllers namespace.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal delegate void DelRequestColumnMenuItems(RequestColumnMenuItemsEventArgs e);
    internal delegate void DelRequestSortMenuItems(RequestSortMenuItemsEventArgs e);
    internal delegate void DelUserSettingsChanged(UserSettingsChangedEventArgs e);
    internal delegate void DelRequestStateButtonCheckedState(RequestStateButtonCheckedStateEventArgs e);
    internal delegate void PlayRecCancelEventHandler(PlayRecCancelEventArgs e);
}
