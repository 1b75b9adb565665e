/*
 * Two revocation outcomes; Failed is 0, so a default result reads as failure.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public enum RevocationResult
    {
        Failed,
        Ok
    }
}
