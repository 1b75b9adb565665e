/*
 * What the licensing wizard is doing. LicensingWizardVM chooses NewLicense or ReactivateExpired
 * from the trial's state.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums
{
    public enum LicensingOperationType
    {
        NewLicense,
        ReactivateExpired,
        RepairLicense
    }
}
