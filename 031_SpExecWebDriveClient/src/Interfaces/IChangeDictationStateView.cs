/*
 * View contract with one call that sets a dictation's state from its file path.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IChangeDictationStateView : IWebDriveViewBase
    {
        void SetDictationState(string dictationFilePath);
    }
}
