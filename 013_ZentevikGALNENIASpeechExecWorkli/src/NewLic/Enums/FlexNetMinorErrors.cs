/*
 * Two explicit error codes on a uint base, so they compare directly with unsigned codes.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum FlexNetMinorErrors : uint
    {
        ActivationInfoRejected = 41147,
        LicensingServiceNotFound = 71000
    }
}
