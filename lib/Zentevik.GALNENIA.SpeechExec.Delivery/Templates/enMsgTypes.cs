/*
 * Message type enumeration with e-mail as its only member.
 */
namespace Zentevik.GALNENIA.SpeechExec.Delivery.Templates
{
    public enum enMsgTypes
    {
        EMail
    }
}
