/*
 * Tests the SpeechDrive settings controller and the client state derived from it. Each test works
 * on its own DSAPPSETTINGS built by ConfiguredSettings with subscription 42, an account name, the
 * enabled flag and a proxy address. Folder changes are checked on the data set row and through the
 * SELiveClientSettingsChanged event. Clearing the account is checked on the remaining settings,
 * and folder keys through their parsing helper. The last test follows the aggregated client state
 * as settings load and the connection changes.
 */
using System;
using System.Collections.Generic;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Controllers;
using Xunit;

namespace SpeechExec.Tests.WebDriveActivation
{
    public class WebDriveSettingsControllerTests
    {
        private static DSAPPSETTINGS ConfiguredSettings(bool useWebDrive)
        {
            var settings = new DSAPPSETTINGS();
            settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionId", 42);
            settings.APPSETTINGS.SetSettingValue("WebDrive_AccountName", "author@example.org");
            settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", useWebDrive);
            settings.APPSETTINGS.SetSettingValue("WebDrive_ProxyServerAddress", "127.0.0.1");
            return settings;
        }

        [Fact]
        public void FolderChangeIsKeptInTheSettingsAndReported()
        {
            var controller = new WebDriveSettingsController();
            var settings = ConfiguredSettings(true);
            var folderId = Guid.NewGuid();
            // A folder row for subscription 42 of type Archive; the key passed below has to use
            // the same subscription and folder id to find it.
            var row = settings.LIVEFOLDERS.AddLIVEFOLDERSRow(42, folderId, (int)WebDriveFolderTypes.Archive, "Archive");
            var reported = new List<SELiveClientSettingsChangedEventArgs>();
            controller.SELiveClientSettingsChanged += reported.Add;
            controller.LoadSettings(settings);

            // Only visibility and name are changed; the subfolder flag keeps its value, true here.
            controller.ChangeSELiveFolderProperties(new SELiveFolderKey(42, folderId), new SELiveFolderPropertiesChangeInfo { IsVisible = false, FriendlyName = "Old jobs" });

            Assert.False(row.IsVisible);
            Assert.Equal("Old jobs", row.FriendlyName);
            Assert.True(row.IsSubfoldersVisible);
            // Two events are expected after loading and changing, the second carrying the very
            // settings object that was loaded.
            Assert.Equal(2, reported.Count);
            Assert.Same(settings, reported[1].AppSettingsDS);
        }

        [Fact]
        public void DeletingTheAccountKeepsOnlyTheProxySettings()
        {
            var controller = new WebDriveSettingsController();
            controller.LoadSettings(ConfiguredSettings(true));

            // SpeechDrive ends up disabled and the account name empty, while the proxy address
            // survives.
            controller.DeleteNonProxySettings();

            Assert.False(controller.IsWebDriveEnabled);
            Assert.Equal(string.Empty, controller.Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName"));
            Assert.Equal("127.0.0.1", controller.Settings.APPSETTINGS.GetSettingValue("WebDrive_ProxyServerAddress"));
        }

        [Fact]
        public void FolderIdIsReadOnlyFromAFolderKey()
        {
            var folderId = Guid.NewGuid();
            Assert.Equal(folderId, SELiveFolderKey.GetSELiveFolderIDFromKey(new SELiveFolderKey(7, folderId).FolderKey));
            // A key built from subscription and folder id yields the id back; a "LOCAL_" key
            // yields Guid.Empty.
            Assert.Equal(Guid.Empty, SELiveFolderKey.GetSELiveFolderIDFromKey("LOCAL_" + folderId.ToString("N")));
        }

        [Fact]
        public void ClientStateFollowsSettingsAndConnection()
        {
            var settingsController = new WebDriveSettingsController();
            var connection = new ConnectionManager { IsOffline = true };
            var clientState = new ClientStateController();
            var states = new List<AggregatedClientState>();
            clientState.AggregatedClientStateChanged += e => states.Add(e.ClientState);
            clientState.Initialize(connection, settingsController);

            settingsController.LoadSettings(ConfiguredSettings(false));
            settingsController.UpdateSettingsSilently(42, "author@example.org", "secret");
            connection.IsOffline = false;

            // One state per step, in order: unconfigured after Initialize, disabled after loading
            // settings with SpeechDrive off, offline once UpdateSettingsSilently sets the account
            // while the connection is offline, and online when the connection comes up.
            Assert.Equal(new[] { AggregatedClientState.UnConfigured, AggregatedClientState.InDisabledMode,
                AggregatedClientState.InOfflineMode, AggregatedClientState.InOnlineMode }, states.ToArray());
            Assert.Equal(AggregatedClientState.InOnlineMode, clientState.ClientState);
        }
    }
}
