/*
 * Handler signature taking a slider's new integer value and the enAudioType it sets.
 */
namespace Zentevik.GALNENIA.SpeechExec.AudioCustomControls
{
    public delegate void SliderValueChangedEventHandler(int value, enAudioType type);
}
