/*
 * View contract carrying two settable flags, one for a simple-player request and one for a stopped
 * check-out.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IRecordOrTranscribeDictationView : IWebDriveViewBase
    {
        bool SimplePlayerRequested { get; set; }
        bool IsCheckOutStopped { get; set; }
    }
}
