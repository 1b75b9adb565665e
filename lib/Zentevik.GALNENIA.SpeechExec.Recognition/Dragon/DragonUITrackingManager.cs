using Dragon.Engine;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>Turns Dragon's tracking of the suite's user interface on or off in every installed Dragon.</summary>
    public static class DragonUITrackingManager
    {
        /// <summary>The programs of the suite that Dragon may track.</summary>
        private static readonly string[] SE_APPLICATIONS = { "SEDict.exe", "SETrans.exe", "SEPDict.exe", "SEPTrans.exe" };

        public static void SetUITrackingForAllInstalledDragonEnvironments(string application, bool on)
        {
            foreach (DragonEnvironment environment in DragonEnvironment.GetInstalled())
            {
                environment.SetApplicationUITracking(application, on);
            }
        }

        public static void SetUITrackingForAllInstalledDragonEnvironmentsInAllSeApplications(bool on)
        {
            foreach (string application in SE_APPLICATIONS)
            {
                SetUITrackingForAllInstalledDragonEnvironments(application, on);
            }
        }
    }
}
