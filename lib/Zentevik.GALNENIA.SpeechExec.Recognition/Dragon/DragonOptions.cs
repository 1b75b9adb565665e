namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The options of the speech engine that the suite shows and changes.</summary>
    public class DragonOptions
    {
        public DragonCorrectionOptions DragonCorrectionOptions { get; set; }

        public DragonAdvancedOptions DragonAdvancedOptions { get; set; }
    }
}
