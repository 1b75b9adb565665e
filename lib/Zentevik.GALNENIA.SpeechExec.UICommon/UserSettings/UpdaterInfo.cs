/*
 * Carries the last run time that loadUpdaterInfo parses back with its stored DateTimeKind.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>When an update check last ran.</summary>
    public class UpdaterInfo
    {
        public UpdaterInfo(DateTime lastRunDateTime)
        {
            LastRunDateTime = lastRunDateTime;
        }

        public DateTime LastRunDateTime { get; }
    }
}
