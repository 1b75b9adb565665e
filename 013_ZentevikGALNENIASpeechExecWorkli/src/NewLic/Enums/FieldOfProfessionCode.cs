/*
 * Fourteen profession codes with implicit values, from AB at 0 through OT at 13.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum FieldOfProfessionCode
    {
        AB, 
        BA,
        CO,
        GB,
        GO,
        IN,
        JP,
        LE,
        ME,
        PU,
        SU,
        TO,
        TR,
        OT
    }
}
