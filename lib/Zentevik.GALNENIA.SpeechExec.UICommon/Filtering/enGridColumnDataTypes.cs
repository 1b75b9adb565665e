namespace Zentevik.GALNENIA.SpeechExec.UICommon.Filtering
{
    /// <summary>The kind of values a grid column holds, as far as filtering needs it.</summary>
    public enum enGridColumnDataTypes
    {
        String,
        Integer,
        Bool,
        DateTime,
        ByteFlags
    }
}
