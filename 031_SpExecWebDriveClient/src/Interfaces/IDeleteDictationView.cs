/*
 * Delete-view contract whose dequeue call reports one of three outcomes; NotInQueue is the zero
 * value, which is also the default.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public enum DequeueForDeleteResult
    {
        NotInQueue = 0,
        Dequeued,
        CannotDequeue
    }

    public interface IDeleteDictationView : IWebDriveViewBase
    {
        DequeueForDeleteResult DequeueDictation(string dictationFilePath);
        void DeleteDictation(string dictationFilePath);
    }
}
