using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    [Flags]
    public enum TrustFlags : uint
    {
        Untrusted = 0,
        /// <summary>
        /// Restore flag controls whether or not the return/activation periods persist across uninstallations.
        /// </summary>
        TrustRestore = 1,
        /// <summary>
        /// Host flag controls whether or not a license is bound to a particular hardware/software configuration.
        /// </summary>
        TrustHost = 2,
        /// <summary>
        /// Time flag controls whether or not the clock is trusted.
        /// </summary>
        TrustTime = 4,
        FullyTrusted = TrustRestore | TrustHost | TrustTime,
    };
}
