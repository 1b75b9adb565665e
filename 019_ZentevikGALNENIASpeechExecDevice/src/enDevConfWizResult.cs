namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>The outcome of a wizard step or of the whole wizard.</summary>
    public enum enDevConfWizResult
    {
        Success,
        Error,
        Cancelled,
        NoDeviceConnected,
        TooManyDevicesConnected,
        UnknownLFHNumber,
        VECDeviceConnected,
        WirelessOutOfRange,
        enWizardSuccessful = Success,
    }
}
