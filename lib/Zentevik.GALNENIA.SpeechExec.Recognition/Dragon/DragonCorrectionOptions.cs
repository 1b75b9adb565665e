/*
 * Holds the engine's correction options as plain auto-properties with no checks. Each one reads
 * false or 0 until set, so MaxCorrectionMenuChoices is 0 on a new instance.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The speech engine's correction options.</summary>
    public class DragonCorrectionOptions
    {
        public bool SelectBringsUpCorrectionMenu { get; set; }
        public bool SelectSearchesBackwards { get; set; }
        public bool CorrectBringsUpSpellDialog { get; set; }
        public bool SpellBringsUpSpellDialog { get; set; }
        public bool AutomaticallyAddWordsToVocabulary { get; set; }
        public bool ShowOnlyChoicesOnCorrection { get; set; }
        public bool AnchorCorrectionMenu { get; set; }
        public bool DoubleClickForCorrection { get; set; }
        public int MaxCorrectionMenuChoices { get; set; }
    }
}
