using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;

namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>A choice in a pedal combo box: the pedal event and the text the combo shows.</summary>
    public class FootControlPedalItem
    {
        public FootControlPedalItem(SpeechMikeControlDeviceEvent key, string displayedName)
        {
            Key = key;
            DisplayedName = displayedName;
        }

        public SpeechMikeControlDeviceEvent Key { get; private set; }

        public string DisplayedName { get; private set; }

        public override string ToString()
        {
            return DisplayedName;
        }
    }
}
