/*
 * Contract for reporting progress: text, an int value, indeterminate and visible states, success
 * or failure messages, an advanced title and an advanced UI switch.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces
{
    public interface IProgressHandler
    {
        void SetProgressText(string text);
        void SetProgressValue(int value);
        void SetProgressIndeterminateState(bool isIndeterminate);
        void SetProgressVisibility(bool isVisibility);
        void SetProgressFinishedSuccessfully(string text);
        void SetProgressFailed(string text);
        void SetProgressAdvancedTitle(string text);
        void SetAdvancedUI(bool mode);
    }
}
