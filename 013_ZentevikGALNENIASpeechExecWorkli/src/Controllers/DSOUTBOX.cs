/*
 * Outbox dataset using the mail-list dataset unchanged, apart from trace logging.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    public class DSOUTBOX : DSMAILLISTBASE
    {
        public DSOUTBOX()
            : base()
        {
            Trace.LogEnter("DSOUTBOX", "DSOUTBOX");
        }
    }
}
