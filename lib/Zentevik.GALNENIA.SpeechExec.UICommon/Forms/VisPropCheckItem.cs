namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>An item of a check list: a property or column ID and the text shown for it.</summary>
    public class VisPropCheckItem
    {
        public VisPropCheckItem(string uniqueID, string text)
        {
            UniqueID = uniqueID;
            Text = text;
        }

        public string UniqueID { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
