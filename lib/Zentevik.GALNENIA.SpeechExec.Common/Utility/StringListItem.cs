namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>An entry of a list: its ID (e.g. a folder path) and the text shown for it.</summary>
    public class StringListItem
    {
        public StringListItem(string id, string text)
        {
            ID = id;
            Text = text;
        }

        public string ID { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
