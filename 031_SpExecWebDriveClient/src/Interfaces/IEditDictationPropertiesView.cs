/*
 * View contract to make dictation properties read-only, with a settable array of opened
 * dictations.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IEditDictationPropertiesView : IWebDriveViewBase
    {
        void SetDictationPropertiesReadOnly();
        string[] OpenedDictations { get; set; }
    }
}
