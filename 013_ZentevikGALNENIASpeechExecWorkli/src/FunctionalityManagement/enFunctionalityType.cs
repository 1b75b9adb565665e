/*
 * Six functionality kinds: Standard at 0, then AdaptivePlayback, Volume, Speed, Tone and
 * RecordingVolume at 1 to 5.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal enum enFunctionalityType
    {
        Standard,
        AdaptivePlayback,
        Volume,
        Speed,
        Tone,
        RecordingVolume
    }
}
