/*
 * Read-only settings for an auto-refresher: a tick interval, a refresh period, an enable switch
 * and a player-or-correction-window check.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IWebDriveAutoRefresherConfiguration
    {
        int TickInterval { get; }
        int RefreshPeriod { get; }
        bool IsRefreshEnabled { get; }
        bool IsPlayerOrCorrectionWindowOpen { get; }
    }
}
