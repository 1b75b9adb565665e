/*
 * Success is 0 and the next members count up to AlreadyLoaded at 7, then the values jump to 20 and
 * 21.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    enum FlexNetInitResults
    {
        Success, NotFound, NotLoaded, PlatformNotSupported, InitFailed,
        AllocationFailed, PreptoolNotUsed, AlreadyLoaded, 
        ServiceNotInstalled = 20, InsufficientRights = 21
    };
}
