/*
 * An offline/online state plus a contract raising status and folder-refresh events, with a
 * settable offline flag.
 */
using System;

namespace SpExec.WebDrive.Client.Controllers
{
    public enum SELiveConnectionState
    {
        Offline,
        Online
    }
    public interface ISELiveConnectionManager
    {
        event Action<SELiveConnectionState> StatusChanged;
        event Action FolderRefreshFinished;
        bool IsOffline { get; set; }
    }
}
