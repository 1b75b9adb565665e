using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    /// <summary>What the online view model does before its state changes.</summary>
    [Flags]
    public enum ActionsBeforeViewModelStateChange
    {
        None = 0,
        EnablePreviousNavigation = 1,
        EnableEarlierNavigation = 2,
        EnableSpeechMikeSupport = 4
    }
}
