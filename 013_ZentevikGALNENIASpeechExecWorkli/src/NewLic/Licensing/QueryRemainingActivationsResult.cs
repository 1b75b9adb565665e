/*
 * Holds the two flags that the remaining-activations check returns.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class QueryRemainingActivationsResult
    {
        public bool IsActivationPossible { get; set; }
        public bool IsSpeechExecCanBeStarted { get; set; }
    }
}
