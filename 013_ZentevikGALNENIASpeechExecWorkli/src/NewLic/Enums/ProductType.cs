/*
 * Lists four product-type codes as enum values.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum ProductType
    {
        PD,
        PT,
        SD,
        ST,
    }
}
