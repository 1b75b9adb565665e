using System;
using System.Diagnostics;
using System.Collections.Generic;

using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Shared;
using SpExec.Common.Environment;
using SettingItems = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers {
    /// <summary>
    /// UserSettController Settings quick access
    /// </summary>
    public sealed class UserSettingQuickAccessClass {
        private bool _isSrLicenseAvailable = true;
        private bool _isDrLicenseAvailable = true;


        /// <summary>
        /// konstruktor
        /// </summary>
        internal UserSettingQuickAccessClass() {
            Trace.LogEnter("UserSettingQuickAccessClass", "UserSettingQuickAccessClass");
        }

        /// <summary>
        /// returns the time how often, i.e. after how many milliseconds, should be the db checked for new entries
        /// </summary>
        internal int List_PollingInterval {
            get { return UserSettController.I.getIntItem(SettingIDs.List_PollingInterval).IntValue; }
        }

        /// <summary>
        /// returns a value indicating whether it should be checked in the db to see if there are new dict/trans
        /// </summary>
        internal bool List_PollingEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.List_PollingEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating how long should appear the tooltip when positioninh hte mouse pointer over 
        /// a dictation in the list.
        /// </summary>
        internal int List_DictationInfoTooltipDisplaySeconds {
            get { return UserSettController.I.getIntItem(SettingIDs.List_DictationInfoTooltipDisplaySeconds).IntValue; }
        }

        /// <summary>
        /// returns a value indicating whether the tooltip of the dicts should be displayed at all
        /// </summary>
        internal bool List_DictationInfoTooltipEnabled {
            get {
                return List_DictationInfoTooltipDisplaySeconds > 0;
            }
        }


        /// <summary>
        /// returns a value indicating whether it should be also checked if there are dicts/trans on shared network drives
        /// </summary>
        internal bool List_PollingWindowsNetworkFoldersEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.List_PollingWindowsNetworkFoldersEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating whether dictation files should be automatically converted to a given audio format
        /// when they are opened with this application in order to play them back
        /// </summary>
        internal bool AutoConv_AtOpenAutoConvEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.AutoConv_AtOpenAutoConvEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a WAVEFORMATEX structure containing details of the audio configuration that dictation 
        /// files should to be converted to when they are opened with this application in order to play them back
        /// </summary>
        internal WAVEFORMATEX AutoConv_AtOpenWAVAudioFormatBinary {
            get {
                return ((AudioSettingItem)UserSettController.I.getAudioItem(SettingIDs.AutoConv_AtOpenWAVAudioFormatBinary)).WaveFormatEX;
            }
        }


        /// <summary>
        /// returns a value indicating whether dictation (or transcription) files should be automatically converted to a given 
        /// audio format when they are finished with with this application
        /// </summary>
        internal bool AutoConv_AtFinishAutoConvEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.AutoConv_AtFinishAutoConvEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a WAVEFORMATEX structure containing details of the audio configuration that dictation (or transcription) 
        /// files should to be converted to when they are finished with this application
        /// </summary>
        internal WAVEFORMATEX AutoConv_AtFinishWAVAudioFormatBinary {
            get {
                return ((AudioSettingItem)UserSettController.I.getAudioItem(SettingIDs.AutoConv_AtFinishWAVAudioFormatBinary)).WaveFormatEX;
            }
        }



        /// <summary>
        /// returns a value indicating whether dictation files downloaded from auto DSS/speech air 
        /// should be automatically converted to a given audio format
        /// </summary>
        internal bool AutoConv_AtDPMDownloadAutoConvEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.AutoConv_AtDPMDownloadAutoConvEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a WAVEFORMATEX structure containing details of the audio configuration that dictation files
        /// downloaded from DSS should to be converted to
        /// </summary>
        internal WAVEFORMATEX AutoConv_AtDPMDownloadWAVAudioFormatBinary {
            get {
                return ((AudioSettingItem)UserSettController.I.getAudioItem(SettingIDs.AutoConv_AtDPMDownloadWAVAudioFormatBinary)).WaveFormatEX;
            }
        }

        /// <summary>
        /// Returns a value indicating that new dicts should be created in DSS mode
        /// </summary>
        internal bool Dict_ModeDSS {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_ModeDSS).BoolValue; }
        }

        /// <summary>
        /// Returns a value indicating that new dictations should be created in DSS PRO mode
        /// </summary>
        internal bool Dict_ModeDSSPro {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_ModeDSSPro).BoolValue; }
        }

        /// <summary>
        /// Returns a value indicating whether a new dictation should be automatically initiated when finishing the current
        /// one and calling control would like to start a new one
        /// </summary>
        internal bool Dict_AutoStartNextDictation {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AutoStartNextDictation).BoolValue; }
        }

        /// <summary>
        /// Returns a value indicating  whether a new dictation should be automatically initiated 
        /// when finishing or suspending the current one
        /// </summary>
        internal bool Dict_StartNextTransWhenFinishedPrevious {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_StartNextTransWhenFinishedPrevious).BoolValue; }
        }

        /// <summary>
        /// Returns a value indicating whether successful deliveries should be removed from finish folder
        /// </summary>
        internal bool Dict_RemoveSuccessfulDeliveriesFromFinish {
            get { return RoleInfo.IsAuthor && UserSettController.I.getBoolItem(SettingIDs.Dict_RemoveSuccessfulDeliveriesFromFinish).BoolValue; }
        }

        /// <summary>
		/// Returns a value indicating whether it makes a backup copy when a dictations is finished.
        /// </summary>
        internal bool Dict_BackupWhenDictFinished {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_BackupWhenDictFinished).BoolValue; }
        }

        /// <summary>
        /// Returns a value indicating whether notifications are enabled
        /// </summary>
        internal bool Notif_NotificationEnabled {
            get { return !UserSettController.I.getBoolItem(SettingIDs.Notif_NotificationDisabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicationg whether Notifications should be generated 
        /// for all incoming dictations
        /// </summary>
        internal bool Notif_ForAllDictations {
            get { return UserSettController.I.getBoolItem(SettingIDs.Notif_ForAllDictations).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether Notifications should be generated only for
        /// urgent transcriptions
        /// </summary>
        internal bool Notif_ForUrgentDictationsOnly {
            get { return UserSettController.I.getBoolItem(SettingIDs.Notif_ForUrgentDictationsOnly).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether Notifications should be sent periodically while there are pending dictations/transcriptions
        /// </summary>
        internal bool Notif_ReminderEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.Notif_ReminderEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating whether new dicts should be automatically sent to defenied customers 
        /// after a given delay
        /// </summary>
        internal bool WL_AutoSendEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_AutoSendEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating the delay after that a new dictation is automatically all the delivery 
        /// modules (pending files and folder, mail, mailto, fax etc.)
        /// </summary>
        internal int WL_AutoSendMinutes {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_AutoSendMinutes).IntValue; }
        }

        /// <summary>
        /// Has the value for the "Filename conflicts should be resolved automatically" checkbox in the worklist settings.
        /// </summary>
        internal bool WL_AutoResolveFilenameConflicts {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_AutoResolveFilenameConflicts).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether automatic startup should be enabled
        /// </summary>
        internal bool WL_StartupUseAutoStartup {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_StartupUseAutoStartup).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the automatic startup of the application should be delayed or not.
        /// </summary>
        internal bool WL_StartupDelayAutoStartup {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_StartupDelayAutoStartup).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating how long is the delay after that the application is automatically started
        /// </summary>
        internal int WL_StartupDelaySeconds {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_StartupDelaySeconds).IntValue; }
        }

        /// <summary>
        /// returns a value indicating that a new dictation should be automatically created when starting with this application
        /// </summary>
        internal bool WL_StartupAutomaticallyCreateNewDictation {
            get { return false; }
        }


        /// <summary>
        /// must be called after the new user wizard has been completed so that the user is not asked again to configure his
        /// new sp.exec installation.
        /// </summary>
        internal bool WL_StartupNewUserWizard {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_StartupNewUserWizard).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_StartupNewUserWizard, value, false); }
        }

        /// <summary>
        /// returns a value indicating if the worklist should be started hidden, i.e. without the worklist window.
        /// </summary>
        internal bool WL_StartupHiddenMode {
            get { return WorklistMainClass.CommandLineInfo.ForcedHiddenMode || UserSettController.I.getBoolItem(SettingIDs.WL_StartupHiddenMode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether deleted dictations should be moved to the recycle bin
        /// </summary>
        internal bool WL_DeleteToRecycleBin {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DeleteToRecycleBin).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the current user (author or typist) is allowed to delete dictations manually
        /// </summary>
        internal bool WL_AllowToDeleteDictOrFolderManually {
            get {
                if (!RoleInfo.IsAuthor)
                    return UserSettController.I.getBoolItem(SettingIDs.WL_AllowTypistToDeleteDictManually).BoolValue;
                return UserSettController.I.getBoolItem(SettingIDs.WL_AllowAuthorToDeleteDictManually).BoolValue;
            }
        }

        /// <summary>
        /// returns a value indicating whether the current user (author or typist) is allowed to rename dictations manually
        /// </summary>
        internal bool WL_AllowToRenameDictManually {
            get {
                if (!RoleInfo.IsAuthor)
                    return UserSettController.I.getBoolItem(SettingIDs.WL_AllowTypistToRenameDictManually).BoolValue;
                return UserSettController.I.getBoolItem(SettingIDs.WL_AllowAuthorToRenameDictManually).BoolValue;
            }
        }

        /// <summary>
        /// returns a value indicating whether all dictations may be deleted manually
        /// </summary>
        internal bool WL_AllowToDeleteDictManuallyAll {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_AllowToDeleteDictManuallyAll).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether only own dictations may be deleted manually
        /// </summary>
        internal bool WL_AllowToDeleteDictManuallyOnlyOwn {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_AllowToDeleteDictManuallyOnlyOwn).BoolValue; }
        }

        internal bool WL_AllowToModifyAllDict {
            get { return true; }
        }

        internal bool WL_ProhibitToModifySoundFile {
            get { return false; }
        }

        internal bool WL_ProhibitToModifyAllFile {
            get { return false; }
        }

        internal bool WL_AllowToModifyOwnSoundFile {
            get { return true; }
        }

        internal bool WL_AllowToModifyAllOwnFile {
            get { return true; }
        }

        /// <summary>
        /// returns a value indicating whether the dictation positions should be reset when the dictation state changes
        /// </summary>
        internal bool WL_AutomaticallyResetDictationPositionsWhenChangingDictationState {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_AutomaticallyResetDictationPositionsWhenChangingDictationState).BoolValue; }
        }

        internal bool Dict_AuthorNotifReceivedMoveToArchiveFromSentItems {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AuthorNotifReceivedMoveToArchiveFromSentItems).BoolValue; }
        }

        internal bool Dict_AuthorNotifReceivedNoAction {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AuthorNotifReceivedNoAction).BoolValue; }
        }

        internal bool Dict_AuthorNotifReceivedDeleteFromSentItems {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AuthorNotifReceivedDeleteFromSentItems).BoolValue; }
        }

        internal bool WL_PurgingEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgingEnabled).BoolValue; }
        }

        internal bool WL_PurgeManuallyEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeManuallyEnabled).BoolValue; }
        }

        internal bool WL_PurgeByCommonSetts {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeByCommonSetts).BoolValue; }
        }

        internal bool WL_PurgeByIndiSetts {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeByIndiSetts).BoolValue; }
        }

        internal bool WL_PurgingAllFoldersEnable {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgingAllFoldersEnable).BoolValue; }
        }

        internal int WL_PurgingDays {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_PurgingDays).IntValue; }
        }

        internal bool WL_DoNotPurgeAttachedDocuments {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DoNotPurgeAttachedDocuments).BoolValue; }
        }

        internal bool WL_PurgeArchiveFolder {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeArchiveFolder).BoolValue; }
        }

        internal int WL_PurgeArchiveDays {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_PurgeArchiveDays).IntValue; }
        }

        internal bool WL_PurgeArchiveKeepDocs {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeArchiveKeepDocs).BoolValue; }
        }

        internal bool WL_PurgeBackupFolder {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeBackupFolder).BoolValue; }
        }

        internal int WL_PurgeBackupDays {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_PurgeBackupDays).IntValue; }
        }

        internal bool WL_PurgeBackupKeepDocs {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_PurgeBackupKeepDocs).BoolValue; }
        }

        /// <summary>
        /// Indicates whether a new dictation should be renamed with dict properties
        /// </summary>
        internal bool Dict_RenameNewDictFilenameUsingDictProps {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_RenameNewDictFilenameUsingDictProps).BoolValue && "" != Dict_RenameNewDictFilenameDictPropIDs; }
        }

        /// <summary>
        /// Contains the dict property ids that should be applied on the filename of a new dictation
        /// </summary>
        internal string Dict_RenameNewDictFilenameDictPropIDs {
            get { return UserSettController.I.getStringItem(SettingIDs.Dict_RenameNewDictFilenameDictPropIDs).Value; }
        }

        /// <summary>
        /// Contains the separator string that should be used to separate the property values in the filename of a new dictation
        /// </summary>
        internal string Dict_RenameNewDictFilenameSeparator {
            get { return UserSettController.I.getStringItem(SettingIDs.Dict_RenameNewDictFilenameSeparator).Value; }
        }

        internal bool Encr_UseDssProEncryptionWhenRecordingNewDss {
            get { return RoleInfo.IsAuthor && UserSettController.I.getBoolItem(SettingIDs.Encr_UseDssProEncryptionWhenRecordingNewDss).BoolValue; }
        }

        internal bool Encr_EncryptAllSuspendedFinishedAuth {
            get { return RoleInfo.IsAuthor && UserSettController.I.getBoolItem(SettingIDs.Encr_EncryptAllSuspendedFinishedAuth).BoolValue; }
        }

        internal bool Encr_EncryptSentByMailFtpAuth {
            get { return RoleInfo.IsAuthor && WorklistMainClass.AppType == WorklistAppType.Standard && UserSettController.I.getBoolItem(SettingIDs.Encr_EncryptSentByMailFtpAuth).BoolValue; }
        }

        internal string Encr_MasterPassword {
            get { return UserSettController.I.getStringItem(SettingIDs.Encr_MasterPassword).Value; }
        }

        internal bool Encr_UseAuthorProfilePwd {
            get { return UserSettController.I.getBoolItem(SettingIDs.Encr_UseAuthorProfilePwd).BoolValue; }
        }

        internal bool Encr_UseMasterPwd {
            get { return UserSettController.I.getBoolItem(SettingIDs.Encr_UseMasterPwd).BoolValue; }
        }

        internal bool Encr_AlwaysAskPwd {
            get { return UserSettController.I.getBoolItem(SettingIDs.Encr_AlwaysAskPwd).BoolValue; }
        }

        internal bool Dict_ArchiveWhenFinishedTrans {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_ArchiveWhenFinishedTrans).BoolValue; }
        }

        internal bool Dict_MoveSuspTransToTransSuspFolderTrans {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_MoveSuspTransToTransSuspFolderTrans).BoolValue; }
        }

        internal bool Dict_MoveSuspDictToDictSuspFolder {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_MoveSuspDictToDictSuspFolder).BoolValue; }
        }

        internal bool Dict_DeleteWhenFinishedTrans {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_DeleteWhenFinishedTrans).BoolValue; }
        }

        internal bool Dict_FinishTransOnlyAtTheEnd {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_FinishTransOnlyAtTheEnd).BoolValue; }
        }

        internal bool Dict_AutomaticallyOpenLinkedDocument {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AutomaticallyOpenLinkedDocument).BoolValue; }
        }

        internal bool Dict_UseWindowsUserName {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_UseWindowsUserName).BoolValue; }
        }

        internal bool Dict_UseCustomUserName {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_UseCustomUserName).BoolValue; }
        }

        internal string Dict_DictPropsOrder {
            get { return UserSettController.I.getStringItem(SettingIDs.Dict_DictPropsOrder).Value; }
        }

        internal string Dict_HiddenDictPropIDs {
            get { return UserSettController.I.getStringItem(SettingIDs.Dict_HiddenDictPropIDs).Value; }
        }

        internal bool WL_DictationListColumnEditPropertiesEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DictationListColumnEditPropertiesEnabled).BoolValue; }
        }

        internal string WL_DictationListColumnsOrder {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_DictationListColumnsOrder).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_DictationListColumnsOrder, value, false); }
        }

        internal string WL_HiddenDictationListColumnIDs {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_HiddenDictationListColumnIDs).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_HiddenDictationListColumnIDs, value, false); }
        }

        internal bool Dict_AutoReusePreviousDictPropAtNewDict {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AutoReusePreviousDictPropAtNewDict).BoolValue; }
        }

        internal string[] Dict_AutoReusePreviousDictPropIDs {
            get {
                string properties = UserSettController.I.getStringItem(SettingIDs.Dict_AutoReusePreviousDictPropIDs).Value;

                if (properties == "") {
                    return new string[] { };
                }

                return properties.Split(new char[] { ',' });
            }
        }

        internal bool Rules_CreateFinishSubfolderByDictPropertyEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.Rules_CreateFinishSubfolderByDictPropertyEnabled).BoolValue; }
        }

        internal string[] Rules_CreateFinishSubfolderByDictPropertyIDs {
            get {
                string properties = UserSettController.I.getStringItem(SettingIDs.Rules_CreateFinishSubfolderByDictPropertyIDs).Value;

                if (properties == "") {
                    return new string[] { };
                }

                return properties.Split(new char[] { ',' });
            }
        }

        /// <summary>
        /// returns the audio setting item describing the audio format of new dictations
        /// </summary>
        internal AudioSettingItem NewDict_WAVAudioFormatBinary {
            get { return UserSettController.I.getAudioItem(SettingIDs.NewDict_WAVAudioFormatBinary); }
        }

        internal string User_DisplayedName {
            get { return UserSettController.I.getStringItem(SettingIDs.User_DisplayedName).Value; }
        }

        /// <summary>
        /// returns the custom user name if one is configured, otherwise the user name of the environment
        /// </summary>
        internal string Rules_ActiveAuthorProfileName {
            get {
                if (UserSettController.QuickAccess.Dict_UseCustomUserName && User_DisplayedName != "") {
                    return User_DisplayedName;
                }
                return Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SpeechExecEnvironment.I.UserName;
            }
        }


        /// <summary>
        /// returns a value indicating whether the application should be closed when clicking on the close button on the titlebar or on the close icon of the application.
        /// </summary>
        internal bool WL_CloseAppWhenClickingX {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_CloseAppWhenClickingX).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the application should be shown when a DSS is connected
        /// </summary>
        internal bool WL_ShowAppWhenDPMConnected {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_ShowAppWhenDPMConnected).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the application should be shown when a transcription is finished or suspended
        /// </summary>
        internal bool WL_ShowAppWhenFinishingOrSuspendingTranscription {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_ShowAppWhenFinishingOrSuspendingTranscription).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the application should be shown when a dictation is finished or suspended
        /// </summary>
        internal bool WL_ShowAppWhenFinishingOrSuspendingRecording {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_ShowAppWhenFinishingOrSuspendingRecording).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a dictation dragged from outside sp.exec
        /// to the list should be moved to the respective folder with its metadata like the rtf file.
        /// If set to false, only the wave file will be moved.
        /// </summary>
        internal bool WL_DragDropDictOutsideWithMetadata {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DragDropDictOutsideWithMetadata).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the dictations state should be changed with the target folder of the dragged dictation.
        /// </summary>
        internal bool WL_DragDropDictOutsideEnforceStateChange {
            get { return !RoleInfo.IsAuthor && UserSettController.I.getBoolItem(SettingIDs.WL_DragDropDictFromOutsideEnforceStateChange).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether SpeechExec should use the software renderer for WPF
        /// </summary>
        internal bool WL_UseSoftwareRendererForWPF {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_UseSoftwareRendererForWPF).BoolValue; }
        }


        /// <summary>
        /// returns the language identification number setting in the preferences
        /// </summary>
        internal int WL_LanguageSettings {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_LanguageSettings).IntValue; }
        }

        /// <summary>
        /// returns a value indicating whether the recovery license info should not be shown again
        /// </summary>
        internal bool WL_DoNotShowRecoveryLicenseInfoAgain {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DoNotShowRecoveryLicenseInfoAgain).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_DoNotShowRecoveryLicenseInfoAgain, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether toolbar item text should be displayed
        /// </summary>
        internal bool WL_ToolbarDisplayToolbarItemText {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_ToolbarDisplayToolbarItemText).BoolValue; }
        }

        /// <summary>
        /// returns the servers logon type needed to automatically login to the server
        /// </summary>
        internal string WL_LogonType {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonType : SettingIDs.WL_Standard_LogonType).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonType : SettingIDs.WL_Standard_LogonType, value, false); }
        }

        /// <summary>
        /// returns the servers logon username needed to automatically login to the server
        /// </summary>
        internal string WL_LogonUserName {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonUserName : SettingIDs.WL_Standard_LogonUserName).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonUserName : SettingIDs.WL_Standard_LogonUserName, value, false); }
        }

        /// <summary>
        /// returns the server's logon password needed to automatically login to the server
        /// </summary>
        internal string WL_LogonPassword {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonPassword : SettingIDs.WL_Standard_LogonPassword).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LogonPassword : SettingIDs.WL_Standard_LogonPassword, value, false); }
        }

        /// <summary>
        /// returns the Server's product key needed to automatically login to the server
        /// </summary>
        internal string WL_ProductKey {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_ProductKey : SettingIDs.WL_Standard_ProductKey).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_ProductKey : SettingIDs.WL_Standard_ProductKey, value, false); }
        }

        /// <summary>
        /// returns the last time when a successful logon has been performed to the speech live server.
        /// </summary>
        internal string WL_LastSpeechLiveLogonDate {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LastSpeechLiveLogonDate : SettingIDs.WL_Standard_LastSpeechLiveLogonDate).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LastSpeechLiveLogonDate : SettingIDs.WL_Standard_LastSpeechLiveLogonDate, value, false); }
        }

        internal bool WL_SpeechLive_UI_Hidden {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_SpeechLive_UI_Hidden).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_SpeechLive_UI_Hidden, value, false); }
        }

        internal bool WL_SpeechLive_Warning_DoNotShowAgain {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_SpeechLive_Warning_DoNotShowAgain).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_SpeechLive_Warning_DoNotShowAgain, value, false); }
        }

        internal string WL_LastSpeechProfileLogonDate {
            get { return UserSettController.I.getStringItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LastSpeechProfileLogonDate : SettingIDs.WL_Standard_LastSpeechProfileLogonDate).Value; }
            set { UserSettController.I.setStringItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_LastSpeechProfileLogonDate : SettingIDs.WL_Standard_LastSpeechProfileLogonDate, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether a log on to the speech server should be automatically performed
        /// when starting the application
        /// </summary>
        internal bool WL_AutoLogon {
            get { return UserSettController.I.getBoolItem(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_AutoLogon : SettingIDs.WL_Standard_AutoLogon).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SpExec.Common.Environment.ApplicationInfo.I.Level == ApplicationLevel.Pro ? SettingIDs.WL_Pro_AutoLogon : SettingIDs.WL_Standard_AutoLogon, value, false); }
        }

        /// <summary>
        /// Proxy settings of the user.
        /// </summary>
        internal ProxySettings WL_Proxy_Settings {
            get {
                ProxySettings proxySettings = new ProxySettings(WL_Proxy_Auth_Username, WL_Proxy_Auth_Password)
                {
                    ProxyMode = (ProxyMode)WL_Proxy_Mode,
                    ProxyServerAddress = WL_Proxy_Address,
                    ProxyServerPort = WL_Proxy_Port,
                    UseCustomProxyAuthentication = WL_Proxy_Auth_UseCustomProxyAuthentication,
                };
                return proxySettings;
            }
            set {
                WL_Proxy_Mode = (int)value.ProxyMode;
                WL_Proxy_Address = value.ProxyServerAddress;
                WL_Proxy_Port = value.ProxyServerPort;
                WL_Proxy_Auth_UseCustomProxyAuthentication = value.UseCustomProxyAuthentication;
                WL_Proxy_Auth_Username = value.GetCustomAuthenticationUserNameEncrypted();
                WL_Proxy_Auth_Password = value.GetCustomAuthenticationPasswordEncrypted();
            }
        }

        internal int WL_Proxy_Mode {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_Proxy_Mode).IntValue; }
            set { UserSettController.I.setIntItemValue(SettingIDs.WL_Proxy_Mode, value, false); }
        }

        internal string WL_Proxy_Address {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_Proxy_Address).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_Proxy_Address, value, false); }
        }

        internal int WL_Proxy_Port {
            get { return UserSettController.I.getIntItem(SettingIDs.WL_Proxy_Port).IntValue; }
            set { UserSettController.I.setIntItemValue(SettingIDs.WL_Proxy_Port, value, false); }
        }

        internal bool WL_Proxy_Auth_UseCustomProxyAuthentication {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_Proxy_Auth_UseCustomProxyAuthentication).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_Proxy_Auth_UseCustomProxyAuthentication, value, false); }
        }

        internal string WL_Proxy_Auth_Username {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_Proxy_Auth_Username).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_Proxy_Auth_Username, value, false); }
        }

        internal string WL_Proxy_Auth_Password {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_Proxy_Auth_Password).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_Proxy_Auth_Password, value, false); }
        }

        internal string WL_Proxy_SettingVersion {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_Proxy_SettingVersion).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.WL_Proxy_SettingVersion, value, false); }
        }



        /// <summary>
        /// returns a value indicating whether the DPM settings should be loaded automatically, i.e. the DPM Config dialog 
        /// won't be shown.
        /// </summary>
        internal bool DPM_LoadDPMSettingsAutomatically {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_LoadDPMSettingsAutomatically).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the time should be automatically synchronized to the 
        /// time of the master when connected with the master
        /// </summary>
        internal bool DPM_SynchronizeTimeEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_SynchronizeTimeEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the connected DPM handset path or device should be assigned manually
        /// </summary>
        internal bool DPM_AssignPathManuallyEnabled {
            get { return !UserSettController.I.getBoolItem(SettingIDs.DPM_AssignPathAutomaticallyEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a file size limit should be used during the dictation download
        /// from DPM
        /// </summary>
        internal bool DPM_UseFileSizeLimitDuringDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_UseFileSizeLimitDuringDownload).BoolValue; }
        }

        /// <summary>
        /// returns the biggest file size that could be downloaded from the connected DPM handset without granting
        /// a file size limit violation exception.
        /// </summary>
        internal int DPM_MaxFileSizeDuringDownload {
            get { return UserSettController.I.getIntItem(SettingIDs.DPM_MaxFileSizeDuringDownload).IntValue * (1024 * 1024); }
        }

        /// <summary>
        /// returns true if the dpm config button on the dpm toolbar should be enabled or not
        /// </summary>
        internal bool DPM_DPMConfigButtonEnabled {
            get {
                SettingItemBase item = UserSettController.I.getBoolItem(SettingIDs.DPM_DPMConfigButtonEnabled);
                return item != null ? !item.Locked : true;
            }
        }

        /// <summary>
        /// returns true if the dpm wizard button on the dpm toolbar should be enabled or not
        /// </summary>
        internal bool DPM_DPMWizardButtonEnabled {
            get {
                SettingItemBase item = UserSettController.I.getBoolItem(SettingIDs.DPM_DPMWizardButtonEnabled);
                return item != null ? !item.Locked : true;
            }
        }

        /// <summary>
        /// returns a value indicating whether an external application should be started after Speech Air
        /// download.
        /// </summary>
        internal bool DPM_StartExternalAppAfterDownloadEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_StartExternalAppAfterDownloadEnabled).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating whether auto DSS  is enabled or not
        /// </summary>
        internal bool DPM_AutoDownloadEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_AutoDownloadEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether SR should be enabled on the files downloaded from DSS or not
        /// </summary>
        internal bool DPM_SrEnabledAfterDpmDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_SrEnabledAfterDownload).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a criteria should be checked to determine whether SR should be enabled on the files 
        /// downloaded from DSS or not
        /// </summary>
        internal bool DPM_CriteriaEnabledForSrAfterDpmDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_SrAfterDownloadCriteriaEnabled).BoolValue; }
        }

        /// <summary>
        /// returns the property ID of the dictation properties to be checked when downloading 
        /// dictations from Speech Air
        /// </summary>
        internal string DPM_CriteriaPropertyForSrAfterDpmDownload {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_SrAfterDownloadCriteriaProperty).Value; }
        }

        /// <summary>
        /// returns the property value of the dictation properties to be checked when downloading 
        /// dictations from Speech Air
        /// </summary>
        internal string DPM_CriteriaValueForSrAfterDpmDownload {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_SrAfterDownloadCriteriaValue).Value; }
        }

        /// <summary>
        /// returns a value indicating if a status bar displaying the download progress should be displayed
        /// </summary>
        internal bool DPM_ShowDownloadProgress {
            get { return true; }
        }

        /// <summary>
        /// returns the manually selected path when the manual path selection options is active, i.e. when the 
        /// DPM wizard or DPM config is set to work manually
        /// </summary>
        internal string DPM_ManuallyAssignedPath {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_ManuallyAssignedPath).Value; }
        }

        /// <summary>
        /// returns if the files dowloaded from DSS should be deleted after download (from the DSS folder)
        /// </summary>
        internal bool DPM_DeleteFilesFromManualPath {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_DeleteFilesFromManualPath).BoolValue; }
        }

        internal bool DPM_CreateDictationPropertiesAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_CreateDictationPropertiesAfterDownload).BoolValue; }
        }

        /// <summary>
        /// returns if the dictation properties dialog should be displayed after DSS Download
        /// </summary>
        internal bool DPM_DisplayDictationPropertiesAfterDownload {
            get {
                SettingID settingIdToUse = RoleInfo.IsAuthor ? SettingIDs.DPM_DispDictPropDialogAfterDPMDownloadAuth :
                    SettingIDs.DPM_DispDictPropDialogAfterDPMDownloadTran;
                return UserSettController.I.getBoolItem(settingIdToUse).BoolValue;
            }
        }


        /// <summary>
        /// returns a value indicating whether the downloaded dictations from DSS should be
        /// encrypted after download or not DEPRECATED
        /// </summary>
        internal bool DPM_EncryptDownloadedDictations {
            get {
                SettingID settingIdToUse = RoleInfo.IsAuthor ? SettingIDs.DPM_EncryptAfterDPMDownloadAuth :
                    SettingIDs.DPM_EncryptAfterDPMDownloadTrans;
                return UserSettController.I.getBoolItem(settingIdToUse).BoolValue;
            }
        }

        /// <summary>
        /// returns if the dictation should be backuped after download
        /// </summary>
        internal bool DPM_BackupAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_BackupAfterDownload).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the transcription state should be enforced on the transcription files
        /// downloaded from DPM
        /// </summary>
        internal bool DPM_EnforceTranPendingStateForDPMDownloadedFiles {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_EnforceTranPendingStateForDPMDownloadedFiles).BoolValue; }
        }

        /// <summary>
		/// Indicates whether the DSS downloaded dictation should be renamed with dict properties
        /// </summary>
        internal bool DPM_RenameDownloadedDictFilenameUsingDictProps {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_RenameDownloadedDictFilenameUsingDictProps).BoolValue && "" != DPM_RenameDownloadedDictFilenameDictPropIDs; }
        }

        /// <summary>
		/// Contains the dict property ids that should be applied on the DSS downloaded dictation
        /// </summary>
        internal string DPM_RenameDownloadedDictFilenameDictPropIDs {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_RenameDownloadedDictFilenameDictPropIDs).Value; }
        }

        /// <summary>
		/// Contains the separator string that should be used to separate the property values in the filename of a DSS downloaded dictation
        /// </summary>
        internal string DPM_RenameDownloadedDictFilenameSeparator {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_RenameDownloadedDictFilenameSeparator).Value; }
        }

        /// <summary>
        /// returns the device type of the currently connected device, i.e. GALNENIA DPM or normal TP device
        /// </summary>
        internal DPM.Enums.enDpmDeviceType DPM_DeviceType {
            get {
                return (DPM.Enums.enDpmDeviceType)UserSettController.I.getIntItem(SettingIDs.DPM_DeviceType).IntValue;
            }
            set {
                IntSettingItem item = UserSettController.I.getIntItem(SettingIDs.DPM_DeviceType);
                if (item != null) { // to hinder a null pointer exception if the option doesn't exist in the xml file.
                    item.IntValue = (int)value;
                    UserSettController.I.setItem(item);
                }
            }
        }

        /// <summary>
        /// Property for the setting to decide if a mail should be sent automatically after download
        /// </summary>
        internal bool DPM_SendByMailAfterDownload {
            get {
                if (!RoleInfo.IsAuthor)
                    return false;
                return UserSettController.I.getBoolItem(SettingIDs.DPM_SendByMailAfterDownload).BoolValue;
            }
        }

        /// <summary>
        /// Property for the setting thch decides if the mail dialog should be shown in any case, also if the "send mail" is false.
        /// </summary>
        internal bool DPM_AlwaysDisplayMailDialogAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.DPM_AlwaysDisplayMailDialogAfterDownload).BoolValue; }
        }

        /// <summary>
        /// Property containing the contents xml with the mail and mail additional texts 
        /// </summary>
        internal string DPM_MailContentsXMLAfterDownload {
            get { return UserSettController.I.getStringItem(SettingIDs.DPM_MailContentsXMLAfterDownload).Value; }
        }

        /// <summary>
        /// property for setting to decide if a file should automatically be sent via ftp
        /// </summary>
        internal bool DPM_SendByFTPAfterDownload {
            get {
                if (!RoleInfo.IsAuthor)
                    return false;
                return UserSettController.I.getBoolItem(SettingIDs.DPM_SendByFTPAfterDownload).BoolValue;
            }
        }

        /// <summary>
        /// property for setting to decide if deliveries successful should be automatically removed after download
        /// </summary>
        internal bool DPM_RemoveSuccessfulDeliveriesAfterDownload {
            get {
                if (!RoleInfo.IsAuthor)
                    return false;
                return UserSettController.I.getBoolItem(SettingIDs.DPM_RemoveSuccessfulDeliveriesAfterDownload).BoolValue;
            }
        }

        /// <summary>
        /// property for setting to decide if the subfolder structure for downloaded file should be kept, 
        /// i.e. if the subfolder structure of the selected files should also be created in the local harddeisk folder
        /// </summary>
        internal bool DPM_KeepSourceSubfolderStructure {
            get {
                return false;
            }
        }

        /// <summary>
        /// Represents the target location setting type for SE.Live downloads
        /// </summary>
        internal UICommon.Enums.DpmDownloadTargetLocationSettingType DPM_TargetLocationForDownload {
            get {
                return (UICommon.Enums.DpmDownloadTargetLocationSettingType)UserSettController.I.getIntItem(SettingIDs.DPM_TargetLocationForDownload).IntValue;
            }
        }


        //Speech Air
        ///<summary>
        ///returns a value indicating whether auto Speech Air is enabled or not
        ///</summary>
        internal bool SpeechAir_AutoDownloadEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechAir_AutoDownloadEnabled).BoolValue; }
        }

        /// <summary>
        /// returns the filter type deciding whether all dictations received via Speech Air should be downloaded or only dictaitons from a specific author
        /// </summary>
        internal DPM.enDownloadFilter SpeechAir_DownloadFilterType {
            get { return ((DPM.enDownloadFilter)UserSettController.I.getIntItem(SettingIDs.SpeechAir_DownloadFilterType).IntValue); }
        }

        /// <summary>
        /// returns the author value that dictations received via Speech Air must match to be downloaded
        /// </summary>
        internal string SpeechAir_DownloadFilterAuthorMatchValue {
            get { return UserSettController.I.getStringItem(SettingIDs.SpeechAir_DownloadFilterAuthorMatchValue).Value; }
        }

        /// <summary>
        /// returns a value indicating whether the files should be deleted from Speech Air after download
        /// </summary>
        internal bool SpeechAir_DeleteFilesAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechAir_DeleteFilesAfterDownload).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if the dictation properties dialog should be displayed after Speech Air Download
        /// </summary>
        internal bool SpeechAir_DisplayDictationPropertiesAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechAir_DispDictPropDialogAfterDownload).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the transcription state should be enforced on the transcription files
        /// downloaded from DPM
        /// </summary>
        internal bool SpeechAir_EnforceTranPendingStateForDPMDownloadedFiles {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechAir_EnforceTranPendingStateForDownloadedFiles).BoolValue; }
        }

        /// <summary>
        /// returns if the dictation should be backuped after download
        /// </summary>
        internal bool SpeechAir_BackupAfterDownload {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechAir_BackupAfterDownload).BoolValue; }
        }

        /// <summary>
        /// Represents the target location setting type for Speech Air downloads
        /// </summary>
        internal UICommon.Enums.DpmDownloadTargetLocationSettingType SpeechAir_TargetLocationForDownload {
            get {
                return (UICommon.Enums.DpmDownloadTargetLocationSettingType)UserSettController.I.getIntItem(SettingIDs.SpeechAir_TargetLocationForDownload).IntValue;
            }
        }

        /// <summary>
        /// returns a value indicating whether the Player window should always stay on top of other windows
        /// </summary>
        internal bool PR_PlayerAlwaysOnTop {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_PlayerAlwaysOnTop).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the user is allowed to create markers in a DSS Pro mode DSS
        /// </summary>
        internal bool PR_UserLabelsEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_UserLabelsEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a temporary path should be used for the dictation
        /// </summary>
        internal bool PR_UseTempPathForDictationEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_UseTempPathForDictationEnabled).BoolValue; }
        }


        /// <summary>
        /// The playback device selected by the user
        /// </summary>
        internal string PR_PlaybackDevice {
            get { return UserSettController.I.getStringItem(SettingIDs.PR_PlaybackDevice).Value; }
        }

        /// <summary>
        /// The recording device selected by the user
        /// </summary>
        internal string PR_RecordingDevice {
            get { return UserSettController.I.getStringItem(SettingIDs.PR_RecordingDevice).Value; }
        }

        /// <summary>
        /// returns a value indicating whether the recording should be appended into an existing dictation file
        /// </summary>
        internal bool PR_ForceAppendMode {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_ForceAppendMode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the recording in DSS standby mode should be displayed or not
        /// </summary>
        internal bool PR_DisplaySpeechOneRecStbyWarning {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_DisplaySpeechOneRecStbyWarning).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.PR_DisplaySpeechOneRecStbyWarning, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether an index marker should be set automatically after every recording interruption
        /// </summary>
        internal bool PR_CreateIndexMarkerEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_CreateIndexMarkerEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the edit tools are displayed
        /// </summary>
        internal bool PR_EditToolsEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.PR_EditToolsDisplayed).BoolValue; }
        }

        ///<summary>
        ///returns a value indicating whether in the in control mode the user has to push down a key in order to record and to release it to stop recording.
        ///</summary>
        internal bool Audio_PushToTalkEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.Audio_PushToTalkEnabled).BoolValue; }
        }

        ///<summary>
        /// returns a value indicating whether in the in control mode record standby is enabled
        ///</summary>
        internal bool Audio_IsRecordStandByEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.Audio_EnableRecordStandby).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.Audio_EnableRecordStandby, value, false); }
        }


        /// <summary>
        /// returns a value indicating whether the priority for the file should be switched when double-clicking the end of list column
        /// </summary>
        internal bool SpeechM_EOLDoubleClickForPriority {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechM_EOLDoubleClickForPriority).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the recording should stop automatically when the device is put on the desk.
        /// </summary>
        internal bool SpeechM_PremiumAutoStopAfterPutOnDesk {
            get { return UserSettController.I.getBoolItem(SettingIDs.SpeechM_PremiumAutoStopAfterPutOnDesk).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a barcode scan has to be confirmed
        /// </summary>
        internal bool BarCode_ConfirmScan {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_ConfirmScan).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the event triggered barcode scan is enabled
        /// </summary>
        internal bool BarCode_EnableEventTriggeredScan {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_EnableEventTriggeredScan).BoolValue; }
        }

        /// <summary>
        /// returns the dictation properties ids of the dictation properties that should be considered
        /// when the barcode of a DSS pro mode DSS is scanned. The barcode is stored on the DSS pro mode DSS in a dictation
        /// property of type "DPM.Barcode" (predefined sp.exec property that is read even when the scanned barcode isn't stored 
        /// in any of these dictation properties to be searched. In any case there is a hidden property named DPM.Barcode that 
        /// contains the barcode independend on the barcode dictation property stored on the DSS pro mode DSS.)
        /// </summary>
        internal string[] BarCode_ScanToPropertyIDs {
            get {
                string properties = UserSettController.I.getStringItem(SettingIDs.BarCode_ScanToPropertyIDs).Value;

                if (properties == "") {
                    return new string[] { };
                }

                string[] propertyIDs = properties.Split(new char[] { ',' });

                //switch any occurance of the "Barcode"-property ID with the one which should be used internally (becasue it's a predefined sp.exec dictation property)
                for (int i = 0; i < propertyIDs.Length; i++) {
                    if (propertyIDs[i] == "Barcode") {
                        propertyIDs[i] = "DPMBarcode";
                    }
                }

                return propertyIDs;
            }
        }

        /// <summary>
        /// 322353: Replaced by new setting 'Dict_RenameNewDictFilenameDictPropIDs'. For backward compatibility, BarCode_CreateOrOpenDictationWithPropertyID returns the 
        /// first entry of  BarCode_ScanToPropertyIDs.
        /// </summary>
        internal string BarCode_CreateOrOpenDictationWithPropertyID {
            get {
                string[] propertyIDs = BarCode_ScanToPropertyIDs;
                if (propertyIDs.Length > 0) {
                    return propertyIDs[0];
                }
                else {
                    return UserSettController.I.getStringItem(SettingIDs.BarCode_CreateOrOpenDictationWithPropertyID).Value;
                }
            }
        }


        /// <summary>
        /// returns a value indicating if nothing should be done with a scanned barcode.
        /// </summary>
        internal bool BarCode_DoNothingWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_DoNothingWithScannedBarcode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if a dictation with the scanned barcode should be opened.
        /// </summary>
        internal bool BarCode_OpenDictationWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_OpenDictationWithScannedBarcode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if a dictation with the scanned barcode should be opened or a new one created if
        /// there is not an existing one.
        /// </summary>
        internal bool BarCode_OpenOrCreateDictationWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_OpenOrCreateDictationWithScannedBarcode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if a new dictation with the scanned barcode should be created.
        /// </summary>
        internal bool BarCode_CreateDictationWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_CreateDictationWithScannedBarcode).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating if the user wants to confirm open with a scanned barcode.
        /// </summary>
        internal bool BarCode_ConfirmOpenDictationWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_ConfirmOpenDictationWithScannedBarcode).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if the user wants to confirm creation with a scanned barcode.
        /// </summary>
        internal bool BarCode_ConfirmCreateDictationWithScannedBarcode {
            get { return UserSettController.I.getBoolItem(SettingIDs.BarCode_ConfirmCreateDictationWithScannedBarcode).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating if the automated (i.e. non-dialog) manual delivery via FTP can be started 
        /// </summary>
        internal bool ManDel_FTPEnabled {
            //#317540 ActiveProfileID not mandatory any more
            get { return true; }
        }

        /// <summary>
        /// returns the automatic delivery ftp profile identification
        /// </summary>
        internal string WL_FTPActiveProfileID {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_FTPActiveProfileID).Value; }
        }

        /// <summary>
        /// indicates - if mail automatic delivery is possible - whether the quick send mail method should be used
        /// </summary>
        internal bool Del_EmailUseQuickSend {
            get { return UserSettController.I.getBoolItem(SettingIDs.Del_EmailUseQuickSend).BoolValue; }
        }

        /// <summary>
        /// returns the automatic delivery mail profile identification
        /// </summary>
        internal string ManDel_ActiveMailProfileID {
            get { return UserSettController.I.getStringItem(SettingIDs.ManDel_ActiveMailProfileID).Value; }
        }

        /// <summary>
        /// returns a value indicating if the manual automated (i.e. non dialog) email send is enabled
        /// </summary>
        internal bool ManDel_EMailEnabled {
            get { return true; }
        }

        /// <summary>
        /// returns a value indicating if the mail dialog should ALWAYS be displayed, even if the email deliveries
        /// are disabled or not possible.
        /// </summary>
        internal bool ManDel_AlwaysDisplayMailDialog {
            get { return UserSettController.I.getBoolItem(SettingIDs.ManDel_AlwaysDisplayMailDialog).BoolValue; }
        }

        /// <summary>
        /// returns the xml describing the mail settings
        /// </summary>
        internal string ManDel_MailContentsXML {
            get { return UserSettController.I.getStringItem(SettingIDs.ManDel_MailContentsXML).Value; }
        }

        /// <summary>
        /// returns a value indicating if the original dictaiton should be left when sent via automatic (non-dialog) email delivery
        /// NOTE: this function is camouflaging the current setting as it shows the standard configuration uptodate now
        /// </summary>
        internal bool ManDel_LeaveOriginalDict {
            get { return UserSettController.I.getBoolItem(SettingIDs.ManDel_LeaveOriginalDict).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if the original dictaiton should be removed when sent via automatic (non-dialog) email delivery
        /// NOTE: this function is camouflaging the current setting as it shows the standard configuration uptodate now
        /// </summary>
        internal bool ManDel_RemoveOriginalDict {
            get { return UserSettController.I.getBoolItem(SettingIDs.ManDel_RemoveOriginalDict).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating if the user should be asked whether the original dictaiton should be removed when sent 
        /// via automatic (non-dialog) email delivery
        /// NOTE: this function is camouflaging the current setting as it shows the standard configuration uptodate now
        /// </summary>
        internal bool ManDel_AskToRemoveOriginalDict {
            get { return UserSettController.I.getBoolItem(SettingIDs.ManDel_AskToRemoveOriginalDict).BoolValue; }
        }

        /// <summary>
        /// returns if a dictation should be sent with email and an email dialog delivery method to a transcription centre when it is finished
        /// </summary>
        internal bool Dict_SendByMailWhenDictFinished {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_SendByMailWhenDictFinished).BoolValue; }
        }

        /// <summary>
        /// returns if the mail dialog should ALWAYS be displayed when a dictation is finished, even if the email deliveries  are disabled or not possible.
        /// </summary>
        internal bool Dict_AlwaysDisplayMailDialogWhenDictFinished {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_AlwaysDisplayMailDialogWhenDictFinished).BoolValue; }
        }

        /// <summary>
        /// returns the xml describing the mail settings when a dictation is finished
        /// </summary>
        internal string Dict_MailContentsXMLWhenDictFinished {
            get { return UserSettController.I.getStringItem(SettingIDs.Dict_MailContentsXMLWhenDictFinished).Value; }
        }

        /// <summary>
        /// returns if a dictation should be sent with ftp delivery when it is finished
        /// </summary>
        internal bool Dict_SendByFTPWhenDictFinished {
            get { return UserSettController.I.getBoolItem(SettingIDs.Dict_SendByFTPWhenDictFinished).BoolValue; }
        }
        /// <summary>
        /// returns a value indicating whether to use dial-up or not
        /// </summary>
        internal bool WL_DialUpUseDialUp {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DialUpUseDialUp).BoolValue; }
        }

        /// <summary>
        /// returns the profile name to dial-up
        /// </summary>
        internal string WL_DialUpProfileName {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_DialUpProfileName).Value; }
        }

        /// <summary>
        /// returns a value indicating whether to ask before connecting the dial-up profile or not
        /// </summary>
        internal bool WL_DialUpConfirmBeforeConnecting {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DialUpConfirmBeforeConnecting).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether to ask before disconnecting the dial-up profile or not
        /// </summary>
        internal bool WL_DialUpConfirmBeforeDisconnecting {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DialUpConfirmBeforeDisconnecting).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether to the dictation edit window should be shown after dictation finish.
        /// </summary>
        internal bool SR_DictFinish_DisplayCorrectionWindow {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_DictFinishDisplayCorrectionWindow).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the dictation should be sent to correction without showing the correction window after dictation finish.
        /// </summary>
        internal bool SR_DictFinish_SendToCorrection {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_DictFinishSendToCorrWithoutCorrWindow).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the dictation should be finished without showing the correction window and without sending to correction after dictation finish.
        /// </summary>
        internal bool SR_DictFinish_FinishDictationWithoutCorrection {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_DictFinishFinishWithoutCorrWindow).BoolValue; }
        }

        /// <summary>
        /// stores a string representation of the offline speech recognition queue content
        /// </summary>
        internal string SR_Offline_Queue_Content {
            get { return UserSettController.I.getStringItem(SettingIDs.SR_Offline_Queue_Content).Value; }
            set { UserSettController.I.setStringItemValue(SettingIDs.SR_Offline_Queue_Content, value, false); }
        }

        /// <summary>
        /// indicates whether the SR license is availabe and should be offered as a choice 
        /// </summary>
        internal bool IsSrLicenseAvailable {
            get { return false;  }
            set { _isSrLicenseAvailable = value; }
        }


        /// <summary>
        /// indicates whether the DR license is available and should be offered as a choice 
        /// </summary>
        internal bool IsDrLicenseAvailable {
            get { return false; }
            set { _isDrLicenseAvailable = value; }
        }


        /// <summary>
        /// returns the seconds for which the dragon recognition should wait after opening the document to create the first backup file
        /// </summary>
        internal int SR_Dragon_AutoSaveSeconds_AfterOpen {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_Dragon_AutoSaveSeconds_AfterOpen).IntValue; }
        }
        /// <summary>
        /// returns the seconds for which the dragon recognition should wait to create the next backup file
        /// </summary>
        internal int SR_Dragon_AutoSaveSeconds_Period {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_Dragon_AutoSaveSeconds_Period).IntValue; }
        }

        /// <summary>
        /// returns whether the user defined that the dragon recognition should be used or not
        /// </summary>
        internal bool SR_UseDragonRecognition {
            get { return IsSrLicenseAvailable && UserSettController.I.getBoolItem(SettingIDs.SR_UseDragonRecognition).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_UseDragonRecognition, value, false); }
        }

        /// <summary>
        /// returns the dragon speech recognition user name assigned by the server
        /// </summary>
        internal string SR_DragonUserName {
            get { return UserSettController.I.getStringItem(SettingIDs.SR_DragonUserName).Value; }
        }

        /// <summary>
        /// returns the dragon speech recognition topic assigned by the server
        /// </summary>
        internal string SR_DragonTopic {
            get { return UserSettController.I.getStringItem(SettingIDs.SR_DragonTopic).Value; }
        }

        /// <summary>
        /// returns the dragon speech recognition roaming directory assigned by the server
        /// </summary>
        internal string SR_DragonRoamingDirectory {
            get { return UserSettController.I.getStringItem(SettingIDs.SR_DragonRoamingDirectory).Value; }
        }

        /// <summary>
        /// returns the dragon speech recognition speaker number assigned by the server
        /// </summary>
        internal int SR_DragonSpeaker {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_DragonSpeaker).IntValue; }
        }

        /// <summary>
        /// returns the dragon speech recognition offline speaker number assigned by the server
        /// </summary>
        internal int SR_DragonOfflineSpeaker {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_DragonOfflineSpeaker).IntValue; }
        }

        /// <summary>
        /// returns whether the server allows the user to turn off the automatic correction
        /// </summary>
        internal bool SR_DragonAllowToShutDown {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_DragonAllowToShutDown).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_DragonAllowToShutDown, value, false); }
        }

        /// <summary>
        /// returns if and how an email should be delivered when a dictation is sent to correction
        /// </summary>
        internal int SR_Email_Document {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_Email_Document).IntValue; }
            set { UserSettController.I.setIntItemValue(SettingIDs.SR_Email_Document, value, false); }
        }



        /// <summary>
        /// returns a value indicating whether the dragon accuracy agent optimization warning should again be shown the next time the topic is loaded
        /// </summary>
        internal bool SR_ShowDragonAAWarning {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_ShowDragonAAWarning).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_ShowDragonAAWarning, value, false); }
        }

        /// <summary>
        /// returns the options applied when a speech recognition dictation is finished
        /// </summary>
        internal int SR_DictFinishOptions {
            get { return UserSettController.I.getIntItem(SettingIDs.SR_DictFinishOptions).IntValue; }
            set { UserSettController.I.setIntItemValue(SettingIDs.SR_DictFinishOptions, value, false); }
        }

        /// <summary>
        /// Determines if templates are enabled or not - this control the display of the template thing in the main menu and the correction window.
        /// </summary>
        internal bool Rules_EnableTemplates {
            get { return UserSettController.I.getBoolItem(SettingIDs.Rules_EnableTemplates).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.Rules_EnableTemplates, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether the SR adaptation should be collected on finishing a dictation, i.e. loaded from the document and stored in the SR user profile or not
        /// </summary>
        internal bool SR_CollectAdaptationEnabled {
            get { return IsSrLicenseAvailable && UserSettController.I.getBoolItem(SettingIDs.SR_CollectAdaptationEnabled).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_CollectAdaptationEnabled, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether the speech recognition should be adapted based on
        /// correction files stored by another authors in the speech recognition roaming profile
        /// </summary>
        internal bool SR_AdaptationForAllRoamingProfileEnabled {
            get { return !RoleInfo.IsAuthor && UserSettController.I.getBoolItem(SettingIDs.SR_AdaptationOfAllRoamingProfileEnabled).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether the recording dialog should be drawn with a frame and a grey background
        /// </summary>
        internal bool SR_UseRecordingFrameAndBackgroundColor {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_UseRecordingFrameAndBackgroundColor).BoolValue; }
        }

        /// <summary>
        /// Has the value for the "Copy audio and document (if RTF) to an external folder" checkbox in the worklist settings.
        /// </summary>
        internal bool WL_Archive_CopyAttachedDocumentToAnExternalFolder {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_Archive_CopyAttachDocumentToExternalFolder).BoolValue; }
        }

        /// <summary>
        /// Has the value for the RTF edit path textbox in the worklist settings.
        /// </summary>
        internal string WL_Archive_ExternalFolderPath {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_Archive_ExternalFolderPath).Value; }
        }

        /// <summary>
        /// Has the value for the "Rename copied document to DOC if RTF" checkbox in the worklist settings.
        /// </summary>
        internal bool WL_Archive_RenameCopiedDocumentToDocIfRtf {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_Archive_RenameCopiedDocumentIfRtf).BoolValue; }
        }

        /// <summary>
        /// Has the value for the "Decrypt encrypted document" checkbox in the worklist settings.
        /// </summary>
        internal bool WL_Archive_DecryptEncryptedDocument {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_Archive_DecryptEncryptedDocument).BoolValue; }
        }

        /// <summary>
        /// Has the value for the "Use SR Recording for new dictation command" checkbox 
        /// in the worklist settings.
        /// </summary>
        internal bool WL_UseSrForNewDictationCommand {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_UseSrForNewDictationCommand).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.WL_UseSrForNewDictationCommand, value, false, false); }
        }

        /// <summary>
        /// Indicates whether users should be warned that tran archive - especially of author profiles - is visible 
        /// to all users, including the transcriptionists.
        /// </summary>
        internal bool WL_DisplayArchiveFolderVisibilityWarning {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DisplayArchiveFolderVisibilityWarning).BoolValue; }
            set {
                BoolSettingItem item = UserSettController.I.getBoolItem(SettingIDs.WL_DisplayArchiveFolderVisibilityWarning);
                if (item.BoolValue != value) {
                    item.BoolValue = value;
                    UserSettController.I.setItem(item);
                }
            }
        }

        /// <summary>
        /// Indicates whether user was informed that m4a recording option is not longer supported due to th switch of SR format Dragon Native as default. 
        /// </summary>
        internal bool DisplayM4aRecordingNotSupportedWarning {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DisplayM4aRecordingNotSupportedWarning).BoolValue; }
            set {
                if (UserSettController.I.getBoolItem(SettingIDs.WL_DisplayM4aRecordingNotSupportedWarning).BoolValue != value) {
                    UserSettController.I.setBoolItemValue(SettingIDs.WL_DisplayM4aRecordingNotSupportedWarning, value, false);
                    UserSettController.I.save();
                }
            }
        }

        /// <summary>
        /// returns a value indicating whether local finished not deleted work should be displayed at close
        /// </summary>
        internal bool WL_DisplayLocalWorkWarningAtClose {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_DisplayLocalWorkWarningAtClose).BoolValue; }
        }


        /// <summary>
        /// returns a value indicating whether the SR recording format Quality Play should be adapted at recognition
        /// </summary>
        internal bool SR_RecordingFormat_QualityPlay {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_RecordingFormat_QualityPlay).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_RecordingFormat_QualityPlay, value, false); }
        }


        /// <summary>
        /// returns a value indicating whether the SR recording format Native should be adapted at recognition
        /// </summary>
        internal bool SR_RecordingFormat_Native {
            get { return UserSettController.I.getBoolItem(SettingIDs.SR_RecordingFormat_Native).BoolValue; }
            set { UserSettController.I.setBoolItemValue(SettingIDs.SR_RecordingFormat_Native, value, false); }
        }

        /// <summary>
        /// Returns the full path of the chimes wave file 
        /// </summary>
        internal string ChimesDotWavFile {
            get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\..\\media\\chimes.wav"; }
        }

        /// <summary>
        /// Returns the full path of the ding wave file 
        /// </summary>
        internal string DingDotWavFile {
            get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + "\\..\\media\\ding.wav"; }
        }

        internal string WL_LicenseServer {
            get { return UserSettController.I.getStringItem(SettingIDs.WL_LicenseServer).Value; }
        }
        /// <summary>
        /// Has the value for the "Use license server" checkbox in the worklist settings.
        /// </summary>
        internal bool WL_UseLicenseServer {
            get { return UserSettController.I.getBoolItem(SettingIDs.WL_UseLicenseServer).BoolValue; }
        }

        internal string Ent_EnterpriseLicenseServerName {
            get { return UserSettController.I.getStringItem(SettingIDs.Enterprise_LicenseServerName).Value; }
            set {
                UserSettController.I.setStringItemValue(SettingIDs.Enterprise_LicenseServerName, value, false); ;
            }
        }

        internal int Ent_EnterpriseLicenseServerPort {
            get { return UserSettController.I.getIntItem(SettingIDs.Enterprise_LicenseServerPort).IntValue; }
            set { UserSettController.I.setIntItemValue(SettingIDs.Enterprise_LicenseServerPort, value, false); }
        }

        /// <summary>
        /// returns a value indicating whether Waiting List is enabled or not.
        /// </summary>
        internal bool Ent_WaitingListEnabled {
            get { return UserSettController.I.getBoolItem(SettingIDs.Enterprise_WaitingListEnabled).BoolValue; }
        }

        /// <summary>
        /// returns the folder path of the waiting list.
        /// </summary>
        internal string Ent_WaitingListFolder {
            get {
                return UserSettController.I.getStringItem(SettingIDs.Enterprise_WaitingListFolder).Value;
            }
        }

        /// <summary>
        /// returns a value indicating whether a new dictation should automatically be started by an author in waiting
        /// when a file is dropped in the waiting list folder
        /// </summary>
        internal bool Ent_WaitingListAutomaticallyStartNewDictation {
            get { return UserSettController.I.getBoolItem(SettingIDs.Enterprise_WaitingListAutomaticallyStartNewDictation).BoolValue; }
        }

        /// <summary>
        /// returns a value indicating whether a transcriptionist should automatically open his own transcriptions that are
        /// created in the waiting list folder.
        /// If set to false, all transcriptions created in the folder will be opened (for an MTS server install for instance)
        /// </summary>
        internal bool Ent_WaitingListAutomaticallyStartNewDictationOwnOnly {
            get { return UserSettController.I.getBoolItem(SettingIDs.Enterprise_WaitingListAutomaticallyStartNewDictationOwnOnly).BoolValue; }
        }


        /// <summary>
        /// 309200: returns a value indicating whether the data exchange file should be created when dictations are finished, suspended etc. 
        /// NOT USED at Enterpriese Worklist itself, just in the transcription station!!!!
        /// </summary>
        internal bool Ent_DataExchangeFileCreationDuringDictationWorkflowEnabled {
            get { return false; }
        }

        /// <summary>
        /// returns the folder path of hte data exchange folder. May be empty.
        /// </summary>
        internal string Ent_DataExchangeFolderPath {
            get {
                string pathValue = UserSettController.I.getStringItem(SettingIDs.Enterprise_DataExchangeFolderPath).Value;
                return string.IsNullOrEmpty(pathValue) ? pathValue : DirectoryHelper.resolvePath(UserSettController.I.getStringItem(SettingIDs.Enterprise_DataExchangeFolderPath).Value);
            }
        }

        /// <summary>
        /// returns the absolute user archive directory name
        /// </summary>
        internal string COMMON_ARCHIVE_PATH {
            get { return GetFolderPathForType(RoleInfo.IsAuthor ? FolderType.AUTH_ARCHIVE_FOLDER : FolderType.TRAN_ARCHIVE_FOLDER); }
        }


        /// <summary>
        /// returns the absolute user local archive directory name
        /// </summary>
        internal string COMMON_LOCAL_ARCHIVE_PATH {
            get { return GetLocalFolderPathForType(RoleInfo.IsAuthor ? FolderType.AUTH_ARCHIVE_FOLDER : FolderType.TRAN_ARCHIVE_FOLDER); }
        }


        /// <summary>
        /// returns the absolute user temp directory name
        /// </summary>
        internal string USER_TEMP_PATH {
            get { return DirectoryHelper.resolvePath(UserSettController.I.getFolderItem(FolderType.TEMP_FOLDER).Path); }
        }


        /// <summary>
        /// returns the absolute user backup directory name
        /// </summary>
        internal string USER_BACKUP_PATH {
            get {
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(FolderType.BACKUP_FOLDER);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }


        /// <summary>
        /// returns the absolute user local work directory name
        /// </summary>
        internal string USER_LOCALWORK_PATH {
            get {
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(FolderType.LOCAL_WORK_FOLDER);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }

        /// <summary>
        /// returns the absolute user inbox directory name
        /// </summary>
        internal string USER_INBOX_PATH {
            get {
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(FolderType.INBOX_FOLDER);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }

        /// <summary>
        /// returns the absolute user outbox directory name
        /// </summary>
        internal string USER_OUTBOX_PATH {
            get {
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(FolderType.OUTBOX_FOLDER);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }

        /// <summary>
        /// returns the absolute user sent folder directory name
        /// </summary>
        internal string USER_SENT_FOLDER_PATH {
            get {
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(FolderType.SENT_FOLDER);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }

        /// <summary>
        /// returns the absolute transcription suspended folder directory name
        /// </summary>
        internal string TRAN_SUSPENDED_FOLDER_PATH {
            get { return GetFolderPathForType(FolderType.TRAN_SUSPENDED_FOLDER); }
        }

        /// <summary>
        /// returns the absolute transcription pending folder directory name
        /// </summary>
        internal string TRAN_PENDING_FOLDER_PATH {
            get { return GetFolderPathForType(FolderType.TRAN_PENDING_FOLDER); }
        }

        /// <summary>
        /// returns the absolute author suspended folder directory name
        /// </summary>
        internal string AUTH_SUSPENDED_FOLDER_PATH {
            get { return GetFolderPathForType(FolderType.AUTH_SUSPENDED_FOLDER); }
        }

        /// <summary>
        /// returns the absolute author finish folder directory name
        /// </summary>
        internal string AUTH_FINISH_FOLDER_PATH {
            get { return GetFolderPathForType(FolderType.AUTH_FINISH_FOLDER); }
        }

        /// <summary>
        /// returns the absolute user correction profile adaptation folder path
        /// </summary>
        internal string USER_ADAPTATION_FOLDER_PATH {
            get {
                string adaptationFolderID = RoleInfo.IsAuthor ? "adaptationfoldidauth23zt5fzu3gpo" :
                    "adaptationfoldidtran8fgh4j75sh16";
                SettingItems.FolderItem item = UserSettController.I.getFolderItem(adaptationFolderID);
                return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
            }
        }


        private SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes GetWebDriveFolderTypeByLocalFolderType(FolderType localFolderType) {
            if (localFolderType == FolderType.AUTH_ARCHIVE_FOLDER || localFolderType == FolderType.TRAN_ARCHIVE_FOLDER)
                return SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.Archive;

            if (localFolderType == FolderType.AUTH_FINISH_FOLDER || localFolderType == FolderType.TRANSCRIBE_FINISHED_FOLDER)
                return SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.TodoFinish;

            if (localFolderType == FolderType.GENERIC_FOLDER)
                return SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.Generic;

            if (localFolderType == FolderType.TRAN_PENDING_FOLDER)
                return SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.Pending;

            if (localFolderType == FolderType.AUTH_SUSPENDED_FOLDER || localFolderType == FolderType.TRAN_SUSPENDED_FOLDER)
                return SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.TodoSuspended;

            throw new Exception("Unsupported folder type: " + localFolderType);
        }


        /// <summary>
        /// returns the absolute folder path for the given folder type, preferring the web drive path when web drive is enabled
        /// </summary>
        internal string GetFolderPathForType(FolderType localFolderType) {
            if (Core.ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>().IsWebDriveEnabled) {
                try {
                    return GetWebDriveFolderPathForType(localFolderType);
                } catch {
                    //Hide exception -> Local path will be returned by GetLocalFolderPathForType(localFolderType);
                }
            }
            return GetLocalFolderPathForType(localFolderType);
        }

        /// <summary>
        /// returns the web drive folder path for the given folder type
        /// </summary>
        internal string GetWebDriveFolderPathForType(FolderType localFolderType) {
            string webDrivePath = Core.ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>().GetSELiveFolderPath(
                GetWebDriveFolderTypeByLocalFolderType(localFolderType));

            if (!string.IsNullOrEmpty(webDrivePath)) {
                return DirectoryHelper.addMissingBackslash(webDrivePath);
            }
            return string.Empty;
        }

        internal string GetLocalFolderPathForType(FolderType localFolderType) {
            SettingItems.FolderItem item = UserSettController.I.getFolderItem(localFolderType);
            return DirectoryHelper.resolvePath(item == null ? "" : item.Path);
        }

        internal string GetAppropriateFolderPathForDictation(string dictationFilePath, FolderType localFolderType) {
            return GetAppropriateFolderPathForDictation(Core.ObjectFactory.GetInstance<SpExec.WebDrive.Client.WebDriveUtility>().IsWebDrivePath(dictationFilePath), localFolderType);
        }

        internal string GetAppropriateFolderPathForDictation(bool isWebDrive, FolderType localFolderType) {
            if (isWebDrive == false) {
                return GetLocalFolderPathForType(localFolderType);
            }
            return GetWebDriveFolderPathForType(localFolderType);
        }

        internal Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem[] GetFoldersForType(FolderType localFolderType, bool isWebDrive) {
            if (isWebDrive) {
                Dictionary<string, string> foldersFromWebdrive = Core.ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>().GetSELiveFoldersForType(
                    GetWebDriveFolderTypeByLocalFolderType(localFolderType));
                List<Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem> folderItemList = new List<SettingItems.FolderItem>();
                foreach (KeyValuePair<string, string> element in foldersFromWebdrive) {
                    folderItemList.Add(new Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem(string.Empty,
                        localFolderType, element.Value, element.Key));
                }
                return folderItemList.ToArray();
            }
            return UserSettController.I.getFolderItems(localFolderType);
        }
    }
}
