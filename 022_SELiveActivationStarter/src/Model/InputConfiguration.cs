/*
 * Plain holder for the role, the installed applications chosen for activation and two parsed views
 * of the command line. The empty constructor sets nothing, so every reference property starts null
 * and the role starts at its default value.
 */
using System.Collections.Generic;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Enums;

namespace SELive.ActivationStarter.Model
{
    internal class InputConfiguration
    {
        public SERole SEAppRole { get; set; }

        public List<InstalledApplicationInfo> ApplicationInfoListForActivation { get; set; }

        public ParsedCommandLineInformation ParsedCommandLine { get; set; }

        public ActivationCommandLineInformation ActivationCommandLineInformation { get; set; }

        public InputConfiguration()
        {
        }
    }
}
