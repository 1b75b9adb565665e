/*
 * Eight feature identifiers with implicit values 0 to 7.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum FeatureName
    {
        PDBI,
        PDSR,
        PTBI,
        PTSR,
        SDBI,
        STBI,
        PDDR,
        PTDR
    }
}
