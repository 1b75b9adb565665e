/*
 * Nine uint-backed fulfillment kinds with explicit values 0 to 8; Unknown is 0, so an unset value
 * reads as Unknown.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum FulfillmentTypes : uint
    {
        Unknown = 0,
        Trial = 1,
        ShortCode = 2,
        Emergency = 3,
        ServedActivation = 4,
        ServedOverdraftActivation = 5,
        PublisherActivation = 6,
        PublisherOverdraftActivation = 7,
        UnitTest = 8
    }
}
