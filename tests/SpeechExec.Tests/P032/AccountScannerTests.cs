/*
 * Tests the background account scanner that asks the service for the account's transcription
 * settings and writes them into the app settings and the settings page model. AccountService fakes
 * both service interfaces and is registered under each in ObjectFactory, together with a connected
 * AzureController and a settings controller wrapping _settings, with SpeechDrive switched on. Only
 * the account-settings call is implemented; every other member throws NotSupportedException, so
 * any other call made by the scanner fails the test. The scanner is a singleton reached through
 * AccountScanner.I, so Dispose stops it before unregistering the instances, including the page
 * model the first test adds.
 */
using System;
using System.Threading;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.Configuration.ViewModels;
using SpExec.WebDrive.Client.Activation.Enums;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.WebDriveServer;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpeechExec.Tests.WebDriveActivation
{
    /// <summary>The account as the regional service reports it; counts the polls.</summary>
    internal class AccountService : SELiveService, SELiveActivation
    {
        /// <summary>
        /// Incremented with Interlocked because the scanner calls from another thread while the
        /// test reads the count.
        /// </summary>
        public int Polls;
        /// <summary>
        /// Set by the test to choose what the account reports; multi-speaker transcription is
        /// always reported as enabled.
        /// </summary>
        public bool TranscriptionEnabled;
        public TranscriptionServiceAccountSettingsContext GetTranscriptionServiceAccountSettings()
        {
            Interlocked.Increment(ref Polls);
            return new TranscriptionServiceAccountSettingsContext { IsTranscriptionServiceEnabled = TranscriptionEnabled, IsMultiSpeakerTranscriptionEnabled = true };
        }
        public UserSettingsContext GetUserSettings(string userName, UserRole role) { throw new NotSupportedException(); }
        public NdevSrSettingsContext GetNdevSrSettings() { throw new NotSupportedException(); }
        public DictationChangesResult GetDictationXmlChangesForFolder(Guid folderId, XmlFileInfoWithHash[] dictations) { throw new NotSupportedException(); }
        public DictationChangesResult GetChangesForDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles) { throw new NotSupportedException(); }
        public WebDriveFileUploadToken[] BeginUploadDictation(Guid dictationId, Guid sourceFolderId, WebDriveFileClientStatusForUpload[] files) { throw new NotSupportedException(); }
        public void EndUploadDictation(Guid dictationId, Guid sourceFolderId, Guid targetFolderId, WebDriveFileClientStatusForUploadWithToken[] uploadedFiles, WebDriveFileClientStatusForUploadWithToken[] unchangedFiles) { throw new NotSupportedException(); }
        public FileTransferToken GetUploadTransferToken(Guid folderId, string transferId) { throw new NotSupportedException(); }
        public FileTransferToken GetDownloadTransferToken(Guid folderId, WebDriveFileInfoWithHash file) { throw new NotSupportedException(); }
        public void DeleteDictation(Guid folderId, WebDriveFileInfoWithDictationId xmlFile, WebDriveFileInfoWithHash[] otherFiles) { throw new NotSupportedException(); }
        public void CopyDictation(Guid sourceFolderId, WebDriveFileInfoWithDictationId sourceXmlFile, Guid targetFolderId, WebDriveFileInfoWithDictationId targetXmlFile) { throw new NotSupportedException(); }
    }

    /// <summary>The controller as the Worklist holds it once connected: its clients come from the object factory.</summary>
    internal class ConnectedAzureController : AzureController
    {
    }

    /// <summary>
    /// Shares a collection with the other SpeechDrive tests so their ObjectFactory registrations
    /// and the shared scanner are not used in parallel.
    /// </summary>
    [Collection("SpeechDrive")]
    public class AccountScannerTests : IDisposable
    {
        private readonly AccountService _service = new AccountService();
        private readonly DSAPPSETTINGS _settings = new DSAPPSETTINGS();

        public AccountScannerTests()
        {
            ObjectFactory.RegisterInstance<SELiveService>(_service);
            ObjectFactory.RegisterInstance<SELiveActivation>(_service);
            ObjectFactory.RegisterInstance<AzureController>(new ConnectedAzureController());
            ObjectFactory.RegisterInstance(new WebDriveSettingsController { Settings = _settings });
            // SpeechDrive has to be on for a scan to start, as the second test shows.
            _settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", true);
        }

        public void Dispose()
        {
            // StopIfRunning is also called when the test never started a scan.
            AccountScanner.I.StopIfRunning();
            foreach (var type in new[] { typeof(SELiveService), typeof(SELiveActivation), typeof(AzureController), typeof(WebDriveSettingsController), typeof(WebDriveConfigurationVM) })
                ObjectFactory.UnregisterInstance(type);
        }

        [Fact]
        public void WhenTheAccountGetsTranscription_TheSettingsAndThePageShowIt()
        {
            _service.TranscriptionEnabled = true;
            // Registered before the scan starts so the scanner can find the page model and update
            // it.
            ObjectFactory.RegisterInstance(new WebDriveConfigurationVM(_settings, false));   // the settings page's model
            AccountScanner.I.StartIfNeeded();

            // Waits up to 100 polls 50 ms apart, about five seconds, and then asserts, so a scan
            // that never finishes shows as a failed assertion.
            for (int i = 0; i < 100 && !_settings.APPSETTINGS.GetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", false); i++)
                Thread.Sleep(50);

            Assert.True(_settings.APPSETTINGS.GetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", false));
            Assert.True(_settings.APPSETTINGS.GetSettingValue("WebDrive_MultiSpeakerTranscriptionEnabledInAccount", false));
            // The speaker-count setting is expected at 1, and the page is expected to show the
            // AlwaysAsk option.
            Assert.Equal(1, _settings.APPSETTINGS.GetSettingValue("WebDrive_TSNumberOfSpeakers", 0));
            var page = ObjectFactory.GetInstance<WebDriveConfigurationVM>().TranscriptionServicePageVM;
            Assert.True(page.IsTranscriptionServiceAvailable && page.IsMultiSpeakersTranscriptionAvailable);
            Assert.Equal(NumberOfSpeakersOption.AlwaysAsk, page.SelectedNumberOfSpeakersOption);
        }

        [Fact]
        public void NoScan_WhenTranscriptionIsKnownOrSpeechDriveIsOff()
        {
            // A start is skipped when transcription is already known to be enabled; then the flag
            // is cleared but SpeechDrive is switched off, so the second start is skipped as well.
            _settings.APPSETTINGS.SetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", true);
            AccountScanner.I.StartIfNeeded();
            _settings.APPSETTINGS.SetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", false);
            _settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", false);
            AccountScanner.I.StartIfNeeded();
            // Gives a scan that did start time to poll before checking that none did.
            Thread.Sleep(300);
            Assert.Equal(0, _service.Polls);
        }
    }
}
