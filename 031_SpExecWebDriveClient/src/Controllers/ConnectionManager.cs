using SELive.Service.Logic.Controllers;
using System;

namespace SpExec.WebDrive.Client.Controllers
{
  public class ConnectionManager : ISELiveConnectionManager
  {
    #region Variables

    SELiveConnectionState _connectionState;

    #endregion

    #region Events

    /// <summary>
    /// Raised when status of current connection with the service is changed.
    /// </summary>
    public virtual event Action<SELiveConnectionState> StatusChanged;

    /// <summary>
    /// Occurs when [folder refresh finished].
    /// </summary>
    public virtual event Action FolderRefreshFinished;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="SpExec.WebDrive.Client.Controllers.ConnectionManager"/> is offline.
    /// </summary>
    /// <value>
    ///   <c>true</c> if offline; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IsOffline
    {
      get { return _connectionState == SELiveConnectionState.Offline; }
      set
      {
        SELiveConnectionState lastConnectionState = _connectionState;
        _connectionState = value ? SELiveConnectionState.Offline : SELiveConnectionState.Online;
        if (lastConnectionState != _connectionState && StatusChanged != null)
        {
          StatusChanged(_connectionState);
        }
      }
    }

    #endregion

    public virtual void OnFolderRefreshFinished()
    {
      if (FolderRefreshFinished != null)
      {
        FolderRefreshFinished();
      }
    }

  }
}
