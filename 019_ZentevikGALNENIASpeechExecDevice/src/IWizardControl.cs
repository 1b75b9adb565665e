namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>A page set of the device configuration wizard, as its host steps through it.</summary>
    public interface IWizardControl
    {
        bool LoadWizard();

        string ShowNextPage();

        string ShowPreviousPage();

        bool IsLastPage { get; }

        bool IsMandatorySelectionPage { get; }

        string FirstPage { get; }

        enDevConfWizResult UploadDeviceSettings();
    }
}
