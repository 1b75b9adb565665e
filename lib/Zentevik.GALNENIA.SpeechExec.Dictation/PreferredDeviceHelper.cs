namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>
    /// Finds the sound device the user prefers. The sound devices belong to the audio engine, which is not
    /// here: no device is known, so every name gives the default device (-1) and every id no name.
    /// </summary>
    public static class PreferredDeviceHelper
    {
        public static int FindPreferredAudioDeviceID(bool forPlayback, string deviceName)
        {
            return -1;
        }

        public static string FindPreferredAudioDeviceName(bool forPlayback, int deviceId)
        {
            return "";
        }
    }
}
