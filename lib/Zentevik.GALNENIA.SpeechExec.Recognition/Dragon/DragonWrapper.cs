using System;
using System.Linq;
using Dragon.Engine;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The suite's access to the installed Dragon speech engine.</summary>
    public class DragonWrapper
    {
        /// <summary>Set by tools that change Dragon's settings, so that the wrapper leaves Dragon's compatibility module as it is.</summary>
        public static bool DenyCompatibilityModuleReparation { get; set; }

        /// <summary>Points the installed Dragon (the newest environment) at the given roaming profile location. Returns 0 when done.</summary>
        public int UpdateRoamingSettings(string roamingLocation)
        {
            DragonEnvironment environment = DragonEnvironment.GetInstalled().LastOrDefault();
            if (environment == null)
                throw new InvalidOperationException("Dragon is not installed.");
            try
            {
                environment.SetRoamingLocation(roamingLocation);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("The roaming settings of Dragon could not be updated.", ex);
            }
            return 0;
        }
    }
}
