using SELive.ActivationStarter.Enums;
using Zentevik.GALNENIA.SpeechExec;

namespace SELive.ActivationStarter.Model
{
    /// <summary>
    /// Base document containing the application type and installation folder
    /// </summary>
    public class InstalledApplicationRegistryInfo
    {
        public SEAppType ApplicationType { get; set; }

        public string InstallationFolder { get; set; }

        public InstalledApplicationRegistryInfo()
        {
            Trace.LogEnter("InstalledApplicationRegistryInfo", "InstalledApplicationRegistryInfo");
        }
    }
}
