/*
 * Three choices with implicit values; SpeechDrive is 0 and the default, and Cancel is 2.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Constants
{
    public enum NewDictTargetLocationUIType
    {
        SpeechDrive,
        LocalNetwork,
        Cancel
    }
}
