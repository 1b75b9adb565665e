/*
 * Three recording states with explicit values that are not consecutive: STOP is 1, RECORD is 5 and
 * RECORD_PAUSE is 9.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal enum enNewDictRecordingState
    {
        STOP = 1,
        RECORD_PAUSE = 9,
        RECORD = 5
    }
}
