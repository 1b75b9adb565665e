using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>A SpeechLive speech recognition language in a combo box: its code as the key, its name as the text shown.</summary>
    public class VoiceRecognitionLanguageItem : ISeparatorComboBoxItem
    {
        public string Key { get; set; }

        public string DisplayedValue { get; set; }

        public override string ToString()
        {
            return DisplayedValue;
        }
    }
}
