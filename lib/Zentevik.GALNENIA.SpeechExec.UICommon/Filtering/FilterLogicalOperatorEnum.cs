namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>How the items of a filter combine.</summary>
    public enum FilterLogicalOperatorEnum
    {
        And,
        Or
    }
}
