namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>What a product key check found.</summary>
    public enum ProductKeyValidationResult
    {
        InvalidKey,
        InvalidPrefix,
        Valid,
        Invalid,
        ValidButWrongProductOrVersion
    }
}
