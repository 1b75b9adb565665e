/*
 * Sent-items dataset using the mail-list dataset unchanged, apart from trace logging.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    public class DSSENTITEMS : DSMAILLISTBASE
    {
        public DSSENTITEMS()
            : base()
        {
            Trace.LogEnter("DSSENTITEMS", "DSSENTITEMS");
        }
    }
}
