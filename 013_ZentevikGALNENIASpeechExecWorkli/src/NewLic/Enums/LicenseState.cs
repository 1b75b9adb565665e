/*
 * License states; NonExisting is explicitly 0, so an unset value reads as NonExisting, and the
 * other states are 1 to 7.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum LicenseState
    {
        NonExisting = 0,
        Activated,
        Trial,
        Demo,
        Expired,
        ActivationPending,
        Unavailable,
        Valid
    }
}
