/*
 * Holds flags that tell listeners which groups of user settings changed.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal class UserSettingsChangedEventArgs
    {
        internal bool FolderSettingsChanged = false;
        internal bool DpmManualPathSettingsChanged = false;
        /// <summary>
        /// These two flags start true, unlike the path flags above, so they count as changed unless
        /// cleared.
        /// </summary>
        internal bool UserNameChanged = true;
        internal bool PriorityThresholdChanged = true;
    }
}
