using SpExec.WebDrive.Client.Activation.Enums;

namespace SpExec.WebDrive.Client.Activation.Configuration.ViewModels
{
    /// <summary>The transcription service page of the SpeechDrive configuration.</summary>
    public class TranscriptionServicePageVM
    {
        public bool IsTranscriptionServiceAvailable { get; set; }

        public bool IsMultiSpeakersTranscriptionAvailable { get; set; }

        public NumberOfSpeakersOption SelectedNumberOfSpeakersOption { get; set; }
    }
}
