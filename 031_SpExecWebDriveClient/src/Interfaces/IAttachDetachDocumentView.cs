/*
 * View contract to attach or detach a document by dictation file path, where attaching returns a
 * bool.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IAttachDetachDocumentView : IWebDriveViewBase
    {
        bool AttachDocument(string dictationFilePath);
		void DetachDocument(string dictationFilePath);
    }
}
