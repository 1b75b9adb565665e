/*
 * Identifies an adaptive playback function; the seconds argument becomes the ChangeBy step and the
 * type is fixed to AdaptivePlayback.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
	internal class AdaptivePlaybackHotkeyableFunctionalityID : AudioFeatureHotkeyableFunctionalityID
	{
		internal AdaptivePlaybackHotkeyableFunctionalityID(string idBase, int iAdaptivePBSeconds)
		: base(idBase, enFunctionalityType.AdaptivePlayback, iAdaptivePBSeconds)
		{
			setType(enFunctionalityType.AdaptivePlayback);
		}
	}
}
