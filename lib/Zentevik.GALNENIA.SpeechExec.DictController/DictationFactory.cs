/*
 * Creates a Dictation for a sound file name without checking that the file exists.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public static class DictationFactory
    {
        public static Dictation CreateDictation(string soundFileName)
        {
            return new Dictation(soundFileName);
        }
    }
}
