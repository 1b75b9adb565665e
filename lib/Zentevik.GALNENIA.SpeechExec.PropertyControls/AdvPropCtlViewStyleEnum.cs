namespace Zentevik.GALNENIA.SpeechExec.PropertyControls
{
    /// <summary>How a property list lays out its rows: plain, or with a separator column between name and value.</summary>
    public enum AdvPropCtlViewStyleEnum
    {
        Normal,
        ColumnSeperator
    }
}
