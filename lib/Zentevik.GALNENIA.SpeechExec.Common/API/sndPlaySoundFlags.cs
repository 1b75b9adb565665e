using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.API
{
    /// <summary>How <see cref="APIHelper.sndPlaySound"/> plays a sound file.</summary>
    [Flags]
    public enum sndPlaySoundFlags
    {
        SND_SYNC = 0x0,
        SND_ASYNC = 0x1,
        /// <summary>Plays nothing (rather than the default sound) when the file can't be played.</summary>
        SND_NODEFAULT = 0x2
    }
}
