using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Exceptions
{
    /// <summary>No machine id could be found to bind the licence to.</summary>
    public class FlexnetMachineIDIsEmptyException : Exception
    {
        public FlexnetMachineIDIsEmptyException() : base("The machine id is empty.")
        {
        }
    }
}
