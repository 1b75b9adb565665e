namespace Zentevik.GALNENIA.SpeechExec.Recognition.Offline.Adaptation
{
    /// <summary>A word to add to a profile's vocabulary: how it is written and how it is spoken.</summary>
    public class VocabularyEntry
    {
        public VocabularyEntry(string writtenForm, string spokenForm)
        {
            WrittenForm = writtenForm;
            SpokenForm = spokenForm;
        }

        public string WrittenForm { get; private set; }
        public string SpokenForm { get; private set; }
    }
}
