using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>What may not be done with a dictation (stored as its integer value).</summary>
    [Flags]
    public enum enRestriction
    {
        None = 0,
        NoSoundEdit = 1,
        NoDictPropEdit = 2,
        NoDelete = 4,
        All = NoSoundEdit | NoDictPropEdit | NoDelete
    }
}
