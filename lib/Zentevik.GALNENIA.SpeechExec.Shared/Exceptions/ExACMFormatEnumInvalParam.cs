namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>No audio format could be enumerated, so the application has none to record or convert to.</summary>
    public class ExACMFormatEnumInvalParam : ExecBaseException
    {
        public ExACMFormatEnumInvalParam() : base("No supported audio format is available.") { }
    }
}
