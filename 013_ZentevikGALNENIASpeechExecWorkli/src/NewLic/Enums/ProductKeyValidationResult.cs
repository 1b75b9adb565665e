/*
 * Lists the three possible outcomes of validating a product key.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum ProductKeyValidationResult
    {
        InvalidKey,
        InvalidPrefix,
        Valid
    }
}
