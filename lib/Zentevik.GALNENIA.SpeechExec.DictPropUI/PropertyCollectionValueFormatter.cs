namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    /// <summary>The formatter the dictation property dialogs show values with; until the program sets one, values show as stored.</summary>
    public class PropertyCollectionValueFormatter
    {
        private static readonly PropertyCollectionValueFormatter s_instance = new PropertyCollectionValueFormatter();

        private PropertyCollectionValueFormatter()
        {
            Formatter = new PropertyValueFormatter(bool.TrueString, bool.FalseString);
        }

        public static PropertyCollectionValueFormatter I
        {
            get { return s_instance; }
        }

        public PropertyValueFormatter Formatter { get; private set; }

        public void Initialize(PropertyValueFormatter formatter)
        {
            Formatter = formatter;
        }
    }
}
