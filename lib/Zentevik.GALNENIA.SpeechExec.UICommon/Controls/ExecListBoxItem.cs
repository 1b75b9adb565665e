namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>An entry of an <see cref="ExecListBox"/>: a value shown by its text, with the index of its picture (-1: none).</summary>
    public class ExecListBoxItem
    {
        public ExecListBoxItem(object value) : this(value, -1)
        {
        }

        public ExecListBoxItem(object value, int imageIndex)
        {
            Value = value;
            ImageIndex = imageIndex;
        }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Value == null ? "" : Value.ToString();
        }
    }
}
