/*
 * Keeps the worklist's commands ("functionalities") in three chained EnabledFunctionalities sets
 * that initialize builds: an application level, a role level created from it, and a UI level
 * created from that. Every query, enable, lock and execute call goes through the UI level. The
 * registration methods fill the application-level set with IDs, initial enabled flags and handler
 * delegates. Folder context-menu commands wait in a handler table until
 * addContextDependentFunctionality adds them to the UI level. executeFunctionality runs a handler
 * only when the command is present, enabled, has a handler and is not already running as a
 * single-execute command. State changes are mirrored to the main toolbar and re-raised as static
 * events, and initialize must run before the register and add methods.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using SpeechExec.Core.WinAPI;
using SpExec.WebDrive.Client.Activation.ClientState;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
	/// <summary>
	/// All members are static, so the sets, tables, flags and events here are shared by every
	/// caller in the process.
	/// </summary>
	internal sealed class FunctionalityController
	{
		/// <summary>
		/// Application-level set. initialize creates it and chains the role level from it, and both
		/// registerAppDependentFunctionalities and registerRoleDependentFunctionalities add their
		/// commands to it.
		/// </summary>
		static private EnabledFunctionalities m_AppDependentFunctionalities = null;
		/// <summary>
		/// Role-level set created from the application level; only its FunctionalityAdded event is
		/// forwarded by this class.
		/// </summary>
		static private EnabledFunctionalities m_RoleDependentFunctionalities = null;
		/// <summary>
		/// UI-level set, the last link in the chain and the one WorkListFunctionalities returns, so
		/// every lookup and enabled-state change goes through it.
		/// </summary>
		static private EnabledFunctionalities m_UIDependentFunctionalities = null;

		/// <summary>
		/// Handlers for context-dependent folder commands, keyed by the FunctionalityID.ID string.
		/// The static constructor fills it and addContextDependentFunctionality reads it.
		/// </summary>
		static private Dictionary<string, DelVoidFunctionality> m_hshUIDepFuncHandlers = new Dictionary<string, DelVoidFunctionality>();

		/// <summary>The recorder's functions that the user's hotkeys (HotkeyItem) run while the recorder is open.</summary>
		static private readonly Dictionary<enHotkeyableFunctionIDs, DelVoidFunctionality> m_hshRecorderHotkeyHandlers = new Dictionary<enHotkeyableFunctionIDs, DelVoidFunctionality>
		{
			{ enHotkeyableFunctionIDs.ePlay, FunctionalityHandlers.prPlay },
			{ enHotkeyableFunctionIDs.eStop, FunctionalityHandlers.prStop },
			{ enHotkeyableFunctionIDs.eStartOrPause, FunctionalityHandlers.prRecStopDictToggle },
			{ enHotkeyableFunctionIDs.eBeginOfFile, FunctionalityHandlers.prGoToBeginningOfDict },
			{ enHotkeyableFunctionIDs.eEndOfFile, FunctionalityHandlers.prGoToEndOfDict },
			{ enHotkeyableFunctionIDs.eSkipBackward, FunctionalityHandlers.prRew },
			{ enHotkeyableFunctionIDs.eSkipForward, FunctionalityHandlers.prFFWD },
		};

		//modified for refresh button clicking
		static private MethodInfo m_HideTooltipMethod = null;
		// lock for refreh execution check
		static private object refreshRunningLockObj = new object();

		// variable used for refresh execution check
		static bool _isRefreshExecutionRunning = false;

		#region *event declarations*
		/// <summary>
		/// Raised with the requested value by setFunctionalityEnabledState when the effective state
		/// changes, and for every command by fireEnabledStateChangedEvents.
		/// </summary>
		internal static event DelFunctionalityEnabledChanged FunctionalityEnabledChanged;
		/// <summary>
		/// Raised on every lock or unlock request once initialized, whether or not anything
		/// actually changed.
		/// </summary>
		internal static event DelFunctionalityLockedChanged FunctionalityLockedChanged;
		/// <summary>
		/// Forwarded from the FunctionalityAdded events of all three levels, so listeners get one
		/// event no matter which level grew.
		/// </summary>
		internal static event DelFunctionalityAdded FunctionalityAdded;
		/// <summary>
		/// Forwarded only from the UI-level set's FunctionalityRemoved.
		/// </summary>
		internal static event DelFunctionalityRemoved FunctionalityRemoved;
		#endregion *event declarations*

		#region *initialization related*
		/// <summary>
		/// Runs once before the class is first used, so the context-dependent handler table is
		/// already filled before initialize is called.
		/// </summary>
		static FunctionalityController()
		{
			registerContextDependentFunctionalities();
		}
	

		internal static void initialize()
		{
			Trace.LogEnter("FunctionalityController", "initialize");

			// Drops any earlier chain first, so a repeated initialize starts from empty sets and
			// the old sets stop reporting additions here.
			deinitialize();

			m_AppDependentFunctionalities = new EnabledFunctionalities();
			m_AppDependentFunctionalities.FunctionalityAdded += new DelFunctionalityAdded(OnFunctionalityAdded);

			// Each level is created from the one above, so the order app, role, UI matters.
			// Subscribing every level's FunctionalityAdded lets additions at any level reach this
			// class's listeners.
			m_RoleDependentFunctionalities = m_AppDependentFunctionalities.createNextLevelFunctionalitiesObject();
			m_RoleDependentFunctionalities.FunctionalityAdded += new DelFunctionalityAdded(OnFunctionalityAdded);

			m_UIDependentFunctionalities = m_RoleDependentFunctionalities.createNextLevelFunctionalitiesObject();
			m_UIDependentFunctionalities.FunctionalityAdded += new DelFunctionalityAdded(OnFunctionalityAdded);
			// Removal is subscribed only on the UI level, the only level
			// removeContextDependentFunctionality removes from.
			m_UIDependentFunctionalities.FunctionalityRemoved += new DelFunctionalityRemoved(OnFunctionalityRemoved);
		}//initialize

		/// <summary>
		/// A new delegate for the same static method compares equal to the one added in initialize,
		/// so each -= here detaches that subscription before the field is cleared.
		/// </summary>
		private static void deinitialize()
		{
			Trace.LogEnter("FunctionalityController", "deinitialize");

			if (m_AppDependentFunctionalities != null)
			{
				m_AppDependentFunctionalities.FunctionalityAdded -= new DelFunctionalityAdded(OnFunctionalityAdded);
				m_AppDependentFunctionalities = null;
			}

			if (m_RoleDependentFunctionalities != null)
			{
				m_RoleDependentFunctionalities.FunctionalityAdded -= new DelFunctionalityAdded(OnFunctionalityAdded);
				m_RoleDependentFunctionalities = null;
			}

			if (m_UIDependentFunctionalities != null)
			{
				m_UIDependentFunctionalities.FunctionalityAdded -= new DelFunctionalityAdded(OnFunctionalityAdded);
				m_UIDependentFunctionalities = null;
			}
		}//deinitialize
		#endregion *initialization related*


		#region *registering application dependent functionalities*
		/// <summary>
		/// Fills the application-level set with menu, hotkey, folder, DPM, settings, view, help and
		/// WebDrive commands. It uses m_AppDependentFunctionalities directly, so initialize must
		/// have run first. The flag after each ID is the initial enabled state: commands acting on
		/// selected dictations pass false, while dialogs and view toggles mostly pass true.
		/// </summary>
		internal static void registerAppDependentFunctionalities(WorklistAppType appType)
		{
			Trace.LogEnter("FunctionalityController", "registerAppDependentFunctionalities");

		    var appDependentFunctionalities = m_AppDependentFunctionalities;
		    // functionalities are the same in all both applications
			{
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_CONVERT, false, FunctionalityHandlers.convertSelectedDictations);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_IMPORT_DICT, true, FunctionalityHandlers.showImportDictationDialog);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE, false, FunctionalityHandlers.hiddenPlaySelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR, false, FunctionalityHandlers.hiddenPlaySelectedDictationSpecialInstruction);

				// This overload takes a second boolean before the handler. Here that boolean is
				// whether any speech recognition is enabled, read once at registration time.
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION, false, SRController.I.IsAnySREnabled, FunctionalityHandlers.sendSelectedDictationsToSR);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_OPEN_DICTATION, false, FunctionalityHandlers.openSimplePlayer);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_NEW_DICTATION, true, FunctionalityHandlers.createNewDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_CONTINUE_DICTATION, false, FunctionalityHandlers.recordSelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_TRANSCRIBE_DICTATION, false, FunctionalityHandlers.transcribeSelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_SEND_NOW, false, DictateFunctionalityHandlers.sendNow);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_MOVE_FROM_LOCALWORK, true, FunctionalityHandlers.performLocalWorkSynchronize);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD, false, FunctionalityHandlers.performDPMManualDownload);

				// Under Terminal Services finalValue is false, so both flags of the minimize
				// command are off in a remote session; on a local desktop both are true.
				bool finalValue = !ObjectFactory.GetInstance<WinApiFunctionality>(true).IsRunningInTerminalServices;
				appDependentFunctionalities.addFunctionality(
					FunctionalityID.MNU_FILE_MINIMIZE_APP, finalValue, finalValue, FunctionalityHandlers.minimizeApplication);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_EXIT_APP, true, FunctionalityHandlers.exitApplication);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_DELETE_DICT, false, FunctionalityHandlers.deleteSelectedDictations);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_RENAME_DICT, false, FunctionalityHandlers.renameSelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_CUT, false, FunctionalityHandlers.clipboardCutSelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_COPY, false, FunctionalityHandlers.clipboardCopySelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_PASTE, false, FunctionalityHandlers.clipboardPasteSelectedDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_SELECT_ALL, true, FunctionalityHandlers.selectAllDictation);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER, false, FunctionalityHandlers.copySelectedDictations);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER, false, FunctionalityHandlers.moveSelectedDictations);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_CHANGE_STATE, false, FunctionalityHandlers.changeSelectedDictationState);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES, false, FunctionalityHandlers.showDictationPropertiesDialog);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE, false, FunctionalityHandlers.SendSelectedDictationsForTranscriptionService);
			    appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE, false, FunctionalityHandlers.PerformRecallFromTS);
			    appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION, false, FunctionalityHandlers.SendSelectedDictationsForVoiceRecognition);

				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO, false, FunctionalityHandlers.showDeliveryInfoDialog);
				appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION, false, FunctionalityHandlers.performTakeOverDictation);
			}//functionalities are the same in all both applications

            //hotkey related functionalities
			appDependentFunctionalities.addFunctionality(FunctionalityID.HOTKEY_SHOW_DICT_PROPERTIES, true, FunctionalityHandlers.ShowUiDependentDictationPropertiesDialog);
			// folder related functionalities
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FOLDER_PROPERTIES, false, ViewNotProtected, FunctionalityHandlers.showActiveFolderNodeProperties);

			// The tree context-menu variants reuse the folder-menu handlers, so both routes run
			// the same code on the active folder node.
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_TREE_FOLDER_PROPERTIES, false, ViewNotProtected, FunctionalityHandlers.showActiveFolderNodeProperties);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE, false, ViewNotProtected, FunctionalityHandlers.removeActiveFolderNodeFromList);

			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_TREE_REMOVE_FOLDER_FROM_TREE, false, ViewNotProtected, FunctionalityHandlers.removeActiveFolderNodeFromList);

			// Creating a top-level folder depends only on the view not being protected from the
			// command line; both flags take that value.
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_TREE_CREATE_TOP_FOLDER, ViewNotProtected, ViewNotProtected, FunctionalityHandlers.createNewFolderNode);

            // DPM related functionalities
		    var dpmConfigButtonEnabled = !DPMProtected  &&  UserSettController.QuickAccess.DPM_DPMConfigButtonEnabled;
			// Each DPM button needs DPM to be unprotected and its own user setting on. For
			// example, DPMProtected true gives false whatever the setting says.
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_CONFIG, dpmConfigButtonEnabled, dpmConfigButtonEnabled,
				FunctionalityHandlers.showDPMAdvSettings);

			var dpmWizardButtonEnabled = !DPMProtected  &&   UserSettController.QuickAccess.DPM_DPMWizardButtonEnabled;
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_WIZARD, dpmWizardButtonEnabled, dpmWizardButtonEnabled,
				FunctionalityHandlers.showDPMWizard);

			// For these five DPM settings commands the second flag is !DPMProtected, and the first
			// flag also comes out false when DPMProtected is true, so a DPM-protected start turns
			// every one of them off in both flags.
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE, (DPMProtected) ? false : false, !DPMProtected, FunctionalityHandlers.transferSettingsFromDPM);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_UPLOAD_SETT_TO_DEVICE, (DPMProtected) ? false : false, !DPMProtected, FunctionalityHandlers.transferSettingsToDPM);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_IMPORT_DPM_SETTINGS, (DPMProtected) ? false : true, !DPMProtected, FunctionalityHandlers.importDPMSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_DPM_EXPORT_DPM_SETTINGS, (DPMProtected) ? false : true, !DPMProtected, FunctionalityHandlers.exportDPMSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_TREE_DPM_FOLDER_PROPERTIES, (DPMProtected) ? false : true, !DPMProtected, FunctionalityHandlers.showActiveFolderNodeProperties);

            //settings related functionalities
            appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_GENERAL, true, FunctionalityHandlers.showGeneralSettingsDialog);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_OS_AUDIO_PROPERTIES, true, FunctionalityHandlers.showSoundsAndAudioDevicesDialog);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_FOLDER_SETTINGS, true, FunctionalityHandlers.showFolderSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_DPM_SETTINGS, true, FunctionalityHandlers.ShowDpmSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_SPEECHAIR_SETTINGS, true, FunctionalityHandlers.ShowSpeechAirSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_SPEECHMIKE_SETTINGS, true, FunctionalityHandlers.showSpeechMikeSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_FOOTCONTROL_SETTINGS, true, FunctionalityHandlers.showFootControlSettings);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_SETT_SPEECHONE_DEVICE_SETTINGS, true, FunctionalityHandlers.showSpeechOneSettings);

            //view related functionalities
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_TOOLBAR, true, FunctionalityHandlers.toggleShowToolbar);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_TREE, true, FunctionalityHandlers.toggleShowFolderTree);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_DEVICES_TREE, true, FunctionalityHandlers.toggleShowDevicesTree);
		    // The upload-queue view is offered only when the WebDrive client state is not
		    // Undefined. The state is read once here, so a later change in client state does not
		    // update this flag.
		    appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE,
		        ObjectFactory.GetInstance<ClientStateController>(true).ClientState != AggregatedClientState.Undefined	// show this functionality only if WebDrive is installed
		        , FunctionalityHandlers.toggleShowUploadQueue);
		    appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_RESET_UI, true, FunctionalityHandlers.resetUIToDefaults);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_STATUSBAR, true, FunctionalityHandlers.toggleShowStatusbar);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_GRIDLINES, true, FunctionalityHandlers.toggleShowGridLines);

			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER, true, FunctionalityHandlers.synchronize);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER_WITHOUT_CACHE, true, FunctionalityHandlers.synchronizeWithoutCache);

			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_FILTERED_VIEW, true, FunctionalityHandlers.toggleFilteringOfDictationList);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_EDIT_FILTER, true, FunctionalityHandlers.showFilterDesignerDialog);

            // Column sorting and the columns dialog are allowed only when the view is unprotected
            // and the column-order setting is missing or not locked. For example, an unprotected
            // view with a locked column-order item yields false.
            var columnsOrderItem = UserSettController.I.getStringItem(SettingIDs.WL_DictationListColumnsOrder);
		    var enableColumnsSortingFunctionalities =  ViewNotProtected  && (columnsOrderItem == null || !columnsOrderItem.Locked);

			// Registered without a handler, so isFunctionalityExecutableNow returns false for it
			// and executeFunctionality never runs anything for this ID.
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_SORT_TOP, false, true, null);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_VIEW_COLUMNS_DIALOG, ViewNotProtected&& enableColumnsSortingFunctionalities ,
			    ViewNotProtected && enableColumnsSortingFunctionalities, FunctionalityHandlers.showColumnSettingsDialog);

            //help related functionalities
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_CONTENTS, true, FunctionalityHandlers.showHelpContents);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_ABOUT, true, FunctionalityHandlers.showAboutBox);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_LICENSING, true, FunctionalityHandlers.showLicenseInfo);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_PRIVACY, true, FunctionalityHandlers.ShowUpdateConsentAndPrivacyDialog);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_SYSTEM_CHECK, true, FunctionalityHandlers.showSystemInfoDialog);
			appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_HELP_LEGAL_INFO, true, FunctionalityHandlers.ShowEULA);

            //f1 related functionality
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_SHOW_F1_HELP, true, FunctionalityHandlers.showF1HelpForActiveWindow);

			// tabindex independent fnuctionalities
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_REFRESH_BY_HOTKEY, true, FunctionalityHandlers.refreshByHotkey);
			// The hotkey versions of copy, cut and paste have their own handlers and start
			// enabled, unlike the menu entries above, which start disabled.
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_COPY_BY_HOTKEY, true, FunctionalityHandlers.clipboardCopySelectedDictationByHotkey);
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_CUT_BY_HOTKEY, true, FunctionalityHandlers.clipboardCutSelectedDictationByHotkey);
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_PASTE_BY_HOTKEY, true, FunctionalityHandlers.clipboardPasteSelectedDictationByHotkey);

			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_DPM_AUTO_DOWNLOAD, true, FunctionalityHandlers.performDPMAutoDownload);

			var dpmConfigurationSettingsPageEnabled = dpmConfigButtonEnabled;
			// Reuses the DPM configuration button's condition, so the download-settings page
			// follows the same protection flag and user setting.
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_DPM_CONFIG_DOWNLOAD_SETTINGS, dpmConfigurationSettingsPageEnabled,
				dpmConfigurationSettingsPageEnabled, FunctionalityHandlers.showDPMAdvSettingsDownloadSettingsPage);

			// The Shown subscription below goes through executeFunctionality, so the enabled and
			// single-execute checks still apply to the purge. NormalMainForm must already exist
			// when this method runs.
			appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_AUTO_PURGE, true, FunctionalityHandlers.performAutoPurge);
			// the automatic purge runs when the main window first shows
			WorklistMainClass.I.NormalMainForm.Shown += (sender, e) => executeFunctionality(FunctionalityID.FUNC_AUTO_PURGE);

		    // WebDrive menu item functionalities
		    appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_WEBDRIVE_START, true, FunctionalityHandlers.StartWebDrive);
		    // The WebDrive uploads entry reuses toggleShowUploadQueue, the same handler as the
		    // upload-queue view entry, but it is registered enabled without that entry's
		    // client-state condition.
		    appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_WEBDRIVE_SETTINGS, true, FunctionalityHandlers.ShowWebDriveSettings);
		    appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_WEBDRIVE_CONNECT, true, FunctionalityHandlers.GoOnline);
		    appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_WEBDRIVE_UPLOADS, true, FunctionalityHandlers.toggleShowUploadQueue);
		    appDependentFunctionalities.addFunctionality(FunctionalityID.FUNC_WEBDRIVE_GO_TO_SPEECHLIVE, true, FunctionalityHandlers.ShowGoToSpeechLive);
		}//registerAppDependentFunctionalities
		#endregion *registering application dependent functionalities*

		#region *registering role dependent functionalities*
		/// <summary>
		/// Adds the role-specific mail and FTP commands to the application-level set, both starting
		/// disabled. FTP upload is added only for the Transcriptioninst role, while the e-mail
		/// command is added for every role.
		/// </summary>
		internal static void registerRoleDependentFunctionalities(WorklistAppType appType, enWorklistUserRoleEnum userRole)
		{
			Trace.LogEnter("FunctionalityController", "registerRoleDependentFunctionalities");

		    var appDependentFunctionalities = m_AppDependentFunctionalities;

		        if (userRole == enWorklistUserRoleEnum.Transcriptioninst)
		        {
		            appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_UPLOAD_FTP, false, FunctionalityHandlers.manualFTPDictationIfPossible);
		        }
		    appDependentFunctionalities.addFunctionality(FunctionalityID.MNU_FILE_SEND_EMAIL, false, FunctionalityHandlers.manualEMailDictationIfPossible);
		}//registerRoleDependentFunctionalities
		#endregion *registering role dependent functionalities*

		/// <summary>Runs the recorder function of the user's hotkey that was pressed in the open recorder.</summary>
		internal static void executeRecorderHotkey(HotkeyItem hotkey)
		{
			// A hotkey ID with no entry in m_hshRecorderHotkeyHandlers is ignored. A matching
			// handler is called directly, without the enabled or single-execute checks of
			// executeFunctionality.
			Trace.LogEnter("FunctionalityController", "executeRecorderHotkey", "{0}", hotkey.Function.FuncID);

			DelVoidFunctionality handler;
			if (m_hshRecorderHotkeyHandlers.TryGetValue(hotkey.Function.FuncID, out handler))
			{
				handler();
			}
		}//executeRecorderHotkey

		/// <summary>
		/// Mirrors an enabled state onto the main toolbar for IDs that have a toolbar binding. It
		/// does nothing when there is no binding or no toolbar view model.
		/// </summary>
		internal static void UpdateToolbarItemEnableState(FunctionalityID functionalityId, bool isEnabled)
		{
            Trace.LogEnter("FunctionalityController", "UpdateToolbarItemEnableState", "{0}", isEnabled);

			if (ToolbarFunctionalityBindings.HasFunctionalityBinding(functionalityId.ID))
			{
				if (WorklistMainClass.I.MainToolbarVM != null)
				{
					// When called off the UI thread, the method re-enters itself through Invoke on
					// the main form and returns, so the toolbar is changed only on the UI thread.
					if (WorklistMainClass.I.MainForm != null && WorklistMainClass.I.MainForm.InvokeRequired)
					{
                        WorklistMainClass.I.MainForm.Invoke(new Action<FunctionalityID, bool>(UpdateToolbarItemEnableState), functionalityId, isEnabled);
                        return;
					}

					// Skips the update while the main window is being disposed or has already been
					// disposed.
					if (WorklistMainClass.I.NormalMainForm != null && !WorklistMainClass.I.NormalMainForm.Disposing && !WorklistMainClass.I.NormalMainForm.IsDisposed)
					{
						WorklistMainClass.I.MainToolbarVM.SetFunctionalityEnabled(ToolbarFunctionalityBindings.GetFunctionality(functionalityId.ID), isEnabled);
					}
				}
			}
		}

		/// <summary>
		/// Runs on the caller's thread and uses MainToolbarVM directly whenever a binding exists,
		/// with none of the thread or disposal checks of the enabled-state update.
		/// </summary>
		internal static void UpdateToolbarItemCheckedState(string functionalityId, bool isChecked)
		{
            Trace.LogEnter("FunctionalityController", "UpdateToolbarItemCheckedState", "{0}, {1}", functionalityId, isChecked);

			if (ToolbarFunctionalityBindings.HasFunctionalityBinding(functionalityId))
			{
				WorklistMainClass.I.MainToolbarVM.SetFunctionalityChecked(ToolbarFunctionalityBindings.GetFunctionality(functionalityId), isChecked);
			}
		}

		#region *registering context dependent functionalities*
		/// <summary>
		/// Only stores handlers in m_hshUIDepFuncHandlers. These folder commands become
		/// functionalities when addContextDependentFunctionality is called for them.
		/// </summary>
		private static void registerContextDependentFunctionalities()
		{
			Trace.LogEnter("FunctionalityController", "registerContextDependentFunctionalities");

			#region folder
			addUIDepFuncToHsh(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER, FunctionalityHandlers.createSubFolderUnderActiveFolderNode);
			addUIDepFuncToHsh(FunctionalityID.MNU_FOLDER_DELETE, FunctionalityHandlers.deleteActiveFolderNodeFromDisk);
			addUIDepFuncToHsh(FunctionalityID.MNU_FOLDER_RENAME, FunctionalityHandlers.renameActiveFolderNode);
			addUIDepFuncToHsh(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER, FunctionalityHandlers.backupEntireWebDriveFolder);
			#endregion folder
		}//registerContextDependentFunctionalities
		#endregion *registering context dependent functionalities*

		
		
		/// <summary>
		/// Adds the command to the UI-level set disabled, then enables it. Because the state
		/// changes from false to true, the toolbar and FunctionalityEnabledChanged listeners see
		/// the change. An ID with no stored handler is added with a null handler and will never
		/// execute.
		/// </summary>
		internal static void addContextDependentFunctionality(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "addContextDependentFunctionality");

			m_UIDependentFunctionalities.addFunctionality(funcID, false, getUIDepFuncHandlerFromHsh(funcID));
			setFunctionalityEnabledState(funcID, true, true);
		}//addContextDependentFunctionality

		internal static void removeContextDependentFunctionality(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "removeContextDependentFunctionality");

			// Only the UI-level set is touched; commands registered at the application or role
			// level are not removed here.
			m_UIDependentFunctionalities.removeFunctionality(funcID);
		}//removeContextDependentFunctionality			


		internal static void executeFunctionality(string sFunctionalityID)
		{
            Trace.LogEnter("FunctionalityController", "executeFunctionality", "{0}", sFunctionalityID);
			// Wraps the string in a FunctionalityID and takes the same checked path as the
			// overload below.
			executeFunctionality(new FunctionalityID(sFunctionalityID, false));
		}//executeFunctionality

		/// <summary>
		/// Sets the BeingExecuted flag by hand; an ID not in the UI-level set is ignored. While the
		/// flag is true, a SingleExecute command is refused by isFunctionalityExecutableNow.
		/// </summary>
		internal static void setFunctionalityExecuted(FunctionalityID funcID, bool bNewExecutedState)
		{
			Trace.LogEnter("FunctionalityController", "setFunctionalityExecuted", "{0}", bNewExecutedState);

			Functionality func = WorkListFunctionalities.getFunctionality(funcID);
			if (func != null)
			{
				func.BeingExecuted = bNewExecutedState;
			}
		}//setFunctionalityExecuted

		/// <summary>
		/// Returns false for an ID missing from the UI-level set, a disabled command, one without a
		/// handler, or a SingleExecute command already running. For example, a SingleExecute
		/// command whose handler is still on the stack cannot be re-entered.
		/// </summary>
		internal static bool isFunctionalityExecutableNow(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "isFunctionalityExecutableNow");

			Functionality func = WorkListFunctionalities.getFunctionality(funcID);

			if (  func == null
				|| !func.Enabled
				|| func.FunctionalityExecutorHandler == null
				|| (func.SingleExecute && func.BeingExecuted))
			{
			    return false;
			}

		    return true;
		}//isFunctionalityExecutableNow

		internal static void executeFunctionality(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "executeFunctionality");

			if (isFunctionalityExecutableNow(funcID))
			{
				Functionality func = WorkListFunctionalities.getFunctionality(funcID);

				try
				{
					// The command is marked as running before its handler is called, so a
					// re-entrant call for a SingleExecute command is refused. The finally block
					// clears the flag even if the handler throws.
					func.BeingExecuted = true;

					FrmWorkListMain mainForm = WorklistMainClass.I.NormalMainForm;

					try
					{
						// The tooltip-hiding method is non-public, so it is found by reflection
						// and cached. If the lookup yields null, the cache stays empty and the
						// lookup repeats on the next call. The empty catch swallows any failure,
						// so the command still runs.
						if( m_HideTooltipMethod == null )
						{
							System.Type[] ts = new System.Type[0];
							System.Reflection.ParameterModifier[] pm = new System.Reflection.ParameterModifier[ 1 ];
						
							m_HideTooltipMethod = mainForm.ToolbarMan.GetType().GetMethod( "HideToolTip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, System.Reflection.CallingConventions.Any, ts, pm );
						}

						m_HideTooltipMethod.Invoke( mainForm.ToolbarMan, null );
					}
					catch{}

					// The handler is tried as each known delegate type in turn. Audio and
					// adaptive-playback handlers receive the command's ID, and a handler of any
					// other type is silently not run.
					DelVoidFunctionality voidFunctionality = func.FunctionalityExecutorHandler as DelVoidFunctionality;
					if (voidFunctionality != null)
					{
						voidFunctionality();
					}
					else
					{
						DelAudioFunctionality audioFunctionality = func.FunctionalityExecutorHandler as DelAudioFunctionality;
						if (audioFunctionality != null)
						{
							audioFunctionality(func.FuncID);
						}
						else
						{
							DelAdaptivePBFunctionality adaptFunctionality = func.FunctionalityExecutorHandler as DelAdaptivePBFunctionality;
							if (adaptFunctionality != null)
							{
								adaptFunctionality(func.FuncID);
							}
						}
					}
				}
				finally
				{
					// Clears the flag unconditionally, including any value set through
					// setFunctionalityExecuted while the handler was running.
					func.BeingExecuted = false;
				}
			}
		}//executeFunctionality

		/// <summary>
		/// Returns false instead of throwing when initialize has not run yet.
		/// </summary>
		internal static bool isFunctionalityEnabled(FunctionalityID funcID)
		{
			return WorkListFunctionalities != null
				&& WorkListFunctionalities.isFunctionalityEnabled(funcID);
		}//isFunctionalityEnabled

		/// <summary>
		/// Re-raises FunctionalityEnabledChanged with the current state of every command in the
		/// UI-level set, changed or not. It needs initialize to have run.
		/// </summary>
		internal static void fireEnabledStateChangedEvents()
		{
			Trace.LogEnter("FunctionalityController", "fireEnabledStateChangedEvents");

			foreach (Functionality func in WorkListFunctionalities.AllFunctionalty)
			{
				onFunctionalityEnabledChanged(func.FuncID, func.Enabled);
			}
		}//fireEnabledStateChangedEvents

		/// <summary>
		/// The toolbar is updated first, even before initialization. The event fires only if the
		/// enabled state read back differs from the state before, so setting an already-enabled
		/// command to true raises nothing.
		/// </summary>
		internal static void setFunctionalityEnabledState(FunctionalityID funcID, bool bNewEnabledState, bool bWithEvent = true)
		{
			UpdateToolbarItemEnableState(funcID, bNewEnabledState);

			if (WorkListFunctionalities != null)
			{
				// Reading the state back after the set lets the set's own rules decide the result,
				// although the event still carries the requested value.
				bool bBefore = isFunctionalityEnabled(funcID);
				WorkListFunctionalities.setFunctionalityEnabledState(funcID, bNewEnabledState);
				bool bNow = isFunctionalityEnabled(funcID);

				if (bWithEvent && bBefore != bNow)
				{
					onFunctionalityEnabledChanged(funcID, bNewEnabledState);
				}
			}
		}//setFunctionalityEnabledState

        /// <summary>
        /// Locking an enabled command disables it directly in the set, without the toolbar update
        /// or the enabled-changed event, and unlocking does not re-enable it. The locked event
        /// fires on every call once initialized.
        /// </summary>
        internal static void setFunctionalityLockedState(FunctionalityID funcID, bool bNewLockedState)
		{
			if (WorkListFunctionalities != null)
			{
				if (isFunctionalityEnabled(funcID) && bNewLockedState)
				{
					WorkListFunctionalities.setFunctionalityEnabledState(funcID, false);
				}

				onFunctionalityLockedChanged(funcID, bNewLockedState);
			}
		}//setFunctionalityLockedState

		internal static void enableFunctionality(FunctionalityID funcID)
		{
			setFunctionalityEnabledState(funcID, true, true);
		}//enableFunctionality

		internal static void disableFunctionality(FunctionalityID funcID)
		{
			setFunctionalityEnabledState(funcID, false, true);
		}//disableFunctionality

		internal static void lockFunctionality(FunctionalityID funcID)
		{
			setFunctionalityLockedState(funcID, true);
		}//lockFunctionality

		internal static void unlockFunctionality(FunctionalityID funcID)
		{
			setFunctionalityLockedState(funcID, false);
		}//unlockFunctionality

		/// <summary>
		/// Test-and-set under the lock: only the caller that flips the flag from false to true gets
		/// true, so a concurrent refresh learns that one is already running.
		/// SetIsRefreshExecutionNotRunningIfPossible clears the flag again.
		/// </summary>
		internal static bool SetIsRefreshExecutionRunningIfPossible()
		{
			lock (refreshRunningLockObj)
			{
				if (!_isRefreshExecutionRunning)
				{
					_isRefreshExecutionRunning = true;
					return true;
				}

				return false;
			}
		}//SetIsRefreshExecutionRunningIfPossible

		/// <summary>
		/// Clears the flag without checking who set it, so any caller can release it.
		/// </summary>
		internal static void SetIsRefreshExecutionNotRunningIfPossible()
		{
			lock (refreshRunningLockObj)
			{
				_isRefreshExecutionRunning = false;
			}
		}//SetIsRefreshExecutionNotRunningIfPossible

		#region *event related*
		/// <summary>
		/// Read from the command-line info on every access, so it always reflects the current
		/// CommandLineInfo value.
		/// </summary>
		static private bool ViewNotProtected
		{
			get
			{
				return (!WorklistMainClass.CommandLineInfo.ViewProtected);
			}
		}//

		static private bool DPMProtected
		{
			get
			{
				return (WorklistMainClass.CommandLineInfo.DPMProtected);
			}
		}//

		/// <summary>
		/// Each event raiser here does nothing when the event has no subscribers.
		/// </summary>
		static private void onFunctionalityEnabledChanged(FunctionalityID funcID, bool bNewEnabledState)
		{
			if (FunctionalityEnabledChanged != null)
			{
				FunctionalityEnabledChanged(funcID, bNewEnabledState);
			}
		}//onFunctionalityEnabledChanged

		static private void onFunctionalityLockedChanged(FunctionalityID funcID, bool bNewLockedState)
		{
			if (FunctionalityLockedChanged != null)
			{
				FunctionalityLockedChanged(funcID, bNewLockedState);
			}
		}//onFunctionalityLockedChanged

		/// <summary>
		/// initialize subscribes this method to all three sets, so an addition at any level is
		/// reported once through the single static FunctionalityAdded event.
		/// </summary>
		static private void OnFunctionalityAdded(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "OnFunctionalityAdded");

			if (FunctionalityAdded != null)
			{
				FunctionalityAdded(funcID);
			}
		}//OnFunctionalityAdded

		static private void OnFunctionalityRemoved(FunctionalityID funcID)
		{
			Trace.LogEnter("FunctionalityController", "OnFunctionalityRemoved");

			if (FunctionalityRemoved != null)
			{
				FunctionalityRemoved(funcID);
			}
		}//OnFunctionalityRemoved
		#endregion *event related*
		
		#region *common private usage*
		/// <summary>
		/// All queries and state changes use the UI-level set, the last level of the chain. It is
		/// null until initialize runs.
		/// </summary>
		static private EnabledFunctionalities WorkListFunctionalities
		{
			get
			{
				return m_UIDependentFunctionalities;
			}
		}//WorkListFunctionalities


		/// <summary>
		/// The first handler registered for an ID wins; later registrations with the same ID are
		/// ignored.
		/// </summary>
		static private void addUIDepFuncToHsh(FunctionalityID funcID, DelVoidFunctionality funcHandler)
		{
			Trace.LogEnter("FunctionalityController", "addUIDepFuncToHsh");

			if (!m_hshUIDepFuncHandlers.ContainsKey(funcID.ID))
			{
				m_hshUIDepFuncHandlers.Add(funcID.ID, funcHandler);

			}
		}//addUIDepFuncToHsh

		/// <summary>
		/// Returns null for an ID with no stored handler, and addContextDependentFunctionality
		/// passes that null on as the command's handler.
		/// </summary>
		static private DelVoidFunctionality getUIDepFuncHandlerFromHsh(FunctionalityID funcID)
		{
			if (! m_hshUIDepFuncHandlers.ContainsKey(funcID.ID))
			{
				return null;
			}
			return m_hshUIDepFuncHandlers[funcID.ID];
		}//getUIDepFuncHandlerFromHsh
		#endregion *common private usage*
	}
}
