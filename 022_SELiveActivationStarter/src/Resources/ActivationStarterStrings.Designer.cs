using System.Globalization;
using System.Resources;

namespace SELive.ActivationStarter.Resources
{
    /// <summary>The program's texts (ActivationStarterStrings.resx).</summary>
    internal class ActivationStarterStrings
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return s_resourceManager ?? (s_resourceManager = new ResourceManager("SELive.ActivationStarter.Resources.ActivationStarterStrings", typeof(ActivationStarterStrings).Assembly)); }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string TitleError { get { return ResourceManager.GetString("TitleError", Culture); } }

        internal static string ErrorWhenStartingApplicationForActivation { get { return ResourceManager.GetString("ErrorWhenStartingApplicationForActivation", Culture); } }

        internal static string DownloadApplication { get { return ResourceManager.GetString("DownloadApplication", Culture); } }

        internal static string CheckingForInstalledApplicationsSuitableForActivation { get { return ResourceManager.GetString("CheckingForInstalledApplicationsSuitableForActivation", Culture); } }

        internal static string CheckingStartableApplications { get { return ResourceManager.GetString("CheckingStartableApplications", Culture); } }

        internal static string FinishedCheckingForSuitableApplications { get { return ResourceManager.GetString("FinishedCheckingForSuitableApplications", Culture); } }
    }
}
