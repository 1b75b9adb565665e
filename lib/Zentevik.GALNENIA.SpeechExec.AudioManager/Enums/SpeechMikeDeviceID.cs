namespace Zentevik.GALNENIA.SpeechExec.AudioManager.Enums
{
    /// <summary>The pedal configurations of a foot control.</summary>
    public enum SpeechMikeDeviceID
    {
        FootControlNormal = 1,
        FootControlTranscrPool = 2,
        FootControl3Buttons = 3,
    }
}
