/*
 * Reports the installed speech engine by calling DragonEnvironment.GetInstalled() again on every
 * property read, with nothing cached. The version and product come from the array's last entry,
 * and with none installed they fall back to 0 and an empty product.
 */
using System.Linq;
using Dragon.Engine;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>What is installed of the speech engine: the newest installed environment decides.</summary>
    public class DragonEnvironmentInfo
    {
        public bool IsDragonAvailable
        {
            get { return DragonEnvironment.GetInstalled().Length > 0; }
        }

        public int DragonMajorVersion
        {
            get { return DragonEnvironment.GetInstalled().LastOrDefault()?.MajorVersion ?? 0; }
        }

        /// <summary>
        /// Returns the same value as IsDragonAvailable: true only when at least one environment is
        /// installed.
        /// </summary>
        public bool IsDragonInstalled
        {
            get { return IsDragonAvailable; }
        }

        public int DragonMinorVersion
        {
            get { return DragonEnvironment.GetInstalled().LastOrDefault()?.MinorVersion ?? 0; }
        }

        public DragonProductInfo DragonProductInfo
        {
            get { return new DragonProductInfo(DragonEnvironment.GetInstalled().LastOrDefault()?.Product ?? ""); }
        }
    }
}
