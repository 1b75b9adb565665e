using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.DictPropUI
{
    /// <summary>Turns a stored property value into the text the dialog shows, and the text back: a boolean is shown as yes or no.</summary>
    public class PropertyValueFormatter
    {
        private readonly string m_trueText;
        private readonly string m_falseText;

        public PropertyValueFormatter(string trueText, string falseText)
        {
            m_trueText = trueText;
            m_falseText = falseText;
        }

        public string Format(string value, enBasicTypes type)
        {
            if (type != enBasicTypes.BOOLEAN || string.IsNullOrEmpty(value))
                return value;
            bool b;
            return bool.TryParse(value, out b) ? (b ? m_trueText : m_falseText) : value;
        }

        /// <summary>The value to store for the shown text; a text that is neither yes nor no stays as it is.</summary>
        public string Parse(string text, enBasicTypes type)
        {
            if (type != enBasicTypes.BOOLEAN || string.IsNullOrEmpty(text))
                return text;
            if (string.Equals(text.Trim(), m_trueText, System.StringComparison.CurrentCultureIgnoreCase))
                return bool.TrueString;
            if (string.Equals(text.Trim(), m_falseText, System.StringComparison.CurrentCultureIgnoreCase))
                return bool.FalseString;
            return text;
        }
    }
}
