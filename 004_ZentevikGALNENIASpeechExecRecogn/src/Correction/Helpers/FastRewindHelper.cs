using SpExec.Recorder.Types.Audio;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Helpers
{
    /// <summary>Winding back in the correction: a rewind that still runs when the correction is taken down is stopped.</summary>
    public sealed class FastRewindHelper
    {
        private static readonly FastRewindHelper _i = new FastRewindHelper();

        public static FastRewindHelper I
        {
            get { return _i; }
        }

        public void Deinitialize()
        {
            Trace.LogEnter("FastRewindHelper", "Deinitialize");
            if (PlayManager.I.AudioManager != null && PlayManager.I.AudioState == AudioState.FastRewindControl)
            {
                PlayManager.I.NextAction = AudioState.Stop;
            }
        }
    }
}
