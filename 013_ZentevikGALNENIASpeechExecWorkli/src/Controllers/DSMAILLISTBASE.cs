/*
 * Mail-list dataset sharing the dictation table and its key, and adding no members.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    public class DSMAILLISTBASE : DSFILELIST
    {
        public DSMAILLISTBASE()
            : base()
        {
            Trace.LogEnter("DSMAILLISTBASE", "DSMAILLISTBASE");
        }
    }
}
