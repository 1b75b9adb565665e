/*
 * Starts, runs and shuts down the worklist application. InternalMain parses command-line switches,
 * shows an early splash window, makes sure only one instance runs by using named mutexes, hooks
 * the unhandled-exception handlers and creates a WPF Application for shared styles before it calls
 * initializeInstance. Initialization runs as a fixed chain: culture and registry settings, EULA,
 * group and system settings, user settings, licensing, then audio, controllers, the main form and
 * folder data. The splash progress rises along the way, and any false return or exception leads to
 * deinitializeInstance. After the main form closes, deinitializeWLInstance tears the subsystems
 * down one by one. State is shared through static fields, chiefly the singleton m_Instance and
 * CommandLineInfo.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.XPath;
using Zentevik.GALNENIA.SpeechExec.Analytics;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.API;
using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing;
using Zentevik.GALNENIA.SpeechExec.DictController.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Internal.Dictation;
using Zentevik.GALNENIA.SpeechExec.Recognition;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.EULA;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.LotusNotesInterop;
using Zentevik.GALNENIA.SpeechExec.Worklist.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using SpExec.Common.Environment;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Core.UI.Wpf.Extensions;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation;
using SpExec.WebDrive.Client.Activation.Helpers;
using SpExec.WebDrive.Client.Folders;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Repositories;

namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
    /// <summary>
    /// Almost every member is static and reaches instance state (main form, splash manager, toolbar
    /// view model) through m_Instance or I. Both are null until initializeInstance has created the
    /// instance.
    /// </summary>
    public sealed class WorklistMainClass
    {
        /// <summary>
        /// Set once in the static constructor. When true, initializeInstance skips turning on
        /// visual styles.
        /// </summary>
        private static bool m_bIsOSWin2000 = false;
        /// <summary>
        /// Assigned near the start of initializeInstance. Every m_Instance.showSplashScreen,
        /// setSplashScreenProgress or hideSplashScreen call depends on it. The null-conditional
        /// call in deinitializeInstance covers a failure that happens before it is assigned.
        /// </summary>
        private static WorklistMainClass m_Instance;
        /// <summary>
        /// When true, deinitializeInstance skips deinitializeWLInstance. It is also passed to
        /// ApplicationInfo.I.Initialize. It starts as false.
        /// </summary>
        private static bool m_bAdminMode = false;

        /// <summary>
        /// Set by createNormalMainForm or createAdminMainForm. NormalMainForm and AdminMainForm
        /// cast it with as, so the property that does not match the actual form returns null.
        /// </summary>
        private System.Windows.Forms.Form m_MainForm = null; //either Normal or Admin
        /// <summary>
        /// Created on the first showSplashScreen call and never reset to null, so later show calls
        /// return at once even after hideSplashScreen. Every setSplashScreen method does nothing
        /// while it is null, as in a hidden start.
        /// </summary>
        private SplashScreenManager m_splashScreenMan = null;

        /// <summary>
        /// Assigned in InternalMain before initializeInstance runs. initializeWLInstance,
        /// delayStartupIfNecessary and showEnterpriseLicenseRemainingDays read it, so none of them
        /// may run before parsing.
        /// </summary>
        internal static CommandLineParameters CommandLineInfo;

        /// <summary>
        /// Keeps the SingleInstance object and its mutex handles referenced for the whole run.
        /// InternalMain's finally block sets it to null.
        /// </summary>
        private static SingleInstance m_singleInstance;

        /// <summary>
        /// Written through LoggedOffApplication. When it is true at the end of InternalMain, the
        /// WinForms application restarts after all teardown.
        /// </summary>
        private bool m_bLoggedOffApplication = false;

        /// <summary>
        /// Built by InitializeMainToolbarVM before FunctionalityController.initialize runs. It is
        /// later handed to WebDriveFunctionality.I.InitializeWebDriveClientStateController.
        /// </summary>
        private SpExec.Controls.Wpf.Toolbar.ViewModels.MainToolbarVM _mainToolbarVM;

        /// <summary>
        /// Set by BackupUserSettingsIfNeeded when it found no backup folder for this product
        /// version. initializeWLInstance then migrates the auto-conversion audio settings.
        /// </summary>
        private static bool _upgradeHappened;

        /// <summary>
        /// Windows 2000 means the NT platform with version 5.0 exactly. For example, 5.1 or 6.0
        /// gives false.
        /// </summary>
        static WorklistMainClass()
        {
            var osVersion = Environment.OSVersion.Version;
            m_bIsOSWin2000 = Environment.OSVersion.Platform == PlatformID.Win32NT
                && osVersion.Major == 5 && osVersion.Minor == 0;
        }

        /// <summary>
        /// Only writes an entry trace. It is an ordinary instance method, so it does not run when
        /// the class is instantiated.
        /// </summary>
        internal void WorkListMainClass()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(WorkListMainClass));
        }
        /// <summary>
        /// Hides the splash screen, then in normal mode tears everything down through
        /// deinitializeWLInstance. Any exception escaping that call is only logged, so the shutdown
        /// paths in InternalMain never see it. bQuitAfterPreLoad is passed on to
        /// UserSettController.deinitialize.
        /// </summary>
        internal static void deinitializeInstance(bool bQuitAfterPreLoad)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(deinitializeInstance));
            m_Instance?.hideSplashScreen();

            try
            {
                if(!m_bAdminMode)
                    deinitializeWLInstance(bQuitAfterPreLoad);
            }
            catch(Exception exception)
            {
                Trace.LogError(exception);
            }
        }
        public static bool initializeInstance(bool bQuitAfterPreLoad, Window fakeSplash)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(initializeInstance));
            (new RTFControlPreInitializeHelper()).PreInitializeRTFControl();
            m_Instance = new WorklistMainClass();

            // A thread name can only be set once, so it is set only when empty. The value is the
            // app type and the user role joined by an underscore.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = AppType.ToString() + "_" + RoleInfo.UserRole.ToString();

            CommonRegistrySettings.initialize(false, AppType, RoleInfo.UserRole, isAdminMode: false, managerAppType: ManagerAppType.None);
            Trace.Log("CommonRegistrySettings.initialize");

            // This culture comes from the registry. initializeWLInstance may switch it again to
            // the language stored in the user settings once those are loaded.
            CultureInfoManager.changeCulture(CommonRegistrySettings.CommonInstance.UILanguage);
            Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;
            Trace.Log("CurrentUICulture set to:" + Thread.CurrentThread.CurrentUICulture.Name);

            if(!m_bIsOSWin2000)
            {
                Trace.Log("EnableVisualStyles");
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.DoEvents();
            }

            // FormManager must be ready before initializeWLInstance, because that method reports
            // its errors through FormManager message boxes.
            FormManager.initialize();
            FormManager.initializeWpf();

            Trace.Log("start initializeWLInstance");
            bool isInitialized = initializeWLInstance(bQuitAfterPreLoad, fakeSplash);
            Trace.Log("finished initializeWLInstance");

            return isInitialized;
        }

        /// <summary>
        /// Loads the supported-format definition file from the environment path. If that fails, the
        /// error is swallowed and only a trace notes that defaults are used. The format list is
        /// then rebuilt. If it has no subformats at all, ExACMFormatEnumInvalParam is thrown; it
        /// passes uncaught through initializeLicensedWLInstance and initializeWLInstance to
        /// InternalMain's catch.
        /// </summary>
        private static void loadAudioFormats()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(loadAudioFormats));
            try
            {
                Trace.Log("SupportedAudioFormats.initialize");
                SupportedAudioFormats.initialize(SpeechExecEnvironment.I.SupportedAudioFormatsFilePath);
            }
            catch
            {
                Trace.Log(SpeechExecEnvironment.I.SupportedAudioFormatsFilePath + " audio definition file is not found, using defaults.");
            }

            Trace.Log("refreshAudioFormats started");
            AudioFormatHelper.refreshAudioFormats();
            Trace.Log("refreshAudioFormats finished");

            // no audio formats?
            if(AudioFormatHelper.NumOfAllSubformats == 0)
                throw new ExACMFormatEnumInvalParam();
        }

        /// <summary>
        /// Only writes an entry trace. deinitializeWLInstance calls it between the licence
        /// controller teardown and the folder teardown.
        /// </summary>
        internal static void FreeLicenses()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(FreeLicenses));
        }
        public static bool IsShuttingDown { get; set; }
        /// <summary>
        /// Shuts the subsystems down in a fixed sequence, with every step in its own try so a
        /// failure is logged and the next step still runs. Licence checking stops and the dictation
        /// cache is saved first. Folder, audio, delivery and UI controllers follow, then form,
        /// language, group-settings and environment teardown. The local cache repository is
        /// released after the upload queue lets go of it. A pending application update is installed
        /// last, outside any try.
        /// </summary>
        internal static void deinitializeWLInstance(bool bQuitAfterPreLoad)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(deinitializeWLInstance));

            // order of deinitialization is IMPORTANT!!!
            try
            {
                LicenseChecker.Deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                // The cache is saved here, long before DictContWrapper.deinitialize further down,
                // so it is written while the wrapper is still set up.
                DictContWrapper.saveDictationCache();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                NewLicController.I.Deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            FreeLicenses();

            try
            {
                // Uses the null-conditional call because FolderDSManager.I may not exist if
                // start-up stopped before FolderDSManager.initialize. Events are unhooked here,
                // before FolderDSManager.deinitialize runs further down.
                FolderDSManager.I?.unregisterDirControllerEvents();
                Trace.LogDebug("deinitializeWLInstance: FolderDSManager.I.unregisterDirControllerEvents();");
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                DPMController.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                PlayRecController.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                StorePropertyController.I.ClearSavedProperties();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                PlayStopToggleHelper.deleteTempFiles();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                SRController.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                DeliveryController.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                SpeechMike2ConfigHelper.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                FolderTreeController.detach();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                FolderDSManager.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                MainGridController.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                UserDefaultPropertiesHelper.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                RenameByDictPropsHelper.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                UserSettController.deinitialize(bQuitAfterPreLoad);
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            // The toolbar is reset while it is still attached, and only then detached.
            try
            {
                MainToolbarController.reset();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                MainToolbarController.detach();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                DictContWrapper.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                FormManager.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                LanguageSettingsHelper.Deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                GroupSettingsManager.Deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            try
            {
                SpeechExecEnvironment.deinitialize();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            // Help-process cleanup has an empty catch, so its failure is not even logged.
            try
            {
                Help.I.KillHelpProcessIfExists();
            }
            catch
            {
                //ignore - no error handling
            }

            try
            {
                WebDriveFunctionality.I.DeinitializeWebDriveClientStateController();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            // The repository exists only if initializeWLInstance registered it. The uploader is
            // shut down with it first, then it is disposed and unregistered, so ObjectFactory
            // keeps no disposed instance.
            try
            {
                if(ObjectFactory.ContainsInstance<ILocalCacheRepository>())
                {
                    var repo = ObjectFactory.GetInstance<ILocalCacheRepository>();
                    WebDriveQueueUploader.I.Deinitialize(repo);
                    repo.Dispose();
                    ObjectFactory.UnregisterInstance(repo);
                }
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            // Runs last and outside any try. An exception here leaves deinitializeWLInstance and
            // is logged by deinitializeInstance's catch.
            if(SWUpdateHelper.I != null)
                SWUpdateHelper.I.installSpeechExecAppUpdate();
        }

        /// <summary>
        /// Admin start path: sets up the dictation controller wrapper and the dictation-property
        /// helpers, then attaches them to the admin wizard. It returns false only when
        /// initDictContWrapper fails. It needs createAdminMainForm to have run before, so that
        /// MainForm is an FrmAdminWizard when attachHelpers is called.
        /// </summary>
        internal static bool initializeAdmin()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(initializeAdmin));

            if(!initDictContWrapper()) return false;

            Trace.Log("UserDefaultPropertiesHelper.initialize");
            UserDefaultPropertiesHelper.initialize(false);
            Trace.Log("RenameByDictPropsHelper.initialize");
            RenameByDictPropsHelper.initialize();
            Trace.Log("PlayRecUserLabelsHelper.initialize");
            PlayRecUserLabelsHelper.initialize();
            Trace.Log("ScanBarcodeToDictPropsHelper.initialize");
            ScanBarcodeToDictPropsHelper.initialize();
            Trace.Log("CreateFinishedSubfoldersByDictPropsConfigHelper.initialize");
            CreateFinishedSubfoldersByDictPropsConfigHelper.initialize();
            Trace.Log("AutoReusedDictPropsConfigHelper.initialize");
            AutoReusedDictPropsConfigHelper.initialize();

            (m_Instance.MainForm as FrmAdminWizard).attachHelpers();

            return true;
        }

        /// <summary>
        /// Reports a failed DictContWrapper.initialize to the user and returns false instead of
        /// throwing. A corrupt dictation-property configuration gets its own message naming the
        /// file and its missing tags. Any other exception goes through ErrorHelper.
        /// </summary>
        public static bool initDictContWrapper()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(initDictContWrapper));
            try
            {
                Trace.Log("DictContWrapper.initialize");
                DictContWrapper.initialize();
            }
            catch(ExInvalidPropertyConfig exception)
            {
                // Missing tags are joined with newlines, so tags A and B appear on two separate
                // lines of the message.
                FormManager.MsgBox(
                    string.Format(
                        WLStrings.MESSAGE_ERROR_CORRUPT_DICT_PROP_CONFIG_FILE
                        , exception.CorruptDictPropConfigFileSpec
                        , string.Join("\n", exception.MissingTags))
                    , WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC
                    , System.Windows.Forms.MessageBoxButtons.OK
                    , System.Windows.Forms.MessageBoxIcon.Error);

                return false;
            }
            catch(Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shown for a visible start. A hidden start (the /h switch or the hidden-startup setting)
        /// shows it only when the new-user wizard or automatic new dictation is enabled. For
        /// example, /h with both of those false shows nothing.
        /// </summary>
        private static void showEnterpriseLicenseRemainingDays(int numOfRemainingDays)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(showEnterpriseLicenseRemainingDays), "{0}", numOfRemainingDays);

            if((!CommandLineInfo.Hidden && !UserSettController.QuickAccess.WL_StartupHiddenMode) || (UserSettController.QuickAccess.WL_StartupNewUserWizard || UserSettController.QuickAccess.WL_StartupAutomaticallyCreateNewDictation))
                FormManager.MsgBox(
                    string.Format(
                        WLStrings.MESSAGE_ENTERPRISE_LICENSE_X_REMAINING_DAYS, numOfRemainingDays)
                    , WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC
                    , System.Windows.Forms.MessageBoxButtons.OK
                    , System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// Only the Worklist app type in the author role asks for the update licence. Every other
        /// combination returns false without sending a request.
        /// </summary>
        private static bool requestUpgradeDongleLicense()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(requestUpgradeDongleLicense));

            // NOTE: request is only submitted for enterprise licensing mode and in author mode
            // (since enterprise licensing mode is not available in transcription mode of SST)
            if(AppType == WorklistAppType.Worklist && RoleInfo.IsAuthor)
            {
                Trace.Log("Trying to retrieve an 'Upgrade-dongle license'");
                // true: the additional license was denied by the license server (so that it does
                // not make sense to perform another request for this license without user
                // interaction or restart of the application)
                return PlayRecController.I.Dictation.Licensing.RequestLicenseEx(LicenseSubType.UpdateLicense);
            }

            return false;
        }

        /// <summary>
        /// Plain information box with the role-specific title and a single OK button.
        /// </summary>
        private static void ShowEnterpriseLicenseWarningMessage(string message)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(ShowEnterpriseLicenseWarningMessage), "{0}", message);

            FormManager.MsgBox(message
                , WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC
                , System.Windows.Forms.MessageBoxButtons.OK
                , System.Windows.Forms.MessageBoxIcon.Information);
        }

        private static void requestLicense()
        {
        }

        /// <summary>
        /// Runs the pre-licence part of start-up: application identity, EULA, service registration,
        /// group and system settings, environment, user settings and culture, optional delay,
        /// online activation, and the licence check. A step that fails shows its own error (except
        /// in preload) and returns false. Preload stops with false right after the culture step. On
        /// success the local cache repository is handed to initializeLicensedWLInstance.
        /// </summary>
        internal static bool initializeWLInstance(bool bQuitAfterPreLoad, Window fakeSplash)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(initializeWLInstance));

            bool isWebDriveTranscriptionDevice = false;
            // With isWebDriveTranscriptionDevice false, the level is Pro for the Worklist type and
            // Standard otherwise. Because AppType returns Standard, this gives Standard.
            var applicationLevel = isWebDriveTranscriptionDevice
                ? ApplicationLevel.WebDriveTranscriptionDevice
                : AppType == WorklistAppType.Worklist
                    ? ApplicationLevel.Pro
                    : ApplicationLevel.Standard;

            ApplicationInfo.I.Initialize(
                RoleInfo.IsAuthor
                    ? Role.Author
                    : Role.Transcriptionist
                , RoleInfo.IsAuthor
                    ? AppId.Dictate
                    : AppId.Transcribe
                , applicationLevel
                , m_bAdminMode);

            // Preload skips the EULA. A declined EULA closes the early splash window and ends
            // start-up with false.
            if(!bQuitAfterPreLoad && performEULAShow(fakeSplash) != EULAAcceptResult.Accepted)
            {
                fakeSplash?.HideAndClose();
                return false;
            }

            // App type and role are pushed into the common settings before the WebDrive and
            // local-cache services are registered and before group settings are initialized.
            Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.SetAppTypeAndRoleForCommon(AppType, RoleInfo.IsAuthor, isAdministrator: false, isWebDriveTranscriptionMode: false);

            ObjectFactory.RegisterInstance<IWebDriveHelper>(new WebDriveHelper());
            ObjectFactory.RegisterInstance<LocalCacheFolderPathProvider>(
                new LocalCacheFolderPathProvider(AppType, RoleInfo.IsAuthor));

            // The repository is created and registered here, before group settings. If a later
            // step returns false it stays registered, and deinitializeWLInstance disposes it
            // through ObjectFactory.
            var lcr = new LocalCacheRepository();
            lcr.Initialize();
            ObjectFactory.RegisterInstance<ILocalCacheRepository>(lcr);

            // Any failure here ends start-up with false; in preload mode nothing is shown. A
            // localized exception shows its localized text. When the SEE root directory is in use,
            // errors other than a missing registry value or an unauthorized user appear in a
            // detailed box naming the root path. Any other exception shows its full ToString text.
            try
            {
                GroupSettingsManager.Initialize();
            }
            catch(Exception ex)
            {
                if(!bQuitAfterPreLoad)
                {
                    if(ex is SpeechExecLocalizedException localized)
                    {
                        Trace.LogError(localized.Message);
                        // showSplashScreen returns at once if a splash manager already exists, so
                        // this only creates one when none has been shown yet.
                        m_Instance.showSplashScreen();

                        if(GroupSettingsManager.UseSEERootDirectory)
                        {
                            if(localized is SEERootRegistryValueNotFoundException ||
                                localized is UserNotAuthorizedToStartApplication)
                                FormManager.MsgBoxError(localized.LocalizedMessage);
                            else
                            {
                                FrmDetailedMessageBox frmDetailedMessageBox =
                                    new FrmDetailedMessageBox(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                        string.Format(CommonStrings.MESSAGE_ERROR_INVALID_ROOT_FOLDER_PATH,
                                            CommonRegistrySettings.CommonInstance.SEERoot),
                                        localized.LocalizedMessage);
                                frmDetailedMessageBox.Icon = AppSpecificResources.AppIcon;
                                frmDetailedMessageBox.ShowInTaskbar = true;

                                m_Instance.hideSplashScreen();
                                frmDetailedMessageBox.ShowDialog();
                            }
                        }
                        else
                        {
                            FormManager.MsgBoxError(localized.LocalizedMessage);
                        }

                        m_Instance.hideSplashScreen();
                    }
                    else
                    {
                        Trace.LogError(ex.Message);
                        m_Instance.showSplashScreen();
                        FormManager.MsgBoxError(ex.ToString());
                        m_Instance.hideSplashScreen();
                    }
                }

                return false;
            }

            string sUserName = "";
            string sEnglishUserName = "";

            sUserName = Environment.UserName;

            // The system default settings file is fetched only if GroupSettingsManager has not
            // acquired it yet. The error handling mirrors the block above, except that an
            // unauthorized user always gets the plain message box and the detailed box is not
            // shown in the taskbar.
            if(!GroupSettingsManager.I.SystemDefaultSettingsFileAcquired)
            {
                try
                {
                    GroupSettingsManager.I.GetSystemDefaultSettingsFile(sUserName);
                }
                catch(Exception ex)
                {
                    if(!bQuitAfterPreLoad)
                    {
                        if(ex is SpeechExecLocalizedException localized)
                        {
                            Trace.LogError(localized.Message);
                            m_Instance.showSplashScreen();

                            if(GroupSettingsManager.UseSEERootDirectory &&
                               !(ex is UserNotAuthorizedToStartApplication))
                            {
                                FrmDetailedMessageBox frmDetailedMessageBox =
                                    new FrmDetailedMessageBox(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                        string.Format(CommonStrings.MESSAGE_ERROR_INVALID_ROOT_FOLDER_PATH,
                                            CommonRegistrySettings.CommonInstance.SEERoot),
                                        localized.LocalizedMessage);
                                frmDetailedMessageBox.Icon = AppSpecificResources.AppIcon;
                                frmDetailedMessageBox.ShowDialog();
                            }
                            else
                            {
                                FormManager.MsgBoxError(localized.LocalizedMessage);
                            }

                            m_Instance.hideSplashScreen();
                        }
                        else
                        {
                            Trace.LogError(ex.Message);
                            m_Instance.showSplashScreen();
                            FormManager.MsgBoxError(ex.ToString());
                            m_Instance.hideSplashScreen();
                        }
                    }

                    return false;
                }
            }

            // Just to make sure that the file is loaded surely by using exclusive mode of SysSettingsController.
            SysSettingsController.Reinitialize(GroupSettingsManager.I.SystemDefaultSettingsFile, false);

            // The environment receives the file and directory paths resolved by group settings, so
            // this call must follow GroupSettingsManager.Initialize and the system file fetch.
            SpeechExecEnvironment.initialize(GroupSettingsManager.I.SystemDefaultSettingsFile,
                GroupSettingsManager.I.DictPropConfigFile, GroupSettingsManager.I.SupportedAudioFormatsFile,
                GroupSettingsManager.I.CentralUserConfigDirectoryPath,
                sUserName, sEnglishUserName);

            LanguageSettingsHelper.Initialize();

            Trace.Log("UserSettController.initialize");
            // The settings file is named after the Windows user: user name N gives N followed by
            // SETTINGS_FILE_EXTENSION, inside USER_ROOT_FOLDER.
            UserSettController.initialize(DirectoryHelper.USER_ROOT_FOLDER,
                sUserName + StringConstants.SETTINGS_FILE_EXTENSION, RoleInfo.UserRole, bQuitAfterPreLoad);

            // After an upgrade, the auto-conversion WAV format for both the internal-file and
            // external-playback directions is checked. An item whose format tag is 0x120 is
            // switched to GSM 6.10 at 11025 Hz mono and saved through UserSettController. An item
            // that is missing or not an AudioSettingItem comes back null from the as cast and is
            // left alone.
            if(_upgradeHappened && SysSettingsController.SystemSettings != null)
            {
                AudioSettingItem item = SysSettingsController.SystemSettings.getItem(SettingIDs.AutoConv_AtOpenWAVAudioFormatBinary, HardwareIODirection.InternalSpeechExecCompatibleFiles) as AudioSettingItem;

                if(item != null && (int)item.WaveFormatEX.wFormatTag == 0x120)
                {
                    item.WaveFormatEX = SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx;
                    UserSettController.I.setItem(item, false, true, HardwareIODirection.InternalSpeechExecCompatibleFiles);
                }
                item = SysSettingsController.SystemSettings.getItem(SettingIDs.AutoConv_AtOpenWAVAudioFormatBinary, HardwareIODirection.ExternalHardwarePlayback) as AudioSettingItem;

                if(item != null && (int)item.WaveFormatEX.wFormatTag == 0x120)
                {
                    item.WaveFormatEX = SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx;
                    UserSettController.I.setItem(item, false, true, HardwareIODirection.ExternalHardwarePlayback);
                }
            }
            // The render mode is set process-wide, before the main form and the toolbar view model
            // are created.
            if(UserSettController.QuickAccess.WL_UseSoftwareRendererForWPF)
            {
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }

            try
            {
                // A failed proxy migration is only logged; start-up continues.
                UserSettController.I.migrateProxySettingsIfNecessary();
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, nameof(initializeWLInstance));
            }

            // NOTE: culture was already set at the start of the application
            // if it fails, the UI language will not be changed just ommit the error
            string sLangName = "";
            try
            {
                // The language's folder must exist under the installation path;
                // addMissingBackslash makes sure a separator sits between the path and the folder
                // name. If the folder is missing, the registry culture set in initializeInstance
                // stays in place.
                sLangName = LanguageSettingsHelper.GetLanguageInformation((SupportedLanguageEnum)UserSettController.QuickAccess.WL_LanguageSettings).Name;

                if(DirectoryHelper.directoryExists(DirectoryHelper.addMissingBackslash(CommonRegistrySettings.CommonInstance.InstallationPath) + sLangName))
                {
                    CultureInfoManager.changeCulture(sLangName);
                    Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;
                    Trace.Log("CurrentUICulture set to:" + Thread.CurrentThread.CurrentUICulture.Name);
                }
            }
            catch(Exception e)
            {
                Trace.LogError("Could not change culture to " + sLangName + "! Exception: " + e);
            }

            // Preload ends here with false, so InternalMain runs deinitializeInstance and exits
            // without a splash, licence check or main form.
            if(bQuitAfterPreLoad)
                return false;

            // The splash appears only for a visible start. In hidden mode m_splashScreenMan stays
            // null, and every later progress or licence-type call does nothing.
            if(!CommandLineInfo.Hidden && !UserSettController.QuickAccess.WL_StartupHiddenMode)
            {
                Trace.Log("Show splashscreen");
                m_Instance.showSplashScreen(bQuitAfterPreLoad);
            }

            // The early window from InternalMain is closed after the real splash is up.
            fakeSplash?.HideAndClose();

            // Progress values rise through start-up: 10 here, 20 for a delay, 40 for the licence,
            // 50 and 60 for audio, 80 for the window, 90 for folders and 100 at the end.
            m_Instance.setSplashScreenProgress(WLStrings.SPLASH_LOAD_USER_SETTINGS, 10);

            UserSettController.I.updateAutoStartSettingsInRegistry();

            // May block the thread for the configured number of seconds before any licensing
            // happens.
            delayStartupIfNecessary(CommandLineInfo);

            // If the stored language code cannot be read, the current UI culture's two-letter code
            // is used instead, for example "en".
            try
            {
                CommonLanguageSettings.StoredUILanguageCode = LanguageSettingsHelper.GetStoredUILanguageCode((SupportedLanguageEnum)UserSettController.QuickAccess.WL_LanguageSettings);
            }
            catch
            {
                // SyslanguageSettings2 is the first time filled, this exception is perfectly normal to happen.
                CommonLanguageSettings.StoredUILanguageCode = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            }

            #region Online activation via command line
            // The subscription id and encoded user info come from the command line. If decoding
            // yields null, nothing is activated here and the normal connection below runs instead.
            if(CommandLineInfo.ActivateSELive)
            {
                var userInfo = ObjectFactory.GetInstance<ActivationUserInfoHelper>().Decode(CommandLineInfo.SELiveUserInfo);
                if(userInfo != null)
                {
                    WebDriveFunctionality.I.InitializeAzureController(
                        CommandLineInfo.SELiveSubscriptionId, userInfo.Email, userInfo.Password);
                    WebDriveFunctionality.I.ActivatedDuringStartup = true;
                }
            }
            #endregion

            #region Initialize WebDrive connection

            // Without a command-line activation, the controller is initialized without
            // credentials.
            if (!WebDriveFunctionality.I.ActivatedDuringStartup)
                WebDriveFunctionality.I.InitializeAzureController();
            #endregion

            Trace.Log("LocalPreferencesManager.create");
            LocalPreferencesManager.create();

            try
            {
                // Terminal Services sessions are refused by throwing
                // FlexNetFeatureMissingException for the product's base feature with -103. The
                // catch below gives a terminal-services client error its own message.
                m_Instance.setSplashScreenProgress(WLStrings.SPLASH_REQUESTING_LICENSE, 40);

                var productType = UserSettController.I.CurrentProductType;

                if(ObjectFactory
                    .GetInstance<global::SpeechExec.Core.WinAPI.WinApiFunctionality>()
                        .IsRunningInTerminalServices)
                {
                    throw new FlexNetFeatureMissingException(ExistingVersionsOfProducts.I.GetBaseFeatureNameForProductType(productType), -103);
                }

                // The licence controller is set up and the base feature for the current product
                // type is checked out. Errors deriving from SpeechExecBaseException are handled
                // below; FlexnetMachineIDIsEmptyException has its own catch.
                NewLicController.I.Initialize();
                NewLicController.I.CheckOutBaseFeature(productType);

                bool bReInitialize = false;
                // If the stored text does not parse, TryParse leaves storedLogonType at the enum's
                // default value.
                Enum.TryParse<SpeechExecLicenseType>(UserSettController.QuickAccess.WL_LogonType, out var storedLogonType);

                // With no stored type, the wizard opens on its default page. Dongle and site
                // licences open it on the page chosen from the registry, and trial opens the
                // default page; each branch also records the mode in LicensingSettings. Any other
                // stored type leaves bReInitialize false.
                if(storedLogonType == SpeechExecLicenseType.None)
                {
                    // try to get trial license
                    bReInitialize = FunctionalityHandlers.ShowLicensingWizard(LicensingWizardPage.DefaultPage, true);
                }
                else
                    switch (storedLogonType)
                    {
                        case SpeechExecLicenseType.DongleBased:
                            LicensingSettings.StoredLicensingMode = SpeechExecLicenseType.DongleBased;
                            bReInitialize = FunctionalityHandlers.ShowLicensingWizard(LicensingWizardPage.BasePageDependingOnRegistry, true);
                            break;
                        case SpeechExecLicenseType.SiteLicensed:
                            LicensingSettings.StoredLicensingMode = SpeechExecLicenseType.SiteLicensed;
                            bReInitialize = FunctionalityHandlers.ShowLicensingWizard(LicensingWizardPage.BasePageDependingOnRegistry, true);
                            break;
                        case SpeechExecLicenseType.Trial:
                            LicensingSettings.StoredLicensingMode = SpeechExecLicenseType.Trial;
                            bReInitialize = FunctionalityHandlers.ShowLicensingWizard(LicensingWizardPage.DefaultPage, true);
                            break;
                    }

                // A false wizard result ends start-up with false, and InternalMain then
                // deinitializes.
                if(!bReInitialize)
                    return false;

            }
            catch(SpeechExecBaseException speechExecBaseException)
            {
                // A user-cancelled activation shows nothing more, but start-up still returns false
                // after this block.
                if(speechExecBaseException is ActivationCanceledByUserException)
                {
                    // ignore already handled
                }
                else
                {
                    Trace.LogError(speechExecBaseException);
                    bool bAllowHardReset = false;
                    string sMessage;
                    string sMessageDetail = "";
                    // The message is chosen as follows. A failed trial operation or the fallback
                    // case offers the hard-reset button. An initialization failure adds its
                    // localized detail. An invalid product key shows its own text. A
                    // terminal-services client error gets its own message without reset.
                    if(speechExecBaseException is FlexNetTrialLicenseOperationFailed)
                    {
                        sMessage = string.Format(
                            NewLic.Resources.Strings.
                                ErrorSpeechExecCannotBeStartedLicenseInformationCorrupted,
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                        bAllowHardReset = true;
                    }
                    else if(speechExecBaseException is FlexNetInitializationFailedException)
                    {
                        sMessage = string.Format(
                            NewLic.Resources.Strings.
                                ErrorSpeechExecCannotBeStartedNoLicInfo,
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                        sMessageDetail = ((FlexNetInitializationFailedException)speechExecBaseException).LocalizedMessage;
                    }
                    else if(speechExecBaseException is InvalidProductKeyException)
                    {
                        sMessage = ((InvalidProductKeyException)speechExecBaseException).LocalizedMessage;
                    }
                    else if(speechExecBaseException is FlexNetFeatureMissingException fnfmEx && fnfmEx.IsTerminalServicesClientError)
                    {
                        sMessage = string.Format(
                            NewLic.Resources.Strings.
                                ErrorSpeechExecCannotBeStartedInTerminalServicesClient,
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                    }
                    else
                    {
                        sMessage = string.Format(
                            NewLic.Resources.Strings.
                                ErrorSpeechExecCannotBeStartedNoBaseLic,
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);

                        bAllowHardReset = true;
                    }

                    var frmLicense = new FrmNewLicError(sMessage, sMessageDetail);
                    frmLicense.Icon = AppSpecificResources.AppIcon;
                    frmLicense.ShowInTaskbar = true;
                    frmLicense.HelpID = 128;
                    frmLicense.HelpWrapperObject = Help.I;
                    frmLicense.ShowResetButton = bAllowHardReset;

                    // The splash is hidden before the modal licence dialog opens. A reset
                    // performed in the dialog restarts the WinForms application.
                    m_Instance.hideSplashScreen();
                    frmLicense.ShowDialog();

                    // -> Reset toolbars is currently activated, any eventual old customers can still be able to hard reset their app,
                    // and it must be activated as when a license problem happens.
                    if(frmLicense.IsResetPerformed)
                        System.Windows.Forms.Application.Restart();
                }

                return false;
            }
            catch(FlexnetMachineIDIsEmptyException)
            {
                // An empty machine id gets only a plain error box and ends start-up.
                FormManager.MsgBoxError(Resources.WLStrings.MESSAGE_ERROR_MACHINE_ID_IS_EMPTY);
                return false;
            }

            return initializeLicensedWLInstance(lcr);
        }

        /// <summary>The rest of the start, once the licence is granted: recorder, commands, the main window and its controllers.</summary>
        internal static bool initializeLicensedWLInstance(LocalCacheRepository lcr)
        {
            // Expects initializeWLInstance to have stored the licensing mode and shown the splash.
            // From here on most failures throw rather than return false; for example, errors from
            // loadAudioFormats or DPMController reach InternalMain's catch.
            m_Instance.setSplashScreenLicenseType(LicensingSettings.StoredLicensingMode);
            PlayRecController.initializeLicensing();

            try
            {
                requestLicense();
            }
            catch(Exception)
            {
                return false;
            }

            m_Instance.setSplashScreenProgress(WLStrings.SPLASH_LOAD_AUDIO_FORMATS, 50);

            // Audio formats are loaded before PlayRecController.initialize and before
            // CopyPasteController reads AllSubformats. Temporary delivery subfolders for the
            // current role are then cleaned up with a two-day TimeSpan.
            loadAudioFormats();
            //remove any delivered or transcribed tmp data
            DirectoryHelper.deleteTempDeliverySubDirs(Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.IsAuthor
                ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst, new TimeSpan(2, 0, 0, 0));

            Trace.Log("PlayRecController.initialize");
            m_Instance.setSplashScreenProgress(WLStrings.SPLASH_INIT_AUDIO_COMPONENTS, 60);

            PlayRecController.initialize();

            try
            {
                Trace.Log("Initializing application analytics");
                // A telemetry start-up failure is only logged; later TrackEvent calls still run.
                SEProTelemetry.Initialize(GetTelemetryClientApp());
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            Trace.Log("DPMController.initialize");
            // A DPMController error is shown to the user and rethrown, so start-up aborts and
            // InternalMain deinitializes.
            try
            {
                Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DPMController.initialize();
            }
            catch (Exception _e)
            {
                ErrorHelper.ShowErrorMessage(_e);
                throw;
            }
            SWUpdateHelper.initialize();

            // FunctionalityTreeItem => we must have MainToolbarController.attach initiated before the algorithm creates the items dynamicly.
            InitializeMainToolbarVM();
            Trace.Log("FunctionalityController.initialize");
            FunctionalityController.initialize();

            // The only remaining false return on the licensed path. Dictation caching starts only
            // after the wrapper has been set up successfully.
            if(!initDictContWrapper()) return false;

            DictContWrapper.initDictationCaching();

            Trace.Log("createNormalMainForm");
            m_Instance.setSplashScreenProgress(WLStrings.SPLASH_INIT_APP_WINDOW, 80);

            // The main form exists from here on, so FormManager.I.WLMain and the attach calls
            // below can use it.
            m_Instance.createNormalMainForm();

            FormManager.I.WLMain = m_Instance.NormalMainForm;

            // Periodic licence checking runs only for dongle and site licences; a trial skips it.
            // LicenseChecker.Deinitialize is the first step of teardown.
            if(LicensingSettings.StoredLicensingMode == SpeechExecLicenseType.DongleBased || LicensingSettings.StoredLicensingMode == SpeechExecLicenseType.SiteLicensed)
                LicenseChecker.I.Start();

            Trace.Log("UserDefaultPropertiesHelper.initialize");
            // The same helpers as in initializeAdmin, in a different order, and here
            // UserDefaultPropertiesHelper gets true where the admin path passes false.
            UserDefaultPropertiesHelper.initialize(true);
            Trace.Log("RenameByDictPropsHelper.initialize");
            RenameByDictPropsHelper.initialize();
            Trace.Log("PlayRecUserLabelsHelper.initialize");
            PlayRecUserLabelsHelper.initialize();
            Trace.Log("CreateFinishedSubfoldersByDictPropsConfigHelper.initialize");
            CreateFinishedSubfoldersByDictPropsConfigHelper.initialize();
            Trace.Log("AutoReusedDictPropsConfigHelper.initialize");
            AutoReusedDictPropsConfigHelper.initialize();
            Trace.Log("ScanBarcodeToDictPropsHelper.initialize");
            ScanBarcodeToDictPropsHelper.initialize();
            // the automatic update check runs once the main window shows
            m_Instance.NormalMainForm.Shown += (sender, e) => SWUpdateHelper.I.checkForUpdatesAtStartup();
            Trace.Log("MainToolbarController.attach");
            // The toolbar controller is attached to the form's toolbar manager before the toolbar
            // is built. Folder data, the tree binding and the user folders follow, in that order.
            MainToolbarController.attach(m_Instance.NormalMainForm.ToolbarMan);
            Trace.Log("MainToolbarInitHelper.initMainToolbarMan");
            MainToolbarInitHelper.initMainToolbarMan(m_Instance.NormalMainForm.ToolbarMan);
            Trace.Log("FolderDSManager.initialize");
            m_Instance.setSplashScreenProgress(WLStrings.SPLASH_LOAD_FOLDER_INFO, 90);
            FolderDSManager.initialize();
            Trace.Log("FolderTreeController.attach");
            FolderTreeController.attach(m_Instance.NormalMainForm.FolderTree, m_Instance.NormalMainForm.DeviceFolderTree);
            Trace.Log("FolderTreeController.loadUserFolders BEGIN");
            FolderTreeController.loadUserFolders();
            Trace.Log("FolderTreeController.loadUserFolders end");
            Trace.Log("InitializeWebDriveClientStateController BEGIN");
            // Receives the toolbar view model built earlier by InitializeMainToolbarVM.
            WebDriveFunctionality.I.InitializeWebDriveClientStateController(m_Instance._mainToolbarVM);
            Trace.Log("InitializeWebDriveClientStateController end");
            // Copy and paste accept the extensions of all loaded subformats, lower-cased, with a
            // leading dot and without duplicates. For example, extensions WAV and wav both become
            // a single ".wav".
            CopyPasteController.I.Initialize(AudioFormatHelper.AllSubformats.Select(f => "." + f.Extension.ToLower()).Distinct().ToArray());
            Trace.Log("WebDriveQueueUploader.I.Initialize BEGIN");
            // The uploader gets the same repository that deinitializeWLInstance later hands back
            // to Deinitialize before disposing it.
            WebDriveQueueUploader.I.Initialize(lcr);
            Trace.Log("WebDriveQueueUploader.I.Initialize end");

            // The advert download uses the two-letter code of the current SpeechExec culture, for
            // example "de".
            SpExec.WebDrive.Client.Advert.Advertiser.I.StartDownload(CultureInfoManager.CurrentSpeechExecCultureInfo.TwoLetterISOLanguageName);

            Trace.Log("FolderDSManager.setPollingConfiguration BEGIN");
            FolderDSManager.I.setPollingConfiguration();
            Trace.Log("FolderDSManager.setPollingConfiguration end");
            Trace.Log("register functionalities");
            // Functionalities are registered first for the app type, then for the role, and only
            // after that do the enabled-state events fire for the initial UI.
            FunctionalityController.registerAppDependentFunctionalities(AppType);
            FunctionalityController.registerRoleDependentFunctionalities(AppType, RoleInfo.UserRole);
            FunctionalityController.fireEnabledStateChangedEvents();
            Trace.Log("DeliveryController.initialize");
            DeliveryController.initialize();
            Trace.Log("SpeechMike2ConfigHelper.initialize");
            try
            {
                // SpeechMike configuration errors are logged after a marker line and do not stop
                // start-up.
                SpeechMike2ConfigHelper.initialize();
            }
            catch(Exception ex)
            {
                Trace.LogError("Error initializing SpeechMike2ConfigHelper!");
                Trace.LogError(ex);
            }

            // One telemetry event is sent for each connected device whose info marks it as a
            // SpeechMike, foot control or SpeechOne. Ids run from 0 to the count minus one, and a
            // null info is skipped. The serial number is hashed and encoded, and firmware versions
            // are formatted only when present. Any failure is only logged.
            try
            {
                Trace.Log("Sending analytics events for already connected SpeechMike, FootControl and SpeechOne devices");
                var deviceCount = SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeTypeAny);
                for (var id = 0; id < deviceCount; id++)
                {
                    var info = SpeechMikeManager.I.GetDeviceInfo(id);
                    if (info?.IsSpeechMikeOrFootControlOrSpeechOne ?? false)
                    {
                        SEProTelemetry.TrackEvent(SEProTelemetryHelper.SEProTelemetryEvent_DeviceConnected,
                            ("lfh", info.LFHNumber),
                            ("serial", info.SerialNumber?.HashAndEncodeSerial()),
                            ("fw", info.Firmware.Main != null ? DeviceInfoHelpers.FormatFirmwareVersion(info.Firmware.Main) : null),
                            ("fwPAB", info.Firmware.AirBridge != null ? DeviceInfoHelpers.FormatFirmwareVersion(info.Firmware.AirBridge) : null),
                            ("fwMobile", info.Firmware.MobilePartMinor),
                            ("fwDock", info.Firmware.DockPartMinor),
                            ("fwRC", info.Firmware.RemoteControlMinor));
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }

            Trace.Log("loadSavedFilter BEGIN");

            // The saved filter, the preselected folder and the expanded state are restored only
            // after the folders are loaded and polling is configured.
            FolderDSManager.I.loadSavedFilter();
            Trace.Log("loadSavedFilter end");

            Trace.Log("loadPreSelectedFolder BEGIN");

            FolderTreeController.loadPreSelectedFolder(false);
            Trace.Log("loadPreSelectedFolder end");

            FolderTreeController.loadFoldersExpandedState();
            Trace.Log("loadFoldersExpandedState end");

            m_Instance.setSplashScreenProgress("", 100);

            Trace.Log("WLMain.Initialize BEGIN");
            // WLMain.Initialize runs last, once every controller is attached. A true return lets
            // InternalMain run the form.
            FormManager.I.WLMain.Initialize();
            Trace.Log("WLMain.Initialize end");

            return true;
        }

        /// <summary>
        /// Always names the same telemetry client application.
        /// </summary>
        private static TelemetryClientApp GetTelemetryClientApp()
        {
            return TelemetryClientApp.SpeechExecSpeechMikeApp;
        }

        /// <summary>
        /// Shows the EULA only when the user demographics file lists no accepted version "11.8".
        /// Accepting appends "11.8" to the stored versions and writes the file back, so later
        /// starts skip the window; declining writes nothing. The early splash window, if any,
        /// supplies the owner handle; otherwise IntPtr.Zero is passed.
        /// </summary>
        private static EULAAcceptResult performEULAShow(Window fakeSplash)
        {
            Trace.Log("performEULAShow starting...");
            var udh = new UserDemographicsHelper();
            var udi = udh.ReadUserDemographicsFile();
            if (!udi.AcceptedEULAVersions.Contains("11.8"))
            {
                var eulaController = new EulaController(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                if(!eulaController.ShowEULAWindow(fakeSplash != null ? new WindowInteropHelper(fakeSplash).Handle : IntPtr.Zero))
                {
                    Trace.Log("performEULAShow: declined by user");
                    return EULAAcceptResult.Declined;
                }

                var accepted = udi.AcceptedEULAVersions.ToList();
                accepted.Add("11.8");
                udi.AcceptedEULAVersions = accepted.ToArray();

                udh.WriteUserDemographicsFile(udi);
            }
            else
            {
                Trace.Log("performEULAShow: skipped EULA window...");
            }

            return EULAAcceptResult.Accepted;
        }

        /// <summary>
        /// Builds the main toolbar view model from the stored toolbar settings, the default toolbar
        /// XML, the string resources and the trial flag. A pending reset request is passed in and
        /// then cleared in user settings, so the reset happens only once. Device-dependent items
        /// are set from the devices connected at this moment: each flag is true when at least one
        /// device of that kind is present.
        /// </summary>
        private static void InitializeMainToolbarVM()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(InitializeMainToolbarVM));
            Trace.Log("MainToolbarVM.ctor");

            var toolbarSettingsProvider = new ToolbarSettings();
            var toolbarSettings = toolbarSettingsProvider.GetToolbarSettings();

            var resetToolbarItems = UserSettController.I.getBoolItem(SettingIDs.WebDrive_ResetToolbarItems).BoolValue;

            var isTrialLicense = LicensingSettings.StoredLicensingMode == SpeechExecLicenseType.Trial;

            m_Instance._mainToolbarVM = new MainToolbarVM(
                ToolbarFunctionalityBindings.FunctionalityBindings, toolbarSettings, AppSpecificResources.DefaultToolbarXml,
                WLStrings.ResourceManager, resetToolbarItems, isTrialLicense);

            if (resetToolbarItems)
                UserSettController.I.setBoolItemValue(SettingIDs.WebDrive_ResetToolbarItems, false);

            m_Instance._mainToolbarVM.InitializeDeviceDependentItemsVisibility(
                SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeTypePremium) > 0,
                SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeTypeLFHAny) > 0,
                SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeTypeHDAny) > 0,
                SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeTypeWirelessSlide) > 0);
        }

        /// <summary>
        /// STAThread gives the main thread the single-threaded apartment that WinForms and WPF UI
        /// need. The finally block logs the exit even when InternalMain throws.
        /// </summary>
        [STAThread]
        internal static void Main(string[] cmdLineargs)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(Main));
            try
            {
                InternalMain(cmdLineargs); // Main process.
            }
            finally
            {
                Trace.Log("Exiting Main");
                Trace.LogReturn(nameof(WorklistMainClass), nameof(Main), null);
            }
        }

        /// <summary>
        /// Drives one application run: settings backup, switch parsing, early splash,
        /// single-instance check, global handlers, WPF application, initialization, message loop,
        /// teardown and optional restart. Every early return skips the message loop, and a failed
        /// initialization is deinitialized before returning.
        /// </summary>
        private static void InternalMain(string[] cmdLineargs)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(InternalMain));
            // This must come before any WinForms window is created, so it is the first call.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            // The backup runs before anything loads user settings, so it copies them as the
            // previous start left them.
            BackupUserSettingsIfNeeded();

            Trace.Log(System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath) + " started.");

            bool bPreload = false;
            bool bHidden = false;
            try
            {
                // /quickload counts only as the sole argument; /h or /forcedhidden count anywhere.
                // All comparisons ignore case. For example, "/quickload /h" gives preload false
                // and hidden true.
                bPreload = cmdLineargs.Length == 1 && string.Compare(cmdLineargs[0], "/quickload", true) == 0;
                bHidden = cmdLineargs.Any(cmdLineArg => string.Compare(cmdLineArg, "/h", true) == 0 || string.Compare(cmdLineArg, "/forcedhidden", true) == 0);
            }
            catch { }
            SplashScreenWindow eulaSplashScreenWindow = null;
            
            // The early splash is built for every visible start but shown only when not
            // preloading, and is later passed as the EULA owner.
            if (!bHidden)
            {
                var splashVM = new SplashScreenVM();
                var applicationLevel = ApplicationLevel.Standard;

                splashVM.Role = RoleInfo.IsAuthor
                    ? Role.Author
                    : Role.Transcriptionist;

                splashVM.ApplicationLevel = applicationLevel;
                
                // User settings may not have yet read, but we need to show license type on splash screen.
                LicensingSettings.StoredLicensingMode = GetLogonTypeFromUserSettingsFast();
                
                splashVM.LicenseType = LicensingSettings.StoredLicensingMode;
                splashVM.CopyrightText = string.Format(AppSpecificResources.TextSplashScreenCopyrightText, StringConstants.COPYRIGHT_YEAR);
                splashVM.ProductNameAndVersion = string.Format(AppSpecificResources.TextSplashScreenProductTypeAndVersion, System.Windows.Forms.Application.ProductVersion);

                // The window icon is made from the WinForms icon handle, converted to a WPF bitmap
                // source.
                eulaSplashScreenWindow = new SplashScreenWindow(splashVM)
                {
                    Title = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    Icon = Imaging.CreateBitmapSourceFromHIcon(AppSpecificResources.AppIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions())
                };

                #region fake splashscreen preparation
                // RM-310834, RM-313267
                if(!bPreload)
                {
                    Trace.Log("Fake splashscreen preparation");
                    eulaSplashScreenWindow.Show();
                    Trace.Log("Fake splashscreen shown");
                }
                #endregion
            }

            // A preloader ends silently when its mutex already existed or a normal instance runs.
            // A normal start shows a message box on a mutex error and exits when another instance
            // exists; by then SingleInstance has asked that instance to come forward.
            if(bPreload)
            {
                try
                {
                    m_singleInstance = new SingleInstance(true);
                    //This is a Preloader, but if there's already an instance of SpeechExec running, there's no reason to preload.
                }
                catch (Exception ex)
                {
                    Trace.LogError("SpeechExec preloader couldn't start.", ex);
                    return;
                }
                if(!m_singleInstance.IsFirst)
                {
                    Trace.Log("A preload/normal instance is already running.");
                    return;
                }
            }
            else
            {
                // check if a running instance can be found
                Trace.Log("SingleInstance check");
                try
                {
                    m_singleInstance = new SingleInstance();
                }
                catch(Exception exception)
                {
                    Trace.LogError(exception);
                    System.Windows.Forms.MessageBox.Show(
                        "SpeechExec couldn't start for the following reason:\n" + exception.Message);
                    return;
                }

                if(!m_singleInstance.IsFirst)
                {
                    Trace.Log("An instance is already running.");
                    return;
                }
            }

            InfragisticsStyleLibLoader.tryLoadInfragisticsStyleLibraryFromExecutingAssembly();
            Trace.Log("tryLoadInfragisticsStyleLibraryFromExecutingAssembly");

            CommandLineInfo = new CommandLineParameters();
            // The arguments are joined with spaces and padded with one space at each end, for
            // example {"/h"} becomes " /h ".
            CommandLineInfo.ParseCommandLineString(" " + string.Join(" ", cmdLineargs) + " ");
            Trace.Log("CommandLineInfo.ParseCommandLineString");

            // The handlers are hooked after the single-instance check and before initialization.
            // From then on, exceptions no code catches reach onCommonUnhandledException.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(onAppDomain_UnhandledException);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(onAppDomain_AssemblyResolve);

            System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(onApplication_ThreadException);
            // NET4.0: We don't currently observe any task exceptions, so we need to track those that are unhandled.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // NET4.0: Creating the singleton WPF app instance is mandatory for WPF style library to get instatiated right. 
            // WPF app instance is currently solely used by the style library.
            CreateWpfApplicationForResourceDictionaryHandling();

            try // Initialize the SE Workplace.
            {
                // A false result and an exception both lead to deinitializeInstance and a return;
                // the error is shown only when not preloading. Preload always ends here, because
                // initializeWLInstance returns false for it.
                if(!initializeInstance(bPreload, eulaSplashScreenWindow))
                {
                    deinitializeInstance(bPreload);
                    return;
                }
            }
            catch(Exception e)
            {
                // only display message when not preloading
                if(!bPreload)
                    ErrorHelper.ShowErrorMessage(e);

                deinitializeInstance(bPreload);

                return;
            }

            // Once initialization has succeeded, the early splash is closed. A failure to close it
            // is only logged.
            try
            {
                (eulaSplashScreenWindow as Window).HideAndClose();
                eulaSplashScreenWindow = null; // for cleanup
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }

            // Show the SE Workplace.
            try
            {
                using (I.MainForm) //this has an AttachToProcCollection that must be disposed also
                {
                    // Start-up options apply only to the normal main form; the as cast yields null
                    // for the admin wizard.
                    if ((m_Instance.MainForm as FrmWorkListMain) != null)
                    {
                        // launch hidden if started with /h parameter and only if neither NewUserWizard nor AutomaticallyCreate Dictation is started.
                        if (CommandLineInfo.Hidden || UserSettController.QuickAccess.WL_StartupHiddenMode)
                        {
                            if (!UserSettController.QuickAccess.WL_StartupNewUserWizard &&
                                !UserSettController.QuickAccess.WL_StartupAutomaticallyCreateNewDictation)
                                (I.NormalMainForm).WindowState = System.Windows.Forms.FormWindowState.Minimized;
                        }
                        // The wizard opens when the form is first shown, with the main form as its
                        // owner.
                        if (UserSettController.QuickAccess.WL_StartupNewUserWizard)
                            I.MainForm.Shown += (sender, e) => Forms.NewUserWizard.FrmNewUserWizard.showWizard(I.MainForm);
                    }

                    RunMainForm();
                }
            }
            finally
            {
                // Teardown after the message loop: a telemetry flush starts in a task, the
                // subsystems are deinitialized, one collection runs without waiting for
                // finalizers, and the instance guard is dropped. The WPF application is shut down
                // afterwards, and at most ten seconds are spent waiting for the flush task.
                FunctionalityHandlers.FlushTelemetryInTask();
                deinitializeInstance(bPreload);
                forceGC(waitForPendingFinalizers: false);
                m_singleInstance = null;
            }

            ShutdownWpfApplication();

            FunctionalityHandlers.TelemetryFlushingTask?.Wait(TimeSpan.FromSeconds(10));

            // A log-off flag set during the run restarts the application after all teardown is
            // done.
            if(m_Instance.m_bLoggedOffApplication)
                System.Windows.Forms.Application.Restart();
        }

        /// <summary>
        /// Copies the user root folder once per product version into a sibling folder: folder F
        /// with version V gives "F_preV". Nothing happens when that folder exists or is not
        /// writable. A copy error is logged, but _upgradeHappened is still set, so the
        /// audio-setting migration in initializeWLInstance runs on this start.
        /// </summary>
        private static void BackupUserSettingsIfNeeded()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(BackupUserSettingsIfNeeded));

            var userRootFolder = DirectoryHelper.USER_ROOT_FOLDER;
            var backupFolder = userRootFolder.TrimEnd('\\') + "_pre" + System.Windows.Forms.Application.ProductVersion;
            if(DirectoryHelper.directoryExists(backupFolder) || !DirectoryHelper.directoryWritable(backupFolder))
                return;

            try
            {
                DirectoryHelper.copyDirectoryContent(userRootFolder, backupFolder);
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            _upgradeHappened = true;
        }

        /// <summary>
        /// Reads only the logon type straight from the user settings XML, without the settings
        /// controller, so the splash can show the licence type early. It selects the SETTING under
        /// DSSYSSETT whose ID is WL_PRO_LOGON_TYPE or WL_STANDARD_LOGON_TYPE and whose ROLE is the
        /// role's number, then parses VALUE as an enum name. A missing file or setting returns
        /// None; a parse error is logged and also returns None.
        /// </summary>
        private static SpeechExecLicenseType GetLogonTypeFromUserSettingsFast()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(GetLogonTypeFromUserSettingsFast));

            var result = SpeechExecLicenseType.None;

            try
            {
                var userSettingsFile = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, System.Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION);

                if(DirectoryHelper.CommonFastFileExists(userSettingsFile))
                {
                    var appNameForSettings = AppType == WorklistAppType.Worklist ? "PRO" : "STANDARD";
                    var role = (int)RoleInfo.UserRole;

                    var settingsDoc = new XPathDocument(userSettingsFile);
                    var nav = settingsDoc.CreateNavigator();
                    var it = nav.Select($"DSSYSSETT/SETTING[@ID='WL_{appNameForSettings}_LOGON_TYPE' and @ROLE='{role}']");
                    if(it.MoveNext())
                    {
                        var value = it.Current.GetAttribute("VALUE", "");
                        result = (SpeechExecLicenseType)Enum.Parse(typeof(SpeechExecLicenseType), value);
                    }
                }
                else
                {
                    Trace.Log($"Defaulting to logon type {result} as user profile XML doesn't exist: {userSettingsFile}");
                }
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }

            Trace.Log($"{nameof(GetLogonTypeFromUserSettingsFast)} returning: {result}");

            return result;
        }

        /// <summary>
        /// Creates the process's single WPF Application (a second one would throw). With explicit
        /// shutdown mode, closing WPF windows such as the splash does not end it. The shared style
        /// dictionaries are merged into its resources, and dispatcher exceptions go to the common
        /// handler. ShutdownWpfApplication ends it after deinitialization.
        /// </summary>
        private static void CreateWpfApplicationForResourceDictionaryHandling()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(CreateWpfApplicationForResourceDictionaryHandling));

            var app = new Application();
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            // Relative component URIs load Generic.xaml and WindowStyles.xaml from the
            // SpeechExec.Common.Styles assembly.
            Application.Current.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(new System.Uri(@"\SpeechExec.Common.Styles;component/Themes/Generic.xaml", UriKind.Relative)));
            Application.Current.Resources.MergedDictionaries.Add((ResourceDictionary)Application.LoadComponent(new System.Uri(@"\SpeechExec.Common.Styles;component/Themes/WindowStyles.xaml", UriKind.Relative)));

            SpExec.Common.Styles.AssemblyLoader.UseMe();

            Application.Current.DispatcherUnhandledException += CurrentWpfApplication_DispatcherUnhandledException;
        }
        /// <summary>
        /// The handler is unhooked first, with any failure ignored, and then the WPF application is
        /// shut down.
        /// </summary>
        private static void ShutdownWpfApplication()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(ShutdownWpfApplication));

            try { Application.Current.DispatcherUnhandledException -= CurrentWpfApplication_DispatcherUnhandledException; }
            catch { }

            Application.Current.Shutdown();
        }
        /// <summary>
        /// Setting Handled keeps the WPF dispatcher running after the common handler has flushed
        /// telemetry and logged or shown the error.
        /// </summary>
        private static void CurrentWpfApplication_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(CurrentWpfApplication_DispatcherUnhandledException));

            Trace.LogError("WorklistMainClass.CurrentWpfApplication_DispatcherUnhandledException: unhandled exception detected");
            WorklistMainClass.onCommonUnhandledException(e.Exception);
            e.Handled = true;
        }

        /// <summary>
        /// Runs the WinForms message loop on the main form until it closes. If the form belongs to
        /// another thread, the method re-enters itself there through Invoke, so Application.Run
        /// always starts on the form's thread.
        /// </summary>
        private static void RunMainForm()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(RunMainForm));

            //MainForm is NOT related to Dispatcher which might me created for ResourceDictionaryHandling
            //  so any exception cannot be catched by any unhandled exception handling
            if(I.MainForm.InvokeRequired)
            {
                I.MainForm.Invoke(new Action(RunMainForm));
                return;
            }
            System.Windows.Forms.Application.Run(I.MainForm);
        }

        /// <summary>
        /// Waits a number of seconds before start-up continues. An enabled command-line wait takes
        /// precedence over the user-setting delay. For example, a command-line wait of 5 with a
        /// user delay of 30 waits 5 seconds; without the command-line wait it waits 30. Each second
        /// is a sleep followed by DoEvents, so the thread keeps pumping messages.
        /// </summary>
        private static void delayStartupIfNecessary(CommandLineParameters cmdLineInfo)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(delayStartupIfNecessary));

            int waitAtStartupSeconds = cmdLineInfo.WaitAtStartupSeconds;
            if((cmdLineInfo.WaitAtStartup && waitAtStartupSeconds > 0) ||
               (UserSettController.QuickAccess.WL_StartupDelayAutoStartup && UserSettController.QuickAccess.WL_StartupDelaySeconds > 0))
            {
                waitAtStartupSeconds = cmdLineInfo.WaitAtStartup ? cmdLineInfo.WaitAtStartupSeconds : UserSettController.QuickAccess.WL_StartupDelaySeconds;

                try
                {
                    Trace.Log($"Delaying startup ({waitAtStartupSeconds})");
                }
                catch
                {
                }

                m_Instance.setSplashScreenProgress(string.Format(WLStrings.SPLASH_DELAYING_STARTUP, waitAtStartupSeconds), 20);

                for(int i = 0; i < waitAtStartupSeconds; i++)
                {
                    try { Thread.Sleep(1000); } catch { }
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// With waitForPendingFinalizers, it also waits for finalizers and collects again, so
        /// objects released by finalizers are reclaimed too. The shutdown path passes false and
        /// does only the first collection.
        /// </summary>
        internal static void forceGC(bool waitForPendingFinalizers = true)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(forceGC));

            GC.Collect();
            if(waitForPendingFinalizers)
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        /// <summary>
        /// ExceptionObject need not be an Exception; in that case the as cast passes null to the
        /// common handler.
        /// </summary>
        private static void onAppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Trace.LogError("WorklistMainClass._UnhandledException: unhandled exception detected");

            onCommonUnhandledException(e.ExceptionObject as Exception);
        }
        private static void onApplication_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Trace.LogError("WorklistMainClass._ThreadException: unhandled thread exception detected");

            onCommonUnhandledException(e.Exception);
        }
        /// <summary>
        /// Each inner exception is logged and accepted by the Handle predicate. Because every
        /// predicate returns true, Handle does not rethrow. Telemetry is then flushed, and a flush
        /// failure is only logged.
        /// </summary>
        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(TaskScheduler_UnobservedTaskException));

            e?.Exception?.Handle(ex =>
            {
                Trace.LogError(ex);
                return true;
            });

            Trace.Log("Flushing analytics events");
            try
            {
                SEProTelemetry.Flush();
            }
            catch(Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Common sink for the three unhandled-exception hooks. Telemetry is flushed first, then
        /// the exception is sorted: GDI+ ExternalExceptions and Infragistics VerifyChildElements
        /// null references are only logged, the Win32Exception with that error code is dropped
        /// silently, and anything else goes to ErrorHelper. A null ex falls through to the last
        /// branch.
        /// </summary>
        private static void onCommonUnhandledException(Exception ex)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(onCommonUnhandledException));

            Trace.Log("Flushing analytics events");
            try
            {
                SEProTelemetry.Flush();
            }
            catch(Exception anaEx)
            {
                Trace.LogError(anaEx);
            }

            if(ex is System.Runtime.InteropServices.ExternalException && ex.ToString().IndexOf("GDI+") > -1)
            {
                // see http://support.microsoft.com/default.aspx?scid=kb;[LN];814675 for details
                Trace.LogError(ex);
            }
            else if(ex is System.ComponentModel.Win32Exception win32exception && win32exception.ErrorCode == -2147467259)
            {
                // RM-12650 - Error appears when the user runs the SpeechExec
                //   Pro Dictate as local administrator and was using SpeechExec until
                //   he had to logoff. In this case the applications shuts down silent,
                //   that doesn't look very professional.
                // NOTE: -2147467259 -> "Unspecified error" (Terminal Services)
                return;
            }
            else if(ex is System.NullReferenceException nullEx && nullEx.ToString().IndexOf("Infragistics.Win.UIElement.VerifyChildElements") > -1)
            {
                // SPECH-3621 - filter to write rest debug info to log from same customer.
                Trace.Log(ex.ToString());
            }
            else
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns the singleton created by initializeInstance, or null before that.
        /// </summary>
        internal static WorklistMainClass I
        {
            get { return m_Instance; }
        }
        internal System.Windows.Forms.Form MainForm
        {
            get { return m_MainForm; }
        }

        internal SpExec.Controls.Wpf.Toolbar.ViewModels.MainToolbarVM MainToolbarVM
        {
            get { return _mainToolbarVM; }
        }


        internal FrmWorkListMain NormalMainForm
        {
            get { return m_MainForm as FrmWorkListMain; }
        }
        internal FrmAdminWizard AdminMainForm
        {
            get { return m_MainForm as FrmAdminWizard; }
        }

        /// <summary>
        /// Fixed at Standard. For example, GetLogonTypeFromUserSettingsFast looks up the STANDARD
        /// setting id.
        /// </summary>
        internal static WorklistAppType AppType
        {
            get
            {
                return WorklistAppType.Standard;
            }
        }

        internal static bool IsOSWin2000
        {
            get { return m_bIsOSWin2000; }
        }

        /// <summary>
        /// Write-only. It writes through m_Instance, which is the same object as this once
        /// initializeInstance has run.
        /// </summary>
        internal bool LoggedOffApplication
        {
            set { m_Instance.m_bLoggedOffApplication = value; }
        }
        internal void createNormalMainForm()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(createNormalMainForm));
            m_MainForm = new FrmWorkListMain();
        }
        /// <summary>
        /// The admin wizard's visibility-and-order event is routed to the shared helper before the
        /// form becomes MainForm.
        /// </summary>
        internal void createAdminMainForm()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(createAdminMainForm));
            var form = new FrmAdminWizard();
            form.EditDictationPropertiesVisibilityAndOrder += Helpers.ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
            m_MainForm = form;
        }
        internal void showSplashScreen()
        {
            showSplashScreen(bQuitAfterPreLoad: false);
        }
        internal void showSplashScreen(bool bQuitAfterPreLoad)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(showSplashScreen));

            if(m_splashScreenMan != null)
                return;

            m_splashScreenMan = new SplashScreenManager();
            m_splashScreenMan.showSplashScreen(
                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                AppSpecificResources.AppIcon,
                AppSpecificResources.TextSplashScreenProductTitle,
                string.Format(AppSpecificResources.TextSplashScreenProductTypeAndVersion, System.Windows.Forms.Application.ProductVersion),
                string.Format(AppSpecificResources.TextSplashScreenCopyrightText, StringConstants.COPYRIGHT_YEAR));
        }
        /// <summary>
        /// Forwards the text and percentage only when a splash exists; otherwise it does nothing.
        /// </summary>
        internal void setSplashScreenProgress(string sText, int iPercentage)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(setSplashScreenProgress), "{0}, {1}", sText, iPercentage);

            if(m_splashScreenMan != null)
            {
                m_splashScreenMan.setProgressInfo(sText, iPercentage);
            }
        }
        private void setSplashScreenSiteLicInfo(string sText)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(setSplashScreenSiteLicInfo), "{0}", sText);

            if(m_splashScreenMan != null)
            {
                m_splashScreenMan.setSiteLicInfo(
                    string.Format(WLStrings.SPLASH_LABEL_SITELIC_INFO, sText));
            }
        }
        private void setSplashScreenLicenseType(SpeechExecLicenseType licenseType)
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(setSplashScreenLicenseType), "licenseType: {0}", licenseType.ToString());

            if(m_splashScreenMan != null)
            {
                m_splashScreenMan.setLicenseType(licenseType);
            }
        }
        /// <summary>
        /// Hide errors are logged and not passed on, so this call is safe to make from error and
        /// shutdown paths.
        /// </summary>
        internal void hideSplashScreen()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(hideSplashScreen));

            try
            {
                if(m_splashScreenMan != null)
                    m_splashScreenMan.hideSplashScreen();
            }
            catch(Exception e)
            {
                Trace.LogError(e);
            }
        }

        public static void InitAdaptationManager()
        {
            Trace.LogEnter(nameof(WorklistMainClass), nameof(InitAdaptationManager));
        }

        /// <summary>
        /// Resolves assemblies the runtime cannot find on its own. Any name containing
        /// "Interop.Domino" is loaded by LotusNotesInteropHelper; every other name is looked up in
        /// the SpeechExec common directory.
        /// </summary>
        private static Assembly onAppDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if(args.Name.IndexOf("Interop.Domino") != -1)
                return LotusNotesInteropHelper.loadLotusNotesInterop();
            else
                return AssemblyHelper.LoadResourceFromSpeechExecCommonDirectory(args.Name);
        }

        /// <summary>
        /// Decides whether this process may run by creating or opening named system mutexes. A
        /// normal start creates the dictate and the common mutex. A preload start only creates the
        /// preload mutex and checks whether the common one exists. IsFirst tells InternalMain
        /// whether to continue; Dispose releases the common and preload mutexes.
        /// </summary>
        internal class SingleInstance : IDisposable
        {
            /// <summary>
            /// Caption start that every instance's window shares. FindWindowCallback matches it to
            /// locate another running instance.
            /// </summary>
            private const string SPEECHEXEC_COMMON_WINDOW_CAPTION_PREFIX = "Zentevik SpeechExec ";

            private Mutex m_mtxCommonSingleInstance;
            private Mutex m_mtxPreloaderSingleInstance = null;

            private bool m_bCommonOwnedByThisProcess;
            private bool m_bIsFirst;

            private string m_sAppDependentWindowCaptionPrefix;

            /// <summary>
            /// Filled by findAndActivateRunningInstance so that FindWindowCallback can skip this
            /// process's own windows. It is 0 when the process id could not be read.
            /// </summary>
            private int m_currentProcID;

            private Mutex m_mtxDictSingleInstance;
            private Mutex m_mtxTranSingleInstance;
            private bool m_bDictateOwned = false;
            private bool m_bTranscribeOwned = false;

            internal SingleInstance() : this(false)
            {}

            // preload: special handling for preload instances
            internal SingleInstance(bool preload)
            {
                Trace.LogEnter(nameof(SingleInstance), nameof(SingleInstance), "{0}", preload);

                setAppDependentWindowCaptionPrefix();

                if(preload) // only check for preload and normal mutex
                {
                    // this has to be levitated, if more than one instance of the same progtype will be allowed to run
                    m_mtxPreloaderSingleInstance = new Mutex(true, "SpeechExec_Preload_1234567890987654321", out m_bIsFirst);
                    // When the preload mutex is new, an existing common mutex turns IsFirst false.
                    // Only WaitHandleCannotBeOpenedException keeps IsFirst true; any other error
                    // also gives false. When the preload mutex already existed, IsFirst is already
                    // false from the constructor call.
                    if(m_bIsFirst)
                    {
                        try
                        {
                            m_mtxCommonSingleInstance = Mutex.OpenExisting("SpeechExec_1234567890987654321");
                            m_bCommonOwnedByThisProcess = true;
                            m_bIsFirst = false;
                        }
                        catch(System.Threading.WaitHandleCannotBeOpenedException)
                        {
                            // this means that there is no owned normal SpeechExec mutex
                        }
                        catch
                        {
                            m_bIsFirst = false;
                        }
                    }

                    return;
                }

                // The out flag is true only when this call created the mutex, meaning no other
                // process had created it.
                m_mtxDictSingleInstance = new Mutex(true, "SpeechExecDictate_987654321", out m_bDictateOwned);

                // this has to be levitated, if more than one instance of the same progtype will be allowed to run
                m_mtxCommonSingleInstance = new Mutex(true, "SpeechExec_1234567890987654321", out m_bCommonOwnedByThisProcess);
                if(m_bCommonOwnedByThisProcess) // this means that no instance of any SpeechExec is running
                {
                    m_bIsFirst = true;
                    return;
                }
                else
                {
                    bool bTransribeOwnerAssumed;
                    // The transcribe mutex is only probed: it is created without ownership and
                    // closed at once. Its flag is true when it did not exist before.
                    m_mtxTranSingleInstance = new Mutex(false, "SpeechExecTranscribe_432198765", out bTransribeOwnerAssumed);
                    m_mtxTranSingleInstance.Close();

                    // Scenario: SST not running and normal SE is running => same instance of see will be brought to foreground and given new command line arguments.
                    // Scenario: SST not running and SE preloaded but not running => new instance of SE will be given new arguments and started normally.
                    if(m_bDictateOwned && !bTransribeOwnerAssumed)
                    {
                        // This process continues only when the dictate mutex was new and the
                        // transcribe mutex already existed. Every other combination activates the
                        // running instance and leaves IsFirst false.
                        m_bIsFirst = true;
                        return;
                    }

                    //NOTE: let's focus to the one that is running (this process is not owned)
                    findAndActivateRunningInstance();
                }
            }

            /// <summary>
            /// Looks for a top-level window of another process whose caption starts with the common
            /// prefix and asks it to come forward with a custom message. If the reply is anything
            /// but 1, it falls back to restoring a minimized window or to showing and focusing it.
            /// Any error is only logged as a warning.
            /// </summary>
            private void findAndActivateRunningInstance()
            {
                Trace.LogEnter(nameof(SingleInstance), nameof(findAndActivateRunningInstance));

                const int WM_SHOWSPEXECMAINFORM = 1147;

                try
                {
                    try
                    {
                        var curr = System.Diagnostics.Process.GetCurrentProcess();
                        m_currentProcID = curr.Id;
                    }
                    catch(Exception ex)
                    {
                        Trace.LogError(ex);
                        m_currentProcID = 0;
                    }

                    var ptr = IntPtr.Zero;
                    APIHelper.EnumWindows(new APIHelper.EnumWindowsProcType(FindWindowCallback), ref ptr);

                    // WM_SHOWSPEXECMAINFORM is a custom messages which our windows should care about!
                    if(global::SpeechExec.Core.WinAPI.WinApiFunctionality.SendMessage(ptr, WM_SHOWSPEXECMAINFORM, 1 /*bActivateForeground*/, 0) != 1)
                    {
                        Trace.LogDebug("WM_SHOWSPEXECMAINFORM retval from runnning instance is not 1, trying to use 'old' API calls to activate.");
                        // if running instance could not handle our custom activation message because it lived in another interlaced thread, we try to activate another way with API calls.
                        if(APIHelper.IsIconic(ptr))
                        {
                            APIHelper.OpenIcon(ptr);
                        }
                        else
                        {
                            APIHelper.ShowWindow(ptr, 5); // SW_SHOW.
                            APIHelper.SetForegroundWindow(ptr);
                        }
                    }
                    else
                    {
                        Trace.LogDebug("WM_SHOWSPEXECMAINFORM retval from runnning instance is 1! This means running instance should handle its self-activation");
                    }
                }
                catch(Exception ex)
                {
                    // this should not happen in any OS version
                    Trace.LogWarning(ex.ToString());
                }
            }

            // -------------------------------------------------------------
            // --> IDisposable
            //
            public void Dispose()
            {
                // Releases the common mutex only when it is flagged as owned, then clears the flag
                // so a second Dispose skips it. Release errors are logged for the common mutex and
                // ignored for the preload mutex; ReleaseMutex throws, for example, on a thread
                // that does not own the mutex.
                Trace.LogEnter(nameof(SingleInstance), nameof(Dispose));

                // NOTE: we have to check for ownership because the mutex might not be owned by the current process
                if(m_bCommonOwnedByThisProcess)
                {
                    try
                    {
                        m_mtxCommonSingleInstance.ReleaseMutex();
                    }
                    catch(Exception ex)
                    {
                        Trace.LogError("m_mtxCommonSingleInstance release ERROR: ", ex);
                    }
                    m_bCommonOwnedByThisProcess = false;
                }
                if(m_mtxPreloaderSingleInstance != null)
                {
                    try
                    {
                        m_mtxPreloaderSingleInstance.ReleaseMutex();
                    }
                    catch { }
                }
            }

            internal bool IsFirst
            {
                get { return m_bIsFirst; }
            }

            /// <summary>
            /// EnumWindows callback that reads the caption into a 100-character buffer. A match
            /// from another process is stored in lParam, and returning false stops the enumeration.
            /// Windows of this process, or without the prefix, return true so the enumeration
            /// continues.
            /// </summary>
            private bool FindWindowCallback(IntPtr hWnd, ref IntPtr lParam)
            {
                Trace.LogEnter(nameof(SingleInstance), nameof(FindWindowCallback));

                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                APIHelper.GetWindowText(hWnd, sb, sb.Capacity);

                if(sb.ToString().StartsWith(SPEECHEXEC_COMMON_WINDOW_CAPTION_PREFIX))
                {
                    uint PID = 1;
                    APIHelper.GetWindowThreadProcessId(hWnd, out PID);
                    if(PID == m_currentProcID)
                        return true;

                    lParam = hWnd;
                    return false; // stop enumeration
                }

                return true;
            }

            /// <summary>
            /// Builds the prefix from the common caption start and the role. For an author it is
            /// the common prefix plus "Pro Dic" and then "Dic"; for any other role it is "Pro Tra"
            /// and then "Dic".
            /// </summary>
            private void setAppDependentWindowCaptionPrefix()
            {
                Trace.LogEnter(nameof(SingleInstance), nameof(setAppDependentWindowCaptionPrefix));

                // only one type of SpeechExec can run at once
                m_sAppDependentWindowCaptionPrefix = SPEECHEXEC_COMMON_WINDOW_CAPTION_PREFIX; // "Zentevik SpeechExec " must be in all instances, because it is used to find an already running instance, no matter what a setting says.

                if(RoleInfo.IsAuthor)
                {
                    m_sAppDependentWindowCaptionPrefix += "Pro Dic";
                }
                else
                {
                    m_sAppDependentWindowCaptionPrefix += "Pro Tra";
                }

                m_sAppDependentWindowCaptionPrefix += "Dic";
            }
        }
    }
}
