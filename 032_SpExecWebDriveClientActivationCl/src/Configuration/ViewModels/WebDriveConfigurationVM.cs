using SpExec.WebDrive.Client.Activation.ClientSettings;

namespace SpExec.WebDrive.Client.Activation.Configuration.ViewModels
{
    /// <summary>The SpeechDrive configuration over the client settings; the Standard author licence is told apart.</summary>
    public class WebDriveConfigurationVM
    {
        public WebDriveConfigurationVM(DSAPPSETTINGS settings, bool isStandardLicense)
        {
            Settings = settings;
            IsStandardLicense = isStandardLicense;
            TranscriptionServicePageVM = new TranscriptionServicePageVM();
        }

        public DSAPPSETTINGS Settings { get; private set; }

        public bool IsStandardLicense { get; private set; }

        public TranscriptionServicePageVM TranscriptionServicePageVM { get; private set; }
    }
}
