using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager.ExtensionMethods
{
    public static class AudioStateExtension
    {
        /// <summary>The name of the state as the recorder shows it (the states the recorder words itself are worded there).</summary>
        public static string ToDescription(this AudioState state)
        {
            return state.ToString();
        }
    }
}
