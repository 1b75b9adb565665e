namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering
{
    /// <summary>How far an administrator locked the user's filters.</summary>
    public enum FilterLockType
    {
        None,
        Enabled,
        Disabled,
        DisabledOnlyBasicFilters
    }
}
