namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>
    /// A language for which a reference dictation property configuration exists: Text is the language's
    /// name for display, Value its code as DictationPropertyConfigUpdater.Update takes it.
    /// </summary>
    public class DictPropConfigLanguage
    {
        public DictPropConfigLanguage(string text, string value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; private set; }

        public string Value { get; private set; }
    }
}
