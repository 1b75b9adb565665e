/*
 * Connects the worklist to a web drive account, using settings stored as one Base64-encoded XML
 * dataset in a user-settings string item. InitializeAzureController reads that dataset and can
 * also store new credentials first. It then registers an AzureController in ObjectFactory, with
 * account credentials if the settings enable web drive, or without them otherwise. It then reads
 * account features back into the stored settings. InitializeWebDriveClientStateController keeps
 * the main toolbar view model, sets tool visibility from the settings, and subscribes to
 * client-state and settings-change events. The update methods and handlers use that toolbar, so
 * they depend on that call having run first. LoadWebDriveSettings and SaveSELiveSettings convert
 * between the stored string and the dataset.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Functionality.Main;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.WebDriveServer;

using SpExec.Common.Tools;

using SettingItemBase = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.SettingItemBase;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    internal class WebDriveFunctionality
    {
        #region Fields

        private static WebDriveFunctionality _instance;
        /// <summary>
        /// Assigned in InitializeWebDriveClientStateController and null before that; the toolbar
        /// update methods and event handlers dereference it.
        /// </summary>
        private MainToolbarVM _mainToolbarVM;

        #endregion

        static WebDriveFunctionality()
        {
            _instance = new WebDriveFunctionality();
        }

        #region Properties

        internal static WebDriveFunctionality I
        {
            get { return _instance; }
        }

        #endregion

        private WebDriveFunctionality()
        {
            Trace.LogEnter();
        }

        #region Methods

        public bool ActivatedDuringStartup { get; set; }

        /// <summary>
        /// With all three credential arguments usable (id above 0, non-empty name and password),
        /// they are written into the settings and persisted before use; with the defaults, the
        /// stored account is used unchanged. Each path registers an AzureController, and only the
        /// enabled-and-successful path gives it a client endpoint behavior.
        /// </summary>
        internal void InitializeAzureController(
            int subscriptionId = 0, string userName = null, string encryptedPassword = null)
        {
            Trace.LogEnter();

            var appSettings =
                (SettingItemBase)UserSettController.I.getStringItem(SettingIDs.WebDrive_Settings);
            var appSettingsSerialized = appSettings.Value;
            var appSettingsDS = LoadWebDriveSettings(appSettingsSerialized);

            // Lets first-time credentials be stored when nothing is saved yet or the stored value
            // failed to decode, e.g. empty stored value with id 5, name and password gives a fresh
            // empty dataset that the next block fills.
            if (appSettingsDS == null &&
                subscriptionId > 0 && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(encryptedPassword))
            {
                appSettingsDS = new DSAPPSETTINGS();
            }

            // Supplying credentials also turns web drive on and clears the subscription name and
            // blob password, so values from an older account do not remain.
            if (appSettingsDS != null &&
                subscriptionId > 0 && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(encryptedPassword))
            {
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_SubscriptionName", string.Empty);
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_UseWebDrive", true);
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_SubscriptionId", subscriptionId);
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_AccountName", userName);
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_AccountPassword", encryptedPassword);
                appSettingsDS.APPSETTINGS.SetSettingValue(
                    "WebDrive_BlobPassword", string.Empty);

                SaveSELiveSettings(appSettingsDS);
            }

            var proxySettings = UserSettController.QuickAccess.WL_Proxy_Settings;

            // Credentials are read back from the dataset, so a call with no arguments uses the
            // saved account; right after storing, they equal the arguments.
            if (appSettingsDS != null &&
                appSettingsDS.APPSETTINGS.GetSettingValue(
                   "WebDrive_UseWebDrive", false))
            {
                subscriptionId = appSettingsDS.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
                userName = appSettingsDS.APPSETTINGS.GetSettingValue("WebDrive_AccountName", (string)null);
                encryptedPassword = appSettingsDS.APPSETTINGS.GetSettingValue("WebDrive_AccountPassword", (string)null);

                // The role sent with every request is Author when the application type is author,
                // and Secretary in every other case.
                var clientEndpointBehavior = new ClientEndpointBehavior(
                    new ClientMessageInspector(new SpExec.WebDrive.Client.ClientSettings.UserAccount(subscriptionId, userName, encryptedPassword,
                                         Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.IsAuthor
                                             ? UserRole.Author
                                             : UserRole.Secretary)));

                // If registration or either account check throws, the catch registers a controller
                // with no behavior and subscription 0 in its place, even when the first
                // registration already succeeded.
                try
                {
                    ObjectFactory.RegisterInstance(
                        new AzureController(proxySettings, clientEndpointBehavior, subscriptionId));

                    CheckTranscriptionServiceAvailabilityInAccountIfNeeded(appSettingsDS);

                    CheckNDEVSRAvailabilityInAccountIfNeeded(appSettingsDS);
                }
                catch
                {
                    ObjectFactory.RegisterInstance(new AzureController(proxySettings, null, 0));
                }
            }
            else
            {
                ObjectFactory.RegisterInstance(new AzureController(proxySettings, null, 0));
            }
        }

        /// <summary>
        /// The settings controller must be initialized before the client state controller, because
        /// it is passed into that controller's Initialize. The aggregated-state handler is attached
        /// before Initialize, so a state change raised synchronously during Initialize already
        /// reaches it.
        /// </summary>
        internal void InitializeWebDriveClientStateController(MainToolbarVM mainToolbarVM)
        {
            Trace.LogEnter();

            _mainToolbarVM = mainToolbarVM;
            var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>(true);
            webDriveSettingsController.Initialize(ObjectFactory.GetInstance<MainController>(true));

            var clientStateController = ObjectFactory.GetInstance<ClientStateController>(true);
            clientStateController.AggregatedClientStateChanged += new Action<ClientStateChangedEventArgs>(ClientStateController_AggregatedClientStateChanged);
            clientStateController.Initialize(ObjectFactory.GetInstance<ConnectionManager>(true), webDriveSettingsController);

            var appSettings =
                (SettingItemBase)UserSettController.I.getStringItem(SettingIDs.WebDrive_Settings);
            var appSettingsSerialized = appSettings.Value;
            // May be null when nothing is stored or decoding failed; it is passed to LoadSettings
            // as is.
            var appSettingsDS = LoadWebDriveSettings(appSettingsSerialized);

            webDriveSettingsController.LoadSettings(appSettingsDS);
            
            // Each toolbar block has its own empty catch, so a missing tool or a failed cast in
            // one block still lets the other block and the event subscription run. The cast below
            // is a hard cast and throws if the tool has another type.
            try
            {
                // When the transcription service is off, both transcription tools are hidden and
                // the send tool is flagged to need its extra tooltip.
                var useTranscriptionService = webDriveSettingsController.Settings.APPSETTINGS.GetSettingValue(
                    "WebDrive_UseTranscriptionService", false);
                ((WebDriveSendToTSTool)_mainToolbarVM[MainFunctionality.WebDriveSendToTS])
                    .IsAdditionalToolTipRequired = !useTranscriptionService;
                _mainToolbarVM[MainFunctionality.WebDriveSendToTS].IsVisible = useTranscriptionService;
                _mainToolbarVM[MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE].IsVisible = useTranscriptionService;
            }
            catch
            { }
            
            try
            {
                var useSpeechLiveSR = webDriveSettingsController.Settings.APPSETTINGS.GetSettingValue(
                    "WebDrive_UseVoiceRecognition", false);
                // A pattern match rather than a cast, so a tool of another type just skips the
                // tooltip flag and still gets its visibility set.
                if (_mainToolbarVM[MainFunctionality.WebDriveSendToSpeechLiveSR] is WebDriveSendToTSTool sendToSpeechLiveSRTool)
                    sendToSpeechLiveSRTool.IsAdditionalToolTipRequired = !useSpeechLiveSR;
                _mainToolbarVM[MainFunctionality.WebDriveSendToSpeechLiveSR].IsVisible = useSpeechLiveSR;
            }
            catch
            { }

            // Attached last, after the toolbar reflects the loaded settings, so later changes go
            // through the handler below.
            webDriveSettingsController.SELiveClientSettingsChanged += new Action<SELiveClientSettingsChangedEventArgs>(WebDriveSettingsController_SELiveClientSettingsChanged);
        }
        
        /// <summary>
        /// Reverses SaveSELiveSettings: Base64 to bytes, then XML into a new dataset, and
        /// AcceptChanges marks the loaded rows as unchanged. Null or empty input returns null. Bad
        /// Base64 also returns null because the dataset is not created yet. A failure inside
        /// ReadXml returns the created dataset with whatever was read before the error.
        /// </summary>
        internal DSAPPSETTINGS LoadWebDriveSettings(string serializedSettings)
        {
            Trace.LogEnter();

            DSAPPSETTINGS appSettingsDS = null;
            if (!string.IsNullOrEmpty(serializedSettings))
            {
                try
                {
                    var bytes = Convert.FromBase64String(serializedSettings);
                    appSettingsDS = new DSAPPSETTINGS();
                    using (var ms = new System.IO.MemoryStream(bytes))
                    {
                        appSettingsDS.ReadXml(ms);
                        appSettingsDS.AcceptChanges();
                    }
                }
                catch (Exception e)
                {
                    Trace.LogError("Couldn't deserialize SELive settings!", e);
                }
            }

            return appSettingsDS;
        }

        /// <summary>
        /// Fetches the controllers without creating them and detaches each handler in its own try.
        /// A failure for one therefore does not stop the other. Removing a newly built delegate
        /// works because delegates with the same target and method compare equal.
        /// </summary>
        internal void DeinitializeWebDriveClientStateController()
        {
            Trace.LogEnter();
            var clientStateController = ObjectFactory.GetInstance<ClientStateController>(false);
            try { clientStateController.AggregatedClientStateChanged -= new Action<ClientStateChangedEventArgs>(ClientStateController_AggregatedClientStateChanged); } catch { }

            var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>(false);
            try { webDriveSettingsController.SELiveClientSettingsChanged -= new Action<SELiveClientSettingsChangedEventArgs>(WebDriveSettingsController_SELiveClientSettingsChanged); } catch { }
        }

        /// <summary>
        /// Does nothing unless the service client is initialized. Otherwise it stores both account
        /// flags from the service and saves, even when the values did not change. appSettings must
        /// not be null.
        /// </summary>
        internal void CheckTranscriptionServiceAvailabilityInAccountIfNeeded(DSAPPSETTINGS appSettings)
        {
            Trace.LogEnter();

            var azureController = ObjectFactory.GetInstance<AzureController>(false);
            if (azureController.IsSELiveServiceClientInitialized)
            {
                var tsAccountSettings = azureController.SELiveServiceClient.GetTranscriptionServiceAccountSettings();

                appSettings.APPSETTINGS.SetSettingValue(
                    "WebDrive_TranscriptionServiceEnabledInAccount",
                    tsAccountSettings.IsTranscriptionServiceEnabled);
                appSettings.APPSETTINGS.SetSettingValue(
                    "WebDrive_MultiSpeakerTranscriptionEnabledInAccount",
                    tsAccountSettings.IsMultiSpeakerTranscriptionEnabled);

                SaveSELiveSettings(appSettings);
            }
        }

        /// <summary>
        /// Does nothing unless the service client is initialized.
        /// </summary>
        internal void CheckNDEVSRAvailabilityInAccountIfNeeded(DSAPPSETTINGS appSettings)
        {
            Trace.LogEnter();

            var azureController = ObjectFactory.GetInstance<AzureController>(false);
            if (azureController.IsSELiveServiceClientInitialized)
            {
                var ndevSrSettings = azureController.SELiveServiceClient.GetNdevSrSettings();

                // Seeds the user's voice recognition switch from the account only when no row with
                // that ID exists, so an existing user choice is kept.
                if (!appSettings.APPSETTINGS.Any(x => x.ID == "WebDrive_UseVoiceRecognition"))
                {
                    appSettings.APPSETTINGS.SetSettingValue(
                       "WebDrive_UseVoiceRecognition",
                       ndevSrSettings.IsNdevSrEnabled);
                }

                // Language lists are stored and saved only when the account enables the feature.
                // With it disabled, nothing is persisted here, so a seeded row stays only in
                // memory until another save.
                if (ndevSrSettings.IsNdevSrEnabled)
                {
                    appSettings.APPSETTINGS.SetSettingValue(
                        "WebDrive_VoiceRecognitionPreferredLanguages",
                        ndevSrSettings.PreferredNdevLanguageCodes);
                    appSettings.APPSETTINGS.SetSettingValue(
                        "WebDrive_VoiceRecognitionSupportedLanguages",
                        ndevSrSettings.SupportedNdevLanguageCodes);

                    SaveSELiveSettings(appSettings);
                }
            }
        }

        /// <summary>
        /// Only ever shows the tool and never hides it, and saves user settings only when
        /// visibility actually changes. The tooltip flag follows the setting. Row-related
        /// functionality is refreshed even when the block throws, e.g. before the toolbar is set.
        /// </summary>
        internal void UpdateSendToTSToolbarTool()
        {
            Trace.LogEnter();
            var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>(false);
            try
            {
                var useTranscriptionService =
                    webDriveSettingsController.Settings.APPSETTINGS.GetSettingValue(
                         "WebDrive_UseTranscriptionService", false);

                var sendToTSTool = _mainToolbarVM[MainFunctionality.WebDriveSendToTS];
                var webDriveSendToTSTool = sendToTSTool as WebDriveSendToTSTool;
                if (webDriveSendToTSTool != null)
                {
                    webDriveSendToTSTool.IsAdditionalToolTipRequired = !useTranscriptionService;
                }
                if (useTranscriptionService && !sendToTSTool.IsVisible)
                {
                    sendToTSTool.IsVisible = useTranscriptionService;
                    UserSettController.I.save(false);
                }
            }
            catch { }

            FileListController.Instance.updateRowRelatedFunctionality();
        }

        /// <summary>
        /// Same pattern as UpdateSendToTSToolbarTool, for the voice recognition setting and its
        /// tool.
        /// </summary>
        internal void UpdateSendToSpeechLiveSRToolbarTool()
        {
            Trace.LogEnter();

            var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>(false);
            try
            {
                var useVoiceRecognition =
                    webDriveSettingsController.Settings.APPSETTINGS.GetSettingValue(
                         "WebDrive_UseVoiceRecognition", false);
                var speechLiveSRTool = _mainToolbarVM[MainFunctionality.WebDriveSendToSpeechLiveSR];
                var webDriveSendToTSTool = speechLiveSRTool as WebDriveSendToTSTool;
                if (webDriveSendToTSTool != null)
                {
                    webDriveSendToTSTool.IsAdditionalToolTipRequired = !useVoiceRecognition;
                }
                if (useVoiceRecognition && !speechLiveSRTool.IsVisible)
                {
                    speechLiveSRTool.IsVisible = useVoiceRecognition;
                    UserSettController.I.save(false);
                }
            }
            catch { }

            FileListController.Instance.updateRowRelatedFunctionality();
        }

        /// <summary>
        /// A change without a dataset is ignored. Otherwise the dataset is persisted, the selected
        /// folder's label image is refreshed, and the tools follow the event's flags. Unlike the
        /// state handler, these are not the temporary visibility calls.
        /// </summary>
        private void WebDriveSettingsController_SELiveClientSettingsChanged(SELiveClientSettingsChangedEventArgs args)
        {
            Trace.LogEnter();

            if (args.AppSettingsDS != null)
            {
                SaveSELiveSettings(args.AppSettingsDS);
                FormManager.I.WLMain.refreshSELiveFolderGridLabelImage(
                    FolderTreeController.SelectedTree.SelectedFolderNode);

                _mainToolbarVM[MainFunctionality.WebDriveSendToTS].IsVisible = args.IsTSEnabled;
                _mainToolbarVM.SetFunctionalityVisibility(MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE, args.IsTSEnabled);
                _mainToolbarVM[MainFunctionality.WebDriveSendToSpeechLiveSR].IsVisible = args.IsSREnabled;
            }
        }

        /// <summary>
        /// Written without schema, so loading relies on the typed dataset's own schema. The string
        /// replaces the single WebDrive_Settings item and all user settings are saved. A null
        /// dataset throws.
        /// </summary>
        public static void SaveSELiveSettings(DSAPPSETTINGS appSettingsDS)
        {
            Trace.LogEnter();

            string serializedSettings = null;
            using (var ms = new System.IO.MemoryStream())
            {
                appSettingsDS.WriteXml(ms, XmlWriteMode.IgnoreSchema);
                serializedSettings = Convert.ToBase64String(ms.ToArray());
            }
            UserSettController.I.setStringItemValue(
                SettingIDs.WebDrive_Settings, serializedSettings, false);
            UserSettController.I.save();
        }

        #endregion

        /// <summary>
        /// Applies temporary visibility only. Online shows all account tools except import. Offline
        /// matches online but hides upload. Disabled keeps only the uploads tool and disables the
        /// upload functions. Unconfigured shows only import. Exceptions are logged, not rethrown.
        /// </summary>
        private void ClientStateController_AggregatedClientStateChanged(ClientStateChangedEventArgs args)
        {
            Trace.LogEnter();

            try
            {
                switch (args.ClientState)
                {
                    case AggregatedClientState.InOnlineMode:
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_IMPORT, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveUploads, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_UPLOAD, true);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToTS, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_COPY_TO_ANOTHER_ACC, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToSpeechLiveSR, true);

                        FunctionalityController.enableFunctionality(FunctionalityID.FUNC_WEBDRIVE_UPLOADS);
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE);
                        break;
                    // Same as online except the upload tool is hidden; the upload functions stay
                    // enabled.
                    case AggregatedClientState.InOfflineMode:
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_IMPORT, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveUploads, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_UPLOAD, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToTS, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_COPY_TO_ANOTHER_ACC, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToSpeechLiveSR, true);

                        FunctionalityController.enableFunctionality(FunctionalityID.FUNC_WEBDRIVE_UPLOADS);
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE);
                        break;
                    // Only the uploads tool stays visible; both upload-related functionalities are
                    // disabled.
                    case AggregatedClientState.InDisabledMode:
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_IMPORT, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveUploads, true);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_UPLOAD, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToTS, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_COPY_TO_ANOTHER_ACC, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToSpeechLiveSR, false);

                        FunctionalityController.disableFunctionality(FunctionalityID.FUNC_WEBDRIVE_UPLOADS);
                        FunctionalityController.disableFunctionality(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE);
                        break;
                    // The inverse of online: import is the only visible web drive tool.
                    case AggregatedClientState.UnConfigured:
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_IMPORT, true);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveUploads, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_UPLOAD, false);

                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToTS, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_COPY_TO_ANOTHER_ACC, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.FUNC_MTB_WEBDRIVE_DOWNLOAD_TR_CANDIDATE, false);
                        _mainToolbarVM.SetFunctionalityVisibilityTemporary(MainFunctionality.WebDriveSendToSpeechLiveSR, false);

                        FunctionalityController.disableFunctionality(FunctionalityID.FUNC_WEBDRIVE_UPLOADS);
                        FunctionalityController.disableFunctionality(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE);
                        break;
                    case AggregatedClientState.Undefined:
                        //There is no need for a state which disables everything.
                        break;               
                }
            }
            catch (Exception e)
            {
                Trace.LogError("Exception occured while handling AggregatedClientStateChange for main toolbar", e);
            } 
        }
    }
}
