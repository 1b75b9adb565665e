namespace Zentevik.GALNENIA.SpeechExec.Common.Interfaces
{
    /// <summary>An entry of a combo box with separators, identified by its key.</summary>
    public interface ISeparatorComboBoxItem
    {
        string Key { get; }
    }
}
