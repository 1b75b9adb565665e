/*
 * Declares eight void delegate types for functionality events. Seven take a FunctionalityID, the
 * locked and enabled changes also take a bool, and DelVoidFunctionality takes nothing.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal delegate void DelFunctionalityLockedChanged(FunctionalityID funcID, bool bNewLockedState);
    internal delegate void DelFunctionalityAdded(FunctionalityID funcID);
    internal delegate void DelFunctionalityRemoved(FunctionalityID funcID);
    internal delegate void DelVoidFunctionality();
    internal delegate void DelFunctionalityExecutingFinished(FunctionalityID funcID);
    internal delegate void DelFunctionalityEnabledChanged(FunctionalityID funcID, bool bNewEnabledState);
    internal delegate void DelAudioFunctionality(FunctionalityID funcID);
    internal delegate void DelAdaptivePBFunctionality(FunctionalityID funcID);
}
