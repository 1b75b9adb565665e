namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>A dictation property (or list column) that can be shown or hidden: its id and its caption.</summary>
    public class VisPropCheckItem
    {
        public VisPropCheckItem(string uniqueID, string text)
        {
            UniqueID = uniqueID;
            Text = text;
        }

        public string UniqueID { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
