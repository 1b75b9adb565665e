// Speech Exec
// 
// Function handlers
// 

using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Generic;
using Infragistics.Win.UltraWinToolbars;

using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.DictController;

using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

using SpExec.Common.Environment;
using SpExec.Core.UI.Wpf.Windows;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.Client.Activation;
using SpExec.WebDrive.Client.Activation.ViewModels;
using SpExec.WebDrive.Client.Activation.Windows;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.LocalCache.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal sealed partial class FunctionalityHandlers
    {
        #region internal application handlers

        /// <summary>
        /// Starts a delivery run only when DeliveryController reports that a transfer is possible;
        /// otherwise it does nothing and shows nothing. Any exception from the check or from start
        /// is shown to the user here, so the caller never sees it.
        /// </summary>
        internal static void sendNow()
        {
            Trace.LogEnter("FunctionalityHandlers", "sendNow");
            try
            {
                if (DeliveryController.IsDeliveryTransferPossible)
                {
                    DeliveryController.I.start();
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Delivers the dictations selected in the active file list by e-mail or FTP. If both flags
        /// are true, e-mail wins because it is tested first at each branch. The steps are:
        /// availability check, selection filtering, e-mail count limits, an encryption
        /// confirmation, an optional question about deleting originals, sending, then deleting the
        /// delivered originals. Errors are shown rather than rethrown.
        /// </summary>
        private static void manualDeliverSelectedDictation(bool bEmail, bool bFTP)
        {
            Trace.LogEnter("FunctionalityHandlers", "manualDeliverSelectedDictation", "{0}, {1}", bEmail, bFTP);
            try
            {
                // The wait cursor is set before any early return. The finally block resets it, so
                // every return path inside the try restores the default cursor.
                FormManager.I.WLMain.Cursor = Cursors.WaitCursor;

                // When the delivery subsystem is unavailable, the method only writes a trace line
                // and returns; the user gets no message.
                if (!DeliveryController.IsDeliverySubsystemAvailable)
                {
                    Trace.Log("FunctionalityHandlers.manualDeliverSelectedDictation: delivery subsystem is not available!");

                    return;
                }

                // Only a FileListController supplies SelectedDictationFileSpecs. For any other
                // active grid controller the cast gives null and a plain diagnostic message box is
                // shown.
                FileListController flc = MainGridController.ActiveController as FileListController;

                if (flc == null)
                {
                    MessageBox.Show("FunctionalityHandlers.manualDeliverSelectedDictation() problem");

                    return;
                }

                // The selection is filtered through GetNonAdaptationDictations. If nothing is
                // left, the method returns without a message and nothing is sent or deleted.
                string[] dictationFileSpecs = GetNonAdaptationDictations(flc.SelectedDictationFileSpecs);

                if (dictationFileSpecs.Length == 0)
                {
                    return;
                }
                // Quick sending through the default e-mail program applies only to e-mail with the
                // user setting on. FTP, and e-mail with the setting off, use the per-dictation
                // path further down.
                bool sendWithDefaultClient = bEmail && UserSettController.QuickAccess.Del_EmailUseQuickSend;

                // Quick send needs a registered default e-mail program name. A null or empty name
                // stops the delivery with an error box before anything is sent.
                if (sendWithDefaultClient && string.IsNullOrEmpty(CommonRegistrySettings.CommonInstance.DefaultEmailProgramName))
                {
                    MessageBox.Show(FormManager.I.TopMostForm, CommonErrorStrings.ERROR_NO_DEFAULT_EMAIL_PROGRAM, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                // E-mail of more than five dictations is handled in two ways. Quick send asks to
                // split them into mails of five, and Cancel aborts. The configured e-mail path
                // only warns and aborts. For 12 dictations the confirmation shows Math.Ceiling(12
                // / 5.0) = 3 mails; the double cast matters, because integer division 12 / 5 would
                // give 2.
                if (bEmail && (dictationFileSpecs.Length > 5))
                {
                    if (sendWithDefaultClient)
                    {
                        if (DialogResult.Cancel == FormManager.MsgBox(String.Format(WLStrings.MESSAGE_CONFIRM_SENDING_MORE_DICTATIONS_IN_GROUPS, Math.Ceiling((double)dictationFileSpecs.Length/5)), WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                        {
                            return;
                        }
                    }
                    else
                    {
                        FormManager.MsgBox(WLStrings.WARNING_MAX_NUMBER_OF_DICTS_PER_EMAIL_IS_FIVE, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }
                }

                // When encryption of mailed or FTP-sent dictations is required, the first
                // unencrypted dictation triggers one confirmation. OK breaks the loop, so the
                // question is asked at most once; Cancel aborts the whole delivery. Dictations
                // whose property object is null are passed over by this check.
                if ((bEmail || bFTP) && (UserSettController.QuickAccess.Encr_EncryptSentByMailFtpAuth))
                {
                    IDictationProperty dictationPropertyObject = null;

                    foreach (string dictSpec in dictationFileSpecs)
                    {
                        dictationPropertyObject = DictContWrapper.getDictationPropertyObject(dictSpec);

                        if (dictationPropertyObject != null && !dictationPropertyObject.Encrypted)
                        {
                            if (DialogResult.Cancel != FormManager.MsgBox(WLStrings.MESSAGE_CONFIRM_SENDING_DICTATIONS_MANUALLY_UNENCRYPTED, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                            {
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                }

                bool success = false;

                // The stored setting is the default. When asking is enabled, the Yes/No answer
                // replaces it. The question comes before sending, so the user answers even if
                // delivery later fails.
                bool deleteOriginalDictationsAfter = UserSettController.QuickAccess.ManDel_RemoveOriginalDict;

                if (UserSettController.QuickAccess.ManDel_AskToRemoveOriginalDict)
                {
                    deleteOriginalDictationsAfter = WLMainForm.showMsgBoxInWLThread(WLStrings.MANDEL_ASK_DELETE_ORIGINAL_DICTATIONS, WLStrings.MESSAGE_TITLE_DELIVERY_GENERIC, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                }

                //removable list for success and deliveryOnbly
                List<string> dictationsForRemove = new List<string>();

                // Each spec is added to the current batch, and the batch is sent when it holds
                // five or when the last spec is reached. With 7 dictations, a batch of 5 is sent
                // at i = 4 and a batch of 2 at i = 6. A failed batch breaks the loop, so later
                // batches are never sent, and only earlier successful batches are marked for
                // removal.
                if (sendWithDefaultClient)
                {
                    List<string> dictationSpecPerEmail = new List<string>();

                    for (int i = 0; i < dictationFileSpecs.Length; i++)
                    {
                        dictationSpecPerEmail.Add(dictationFileSpecs[i]);

                        if (dictationSpecPerEmail.Count == 5 || (i == dictationFileSpecs.Length - 1 && dictationSpecPerEmail.Count > 0))
                        {
                            success = DeliveryController.I.quickSendDictationsWithDefaultProgram(dictationSpecPerEmail.ToArray(), UserSettController.QuickAccess.ManDel_MailContentsXML);
                            
                            if (!success)
                            {
                                break;
                            }
                            // Specs are recorded for removal only after their batch was sent
                            // successfully. Clearing the list starts the next batch from empty.
                            dictationsForRemove.AddRange(dictationSpecPerEmail.ToArray());
                            dictationSpecPerEmail.Clear();
                        }
                    }
                }
                else
                {
                    // On the per-dictation path a failure does not stop the loop. success is
                    // reassigned for every dictation, and each successful spec is recorded on its
                    // own.
                    foreach (string dictSpec in dictationFileSpecs)
                    {
                        if (bEmail)
                        {
                            success = DeliveryController.I.manualEMailDeliverDictationIfConfigured(dictSpec);
                        }
                        else if (bFTP)
                        {
                            success = DeliveryController.I.manualFTPDeliverDictationIfConfigured(dictSpec);
                        }

                        if (success)
                        {
                            dictationsForRemove.Add(dictSpec);
                        }
                    }
                    // The completion message appears only when every dictation succeeded. With
                    // partial success no summary is shown here.
                    if (dictationsForRemove.Count == dictationFileSpecs.Length)
                    {
                        WLMainForm.showMsgBoxInWLThread(bEmail ? WLStrings.MESSAGE_MANUAL_EMAIL_DELIVERY_DONE : WLStrings.MESSAGE_MANUAL_FTP_DELIVERY_DONE, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                // Only the successfully delivered dictations collected above are deleted. Failed
                // ones keep their originals even when deletion was chosen.
                if (deleteOriginalDictationsAfter)
                {
                    dictationsForRemove.ForEach(d => DictContWrapper.deleteDictation(d));
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                FormManager.I.WLMain.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the e-mail variant of manual delivery, then returns focus to MainForm after the
        /// attempt.
        /// </summary>
        internal static void manualEMailDictationIfPossible()
        {
            Trace.LogEnter("FunctionalityHandlers", "manualEMailDictationIfPossible");
            try
            {
                manualDeliverSelectedDictation(true, false);
                MainForm.Focus();
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Runs the FTP variant of manual delivery. Unlike the e-mail handler, it does not refocus
        /// the main form afterwards.
        /// </summary>
        internal static void manualFTPDictationIfPossible()
        {
            Trace.LogEnter("FunctionalityHandlers", "manualFTPDictationIfPossible");
            try
            {
                manualDeliverSelectedDictation(false, true);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Only an AdaptivePlaybackHotkeyableFunctionalityID carries the ChangeBy amount. Any other
        /// FunctionalityID is ignored after the trace line.
        /// </summary>
        internal static void prAdaptivePB(FunctionalityID funcID)
        {
            Trace.LogEnter("FunctionalityHandlers", "prAdaptivePB");
            AdaptivePlaybackHotkeyableFunctionalityID adpbHkFuncID = funcID as AdaptivePlaybackHotkeyableFunctionalityID;
            if (adpbHkFuncID != null)
            {
                PlayRecController.I.doAdaptivePB(adpbHkFuncID.ChangeBy);
            }
        }

        /// <summary>
        /// This and the pr handlers below each write a trace line and forward to the
        /// PlayRecController method of the same name. They have no try/catch, so exceptions reach
        /// the caller, unlike in the delivery handlers above.
        /// </summary>
        internal static void prRecStopDictToggle()
        {
            Trace.LogEnter("FunctionalityHandlers", "prRecStopDictToggle");
            PlayRecController.I.prRecStopDictToggle();
        }

        internal static void prRecStopSpecInstrToggle()
        {
            Trace.LogEnter("FunctionalityHandlers", "prRecStopSpecInstrToggle");
            PlayRecController.I.prRecStopSpecInstrToggle();
        }

        internal static void prRecStopSpokenInstrToggle()
        {
            Trace.LogEnter("FunctionalityHandlers", "prRecStopSpokenInstrToggle");
            PlayRecController.I.prRecStopSpokenInstrToggle();
        }
        
        internal static void prGoToPrevSpokenInstr()
        {
            Trace.LogEnter("FunctionalityHandlers", "prGoToPrevSpokenInstr");
            PlayRecController.I.prGoToPrevSpokenInstr();
        }

        internal static void prGoToNextSpokenInstr()
        {
            Trace.LogEnter("FunctionalityHandlers", "prGoToNextSpokenInstr");
            PlayRecController.I.prGoToNextSpokenInstr();
        }

        internal static void prStop()
        {
            Trace.LogEnter("FunctionalityHandlers", "prStop");
            PlayRecController.I.prStop();
        }

        internal static void prPlay()
        {
            Trace.LogEnter("FunctionalityHandlers", "prPlay");
            PlayRecController.I.prPlay();
        }

        internal static void prFFWD()
        {
            Trace.LogEnter("FunctionalityHandlers", "prFFWD");
            PlayRecController.I.prFFWD();
        }

        internal static void prRew()
        {
            Trace.LogEnter("FunctionalityHandlers", "prRew");
            PlayRecController.I.prRew();
        }

        internal static void prInsOverwriteToggle()
        {
            Trace.LogEnter("FunctionalityHandlers", "prInsOverwriteToggle");
            PlayRecController.I.prInsOverwriteToggle();
        }

        internal static void prFinish()
        {
            Trace.LogEnter("FunctionalityHandlers", "prFinish");
            PlayRecController.I.prFinish();
        }

        internal static void prSuspend()
        {
            Trace.LogEnter("FunctionalityHandlers", "prSuspend");
            PlayRecController.I.prSuspend();
        }

        internal static void prCancel()
        {
            Trace.LogEnter("FunctionalityHandlers", "prCancel");
            PlayRecController.I.prCancel();
        }

        internal static void prGoToBeginningOfDict()
        {
            Trace.LogEnter("FunctionalityHandlers", "prGoToBeginningOfDict");
            PlayRecController.I.prGoToBeginningOfDict();
        }

        internal static void prGoToEndOfDict()
        {
            Trace.LogEnter("FunctionalityHandlers", "prGoToEndOfDict");
            PlayRecController.I.prGoToEndOfDict();
        }

        internal static void prMarkBeginningOfSelection()
        {
            Trace.LogEnter("FunctionalityHandlers", "prMarkBeginningOfSelection");
            PlayRecController.I.prMarkBeginningOfSelection();
        }

        internal static void prMarkEndOfSelection()
        {
            Trace.LogEnter("FunctionalityHandlers", "prMarkEndOfSelection");
            PlayRecController.I.prMarkEndOfSelection();
        }

        internal static void prMarkUndoMark()
        {
            Trace.LogEnter("FunctionalityHandlers", "prMarkUndoMark");
            PlayRecController.I.prMarkUndoMark();
        }

        internal static void prDeleteMarkedSelection()
        {
            Trace.LogEnter("FunctionalityHandlers", "prDeleteMarkedSelection");
            PlayRecController.I.prDeleteMarkedSelection();
        }

        internal static void prUndoDeleteSelection()
        {
            Trace.LogEnter("FunctionalityHandlers", "prUndoDeleteSelection");
            PlayRecController.I.prUndoDeleteSelection();
        }

        internal static void prStartNewSequence()
        {
            Trace.LogEnter("FunctionalityHandlers", "prStartNewSequence");
            PlayRecController.I.prStartNewSequence();
        }
        
        internal static void prCreateNewIndexMarker()
        {
            Trace.LogEnter("FunctionalityHandlers", "prCreateNewIndexMarker");
            PlayRecController.I.prCreateNewIndexMarker();
        }

        /// <summary>
        /// Dispatches on FunctionType and passes ChangeBy to the speed, tone, volume or
        /// recording-volume adjustment. Other function types, and IDs that are not
        /// AudioFeatureHotkeyableFunctionalityID, do nothing.
        /// </summary>
        internal static void adjustAudioFeature(FunctionalityID funcID)
        {
            Trace.LogEnter("FunctionalityHandlers", "adjustAudioFeature");

            AudioFeatureHotkeyableFunctionalityID audioFeatHkFuncID = funcID as AudioFeatureHotkeyableFunctionalityID;

            if (audioFeatHkFuncID != null)
            {
                switch (audioFeatHkFuncID.FunctionType)
                {
                    case enFunctionalityType.Speed:
                        PlayRecController.I.adjustSpeed(audioFeatHkFuncID.ChangeBy);

                        break;

                    case enFunctionalityType.Tone:
                        PlayRecController.I.adjustTone(audioFeatHkFuncID.ChangeBy);

                        break;

                    case enFunctionalityType.Volume:
                        PlayRecController.I.adjustVolume(audioFeatHkFuncID.ChangeBy);

                        break;

                    case enFunctionalityType.RecordingVolume:
                        PlayRecController.I.adjustRecordingVolume(audioFeatHkFuncID.ChangeBy);

                        break;
                }
            }
        }

        /// <summary>
        /// Starting the web drive is the same as opening the configuration wizard without
        /// credentials from the new-user wizard.
        /// </summary>
        internal static void StartWebDrive()
        {
            Trace.LogEnter("FunctionalityHandlers", "StartWebDrive");
            ShowSpeechLiveWizard();
        }

        /// <summary>
        /// Opens the configuration wizard and applies its result. When opened from the new-user
        /// wizard, it pre-fills the license login and an encrypted password, and supplies the
        /// logged-in account ID through a callback. When the wizard yields settings, they are
        /// loaded, the upload queue is reinitialised, the two send toolbar tools are refreshed and
        /// the client goes online.
        /// </summary>
        internal static void ShowSpeechLiveWizard(bool openedFromNewUserWizard = false)
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowSpeechLiveWizard");

            string licenseLoginName = null;
            string encryptedLicensePassword = null;

            if (openedFromNewUserWizard)
            {
                Tuple<string, string> loginCredentials = GetLicenseLoginCredentials();

                licenseLoginName = loginCredentials.Item1;
                // The password is encrypted before it is handed to the view model; the login name
                // is passed as it is.
                encryptedLicensePassword = Encryption.I.EncryptString(loginCredentials.Item2);
            }

            // The view model is bound to the current thread's dispatcher. The using block disposes
            // it only after the wizard has closed and its settings have been applied.
            using (var wizardVM = new ConfigurationWizardVM(RoleInfo.IsAuthor ? UserRole.Author : UserRole.Secretary, licenseLoginName, encryptedLicensePassword, System.Windows.Threading.Dispatcher.CurrentDispatcher))
            {
                if (openedFromNewUserWizard)
                {
                    wizardVM.GetLoggedInUsersAccountID += () => { return LicenseChecker.I.LoggedInSpeechLiveAccountID; };
                }

                WebDriveSettingsController.ShowWizard(wizardVM, FormManager.I.TopMostForm.Handle);

                // When the wizard leaves WebDriveSettings null, nothing in the block below runs,
                // including the queue restart.
                DSAPPSETTINGS oldWebDriveSettings = wizardVM.WebDriveSettings;

                WebDriveSettingsController webDriveController = ObjectFactory.GetInstance<WebDriveSettingsController>();

                if (oldWebDriveSettings != null)
                {
                    try
                    {
                        webDriveController.LoadSettings(oldWebDriveSettings);

                        WebDriveQueueUploader.I.Initialize(ObjectFactory.GetInstance<ILocalCacheRepository>());

                        WebDriveFunctionality.I.UpdateSendToTSToolbarTool();
                        WebDriveFunctionality.I.UpdateSendToSpeechLiveSRToolbarTool();

                        GoOnline();
                    }
                    finally
                    {
                        // Restarting the queue in finally means it is restarted even when loading
                        // settings or going online throws; the exception still propagates
                        // afterwards.
                        WebDriveQueueUploader.I.RestartUploadQueueIfNeeded();
                    }
                }
            }
        }

        /// <summary>
        /// The settings dialog runs inside ApplyNewWebDriveSettings, so changes made in it are
        /// compared with the earlier values and acted on.
        /// </summary>
        internal static void ShowWebDriveSettings()
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowWebDriveSettings");
            ApplyNewWebDriveSettings(() =>
            {
                ObjectFactory.GetInstance<WebDriveSettingsController>().ShowSettingsDialog(FormManager.I.WLMain.Handle, false);
            });
        }

        /// <summary>
        /// Takes a snapshot of the web-drive settings, runs the caller's action, and reacts to what
        /// changed: queue reinitialisation, toolbar updates, going online, a follow-up settings
        /// dialog. The event handlers stay subscribed only while the action runs and are removed in
        /// finally.
        /// </summary>
        private static void ApplyNewWebDriveSettings(Action obtainNewWebDriveSettings)
        {
            Trace.LogEnter("FunctionalityHandlers", "ApplyNewWebDriveSettings");

            WebDriveSettingsController webDriveController = ObjectFactory.GetInstance<WebDriveSettingsController>();

            try
            {
                // These handlers let the controller stop synchronisation and uploads before an
                // account change or before the web drive is switched off. Both Preview events
                // share one handler.
                webDriveController.ChangeAccountDialogDisplayed += WebDriveSettings_ChangeAccountDialogDisplayed;
                webDriveController.ChangeAccountDialogClosed += WebDriveSettings_ChangeAccountDialogClosed;
                webDriveController.PreviewSwitchingOffWebDrive += WebDriveSettings_PreviewSwitchingOffUploadQueue;
                webDriveController.PreviewChangingUser += WebDriveSettings_PreviewSwitchingOffUploadQueue;

                // Every read uses a fixed default (false, empty string, -1), so settings missing
                // before and after compare as equal and are not seen as changes.
                bool oldUseWebDrive = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false);
                string oldAccountName = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", String.Empty);
                int oldSubscriptionId = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", -1);
                bool oldUseTranscriptionService = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseTranscriptionService", false);
                bool oldUseVoiceRecognition = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseVoiceRecognition", false);

                // The account scanner runs only while the settings action is open; StopIfRunning
                // in finally ends it.
                AccountScanner.I.StartIfNeeded();

                obtainNewWebDriveSettings();

                // A change in either account name or subscription id counts as an account change.
                // For example, the same name with the subscription going from 3 to 7 reinitialises
                // the upload queue against the local cache repository.
                bool accountDataChanged = oldAccountName != webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", String.Empty) ||
                                        oldSubscriptionId != webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", -1);

                if (accountDataChanged)
                {
                    WebDriveQueueUploader.I.Initialize(ObjectFactory.GetInstance<ILocalCacheRepository>());
                }

                bool useTranscriptionService = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseTranscriptionService", false);

                // A toolbar tool is refreshed when its service flag flipped or when the account
                // changed, because a new account can change what is available.
                if ((oldUseTranscriptionService != useTranscriptionService) || accountDataChanged)
                {
                    WebDriveFunctionality.I.UpdateSendToTSToolbarTool();
                }

                bool useVoiceRecognition = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseVoiceRecognition", false);

                if ((oldUseVoiceRecognition != useVoiceRecognition) || accountDataChanged)
                {
                    WebDriveFunctionality.I.UpdateSendToSpeechLiveSRToolbarTool();
                }

                FolderTreeController.ExpandWebDriveRootNode();

                bool newUseWebDrive = webDriveController.Settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false);

                // The client goes online only when the web drive is on now and either it was off
                // before or the account changed. Keeping it on with the same account does not
                // trigger a new refresh.
                if (newUseWebDrive && (!oldUseWebDrive || accountDataChanged))
                {
                    GoOnline();
                }

                // When the controller asks for it, the general settings dialog opens afterwards,
                // on the node chosen by whether the web drive is enabled.
                if (webDriveController.OpenDragonAndSpeechLive)
                {
                    enGeneralSettingsNode requestedGeneralSettingsNode = webDriveController.IsWebDriveEnabled ? enGeneralSettingsNode.gsnSpeechLiveSettings : enGeneralSettingsNode.gsnDragonSettings;

                    UserSettController.I.showGeneralSettingsDialog(requestedGeneralSettingsNode);
                }
            }
            finally
            {
                // Each unsubscription sits in its own try/catch, so a failure removing one handler
                // does not skip the others or the queue restart and scanner stop below.
                try
                {
                    webDriveController.ChangeAccountDialogDisplayed -= WebDriveSettings_ChangeAccountDialogDisplayed;
                }
                catch
                {
                    
                }

                try
                {
                    webDriveController.ChangeAccountDialogClosed -= WebDriveSettings_ChangeAccountDialogClosed;
                }
                catch
                {

                }

                try
                {
                    webDriveController.PreviewSwitchingOffWebDrive -= WebDriveSettings_PreviewSwitchingOffUploadQueue;
                }
                catch
                {

                }

                try
                {
                    webDriveController.PreviewChangingUser -= WebDriveSettings_PreviewSwitchingOffUploadQueue;
                }
                catch
                {

                }

                // The upload queue is restarted and the scanner stopped whatever happened during
                // the action, including exceptions.
                WebDriveQueueUploader.I.RestartUploadQueueIfNeeded();
                AccountScanner.I.StopIfRunning();
            }
        }

        /// <summary>
        /// Cancels the running upload after a warning whose default answer is No, and waits for it
        /// to finish. The returned flag tells the controller whether uploading actually exited.
        /// </summary>
        private static bool WebDriveSettings_PreviewSwitchingOffUploadQueue()
        {
            bool uploadingExited = WebDriveQueueUploader.I.CancelUploadAndWaitForExit(UploadQueueCancelOption.ShowWarningWithNoAsDefault);

            return uploadingExited;
        }

        /// <summary>
        /// Interrupts automatic synchronisation and waits for it before cancelling the upload. The
        /// synchronisation is resumed by the closed handler below once the dialog is gone.
        /// </summary>
        private static bool WebDriveSettings_ChangeAccountDialogDisplayed()
        {
            WebDriveAutoSynchronizator.I.InterruptSynchronizationAndWaitForExitIfRunning(true, null);

            bool uploadingExited = WebDriveQueueUploader.I.CancelUploadAndWaitForExit(UploadQueueCancelOption.ShowWarningWithNoAsDefault);

            return uploadingExited;
        }

        /// <summary>
        /// Resumes only when the synchronisation is marked as interrupted, so a synchronisation
        /// that was not running before the dialog is not started.
        /// </summary>
        private static void WebDriveSettings_ChangeAccountDialogClosed()
        {
            if (WebDriveAutoSynchronizator.I.IsInterrupted)
            {
                WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
            }
        }

        /// <summary>
        /// Refreshes web-drive folders in a WebDriveProcess. If the selected tree node maps to
        /// folder paths and the first one is a web-drive path, those folders are refreshed starting
        /// from the first. Otherwise a refresh without folders is started. Both cases use the same
        /// two true flags in RefreshFolderThreadParam.
        /// </summary>
        internal static void GoOnline()
        {
            Trace.LogEnter("FunctionalityHandlers", "GoOnline");

            FolderNodeBase selectedNode = FolderTreeController.SelectedFolderNode;

            if (selectedNode != null)
            {
                string[] relevantSELiveFolders = DetermineRelevantSELiveFolderPaths(selectedNode);

                // Only the first relevant path is checked to decide whether the folder-specific
                // refresh applies.
                if (relevantSELiveFolders.Length > 0 && ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(relevantSELiveFolders[0]))
                {
                    RefreshFolderThreadParam param = new RefreshFolderThreadParam(relevantSELiveFolders, true, true);

                    WebDriveProcess webDriveProc = new WebDriveProcess();
                    webDriveProc.Start(relevantSELiveFolders[0], RefreshWebDriveFolder, param);
                    // Returning here keeps the folder-less fallback refresh below from also being
                    // started.
                    return;
                }
            }

            RefreshFolderThreadParam newParam = new RefreshFolderThreadParam(null, true, true);

            WebDriveProcess noFolderWebDriveProc = new WebDriveProcess();
            noFolderWebDriveProc.Start(RefreshWebDriveFolder, newParam, false, true);
        }

        /// <summary>
        /// Offers account creation only to a Pro-level author whose client state is UnConfigured.
        /// Everyone else is sent to the web portal instead.
        /// </summary>
        internal static void ShowGoToSpeechLive()
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowGoToSpeechLive");

            bool showCreateAccount = ApplicationInfo.I.Level == ApplicationLevel.Pro && ApplicationInfo.I.Role == SpExec.Common.Environment.Role.Author;

            AggregatedClientState state = ObjectFactory.GetInstance<ClientStateController>().ClientState;

            if (showCreateAccount && state == AggregatedClientState.UnConfigured)
            {
                ShowCreateSpeechLiveAccountWizardAndStoreAccountIfNeeded(null);
            }
            else
            {
                // Process.Start with an address opens it in the shell's default handler; the
                // application does not wait for it.
                System.Diagnostics.Process.Start("https://www.dictation-portal.example/login/?logintype=logout");
            }
        }

        #endregion
    }
}
