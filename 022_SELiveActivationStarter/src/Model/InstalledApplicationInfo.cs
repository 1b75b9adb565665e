/*
 * Adds the executable's full path to the registry record of an installed application. It reports
 * whether that file is present by asking a CoreIOOperation obtained from ObjectFactory.
 */
using SELive.ActivationStarter.Enums;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SELive.ActivationStarter.Utility;

namespace SELive.ActivationStarter.Model
{
    public class InstalledApplicationInfo : InstalledApplicationRegistryInfo    
    {
        public string ExecutableInstallationPath { get; set; }

        public SEAppFileExists ExecutableExists
        {
            get
            {
                Trace.LogEnter("InstalledApplicationInfo", "ExecutableExists");

                SEAppFileExists appFileExists = SEAppFileExists.NotExists;

                // Any exception from getting or calling the IO helper is logged and swallowed, so
                // the getter never throws and falls back to NotExists.
                try
                {
                    appFileExists = ObjectFactory.GetInstance<CoreIOOperation>().FileExists(ExecutableInstallationPath) ? SEAppFileExists.Exists : SEAppFileExists.NotExists;
                }
                catch (System.Exception ex)
                {
                    Trace.LogError(ex);
                }

                return appFileExists;
            }
        }
    }
}
