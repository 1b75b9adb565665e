namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>The pedal layouts of a foot control; the preview images are named after them.</summary>
    public enum enFootControlPedalStyle
    {
        enUnknownPedalStyle,
        NotSelected,
        AuthClassic,
        AuthInternational,
        AuthAdvanced,
        TranClassic,
        TranInternational,
        TranInternationalWithoutEOL,
        TranAdvancedA,
        TranAdvancedB,
        Custom,
    }
}
