/*
 * Implements the worklist's license and device commands: the license information window, dongle
 * license transfer through an external tool started with elevation, the update/consent dialog, the
 * system info, EULA and DPM dialogs, DPM downloads, starting external applications, purging, local
 * work sync and taking over dictations. Each handler is a static method that logs its entry
 * through Trace and hands the work to a singleton controller or helper such as UserSettController,
 * DPMController, FormManager or DPMAutoDownloadHelper. Most handlers show exceptions through
 * ErrorHelper or a message box rather than throwing. License choices are written straight into
 * UserSettController.QuickAccess, where later calls and logons read them back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.EULA;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal sealed partial class FunctionalityHandlers
    {
        /// <summary>
        /// Functionality - Show license info.
        /// </summary>
        internal static void showLicenseInfo()
        {
            Trace.LogEnter("FunctionalityHandlers", "showLicenseInfo");

            // The view model only raises these callbacks, and the handlers supply all the
            // behaviour, so each lambda below runs while the license window is still open.
            var licInfoWndVM = new LicInfoWindowVM();
            licInfoWndVM.ModifyProductKeyClicked = () =>
            {
                ShowLicensingWizard(UICommon.LicensingWizard.Enums.LicensingWizardPage.ModifyProductKeyPage, false);
                // The product key is read back after the wizard closes so the open window shows
                // any key the wizard just saved to the user settings.
                licInfoWndVM.ProductKey = UserSettController.QuickAccess.WL_ProductKey;
            };
            licInfoWndVM.ChangePasswordClicked = () =>
            {
                ShowLicensingWizard(UICommon.LicensingWizard.Enums.LicensingWizardPage.ChangePasswordPage, false);
            };
            licInfoWndVM.ChangeLicensingModeClicked = () =>
            {
                if (FormManager.MsgBox(WLStrings.MESSAGE_CONFIRM_CHANGE_LICENSING_MODE,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Switching mode stores DongleBased as the logon type and turns off auto
                    // logon, so the next logon has to go through the dongle path. The running
                    // session keeps its current mode, and the result message that follows tells
                    // the user so.
                    UserSettController.QuickAccess.WL_LogonType = SpeechExecLicenseType.DongleBased.ToString();
                    UserSettController.QuickAccess.WL_AutoLogon = false;

                    FormManager.MsgBox(WLStrings.MESSAGE_CHANGE_LICENSING_MODE_RESULT, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                }
            };
            licInfoWndVM.TurnOffAutoLoginClicked = () =>
            {
                if (FormManager.MsgBox(WLStrings.MESSAGE_CONFIRM_SWITCH_OFF_AUTO_LOGON,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Turning off auto logon also clears the stored password. The boolean result
                    // tells the view model whether the user confirmed, so it can update its own
                    // state only on Yes.
                    UserSettController.QuickAccess.WL_AutoLogon = false;
                    UserSettController.QuickAccess.WL_LogonPassword = "";
                    return true;
                }
                return false;
            };

            WndLicenseInfo wnd = new WndLicenseInfo(licInfoWndVM);
            // The window is shown modally, owned by the form currently on top, so the callbacks
            // above run on the UI thread while it is open.
            wnd.ShowDialog(FormManager.I.TopMostForm.Handle);
        }

        /// <summary>
        /// Asks the dongle license manager for the license ID that EntLicHelper reports as
        /// requestable. The cast requires EnterpriseLicensing to be a LicenseController, and any
        /// exception from the request reaches the caller.
        /// </summary>
        internal static void RequestLicense()
        {
            Trace.LogEnter("FunctionalityHandlers", "RequestLicense");
            try
            {
                ((LicenseController)PlayRecController.I.Dictation.EnterpriseLicensing).DongleLicenseManager.RequestLicense(EntLicHelper.GetRequestableLicenseId());
                DongleLicenseInformation info = ((LicenseController)PlayRecController.I.Dictation.EnterpriseLicensing).DongleLicenseManager.LicenseInformation;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Uploads or downloads the dongle license for the current product by running the smart key
        /// license tool with elevation, shows the outcome, and then requests the license again.
        /// isUpload picks the direction. download30DayLicense skips the confirmation prompt and is
        /// passed negated to the download availability check.
        /// </summary>
        internal static void TransferLicense(bool isUpload, bool download30DayLicense)
        {
            Trace.LogEnter("FunctionalityHandlers", "TransferLicense", "{0}, {1}", isUpload, download30DayLicense);

            // Holds the tool's result code. 1 means success and gets a message, 0 and 2 show
            // nothing, and int.MinValue marks an exception while starting the tool. No case
            // handles int.MinValue, so that failure is only logged.
            int status = 0;
            try
            {
                // The wait cursor is set here and reset in the outer finally, so it is restored on
                // every exit path, including the early returns.
                Cursor.Current = Cursors.WaitCursor;
                // The tool is looked for in the directory of the entry assembly, not the current
                // working directory.
                string pathToProgram = Assembly.GetEntryAssembly().Location;

                DongleLicenseManager dongleLicenseManager = ((LicenseController)PlayRecController.I.Dictation.EnterpriseLicensing).DongleLicenseManager;
                DongleLicenseId licenseId = EntLicHelper.GetRequestableLicenseId();
                string productNameParam = "";
                // Only these three license IDs map to a product name for the tool's command line.
                // Any other ID leaves the name empty, and the method then returns without starting
                // the tool or showing a message.
                switch (licenseId)
                {
                    case DongleLicenseId.ProdBase:
                        productNameParam = StringConstants.SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_PRODICTATE;
                        break;
                    case DongleLicenseId.TranscribeBase:
                        productNameParam = StringConstants.SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_PROTRANSCRIBE;
                        break;
                    case DongleLicenseId.PerpetualFull:
                        productNameParam = StringConstants.SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_TRANSCRIBE;
                        break;
                }
                if (string.IsNullOrEmpty(productNameParam)) { return; }

                string actionParam = isUpload ? StringConstants.SMARTKEYLICENSETOOL_PARAM_UPLOAD : StringConstants.SMARTKEYLICENSETOOL_PARAM_DOWNLOAD;
                // "en" stays as the language if reading the UI language from the common registry
                // settings throws. The empty catch keeps that failure from stopping the transfer.
                string uiLang = "en";
                try
                {
                    uiLang = SpeechExec.Common.SystemSettings.CommonRegistrySettings.CommonInstance.UILanguage;
                }
                catch { }

                // The availability check runs before any prompt. When no suitable dongle is
                // connected, the else branch shows an error naming the product instead of starting
                // the tool.
                bool isLicenseTransferPossible = isUpload ?
                    dongleLicenseManager.IsConnectedDongleAvailableForUpload(licenseId) :
                    dongleLicenseManager.IsConnectedDongleAvailableForDownload(licenseId, !download30DayLicense);

                if (isLicenseTransferPossible)
                {
                    if (!download30DayLicense)
                    {
                        // Only answering No cancels. The prompt is skipped entirely for a 30-day
                        // download.
                        if (FormManager.MsgBox(isUpload ? WLStrings.MESSAGE_CONFIRM_UPLOADING_SMART_KEY_LICENSE : WLStrings.MESSAGE_CONFIRM_DOWNLOADING_SMART_KEY_LICENSE,
                                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                    }
                    try
                    {
                        // The arguments are the quoted product name, the upload or download flag,
                        // the UI language and the hidden flag, in that order. For example, an
                        // upload with language "de" gives "\"<product>\" <upload> de <hidden>".
                        // The quotes keep a product name that contains spaces as one argument.
                        status = ObjectFactory.GetInstance<ProcessHelper>(true).StartElevated(
                            StringConstants.SMARTKEYLICENSETOOL_APP_NAME,
                            Path.GetDirectoryName(pathToProgram),
                            string.Format("{0} {1} {2} {3}",
                            "\"" + productNameParam + "\"", actionParam, uiLang, StringConstants.SMARTKEYLICENSETOOL_PARAM_HIDDEN),
                            5000);
                    }
                    catch (UserCanceledElevationException)
                    {
                        // When the user declines the elevation prompt, status becomes 2, which the
                        // switch below treats as silent.
                        status = 2;
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                        status = int.MinValue;
                    }
                    finally
                    {
                        // The result is reported in finally so the mapping runs once, whether the
                        // tool returned normally or one of the catches set status.
                        switch (status)
                        {
                            case 1:
                                FormManager.MsgBox(isUpload ? WLStrings.MESSAGE_INFO_LICENSE_HAS_BEEN_UPLOADED : WLStrings.MESSAGE_INFO_LICENSE_HAS_BEEN_DOWNLOADED,
                                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                break;
                            case 0:
                                // ignored for download 30dy, no error message to be shown 
                                break;
                            case 2:
                                // ignored for download, no error message to be shown 
                                break;
                        }
                    }

                    try
                    {
                        // The license is requested again after every attempt, whatever the tool
                        // returned. Only DongleBaseException is caught and shown with its
                        // localized text; any other exception goes to the caller after the cursor
                        // is reset.
                        FunctionalityHandlers.RequestLicense();
                    }
                    catch (DongleBaseException ex)
                    {
                        Trace.LogError(ex);
                        FormManager.MsgBoxError(ex.LocalizedMessage);
                        return;
                    }
                }
                else
                {
                    FormManager.MsgBoxError(string.Format(isUpload ? WLStrings.MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED : WLStrings.MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED,
                        dongleLicenseManager.ConvertLicenseIdToProperAppName(licenseId)));
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Builds a task dialog of command buttons. Site-licensed users also get an "update
        /// registration" entry, and every user gets a privacy policy entry and Cancel.
        /// </summary>
        internal static void ShowUpdateConsentAndPrivacyDialog()
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowUpdateConsentAndPrivacyDialog");

            using (global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog taskDlg = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {
                taskDlg.Title = WLStrings.TEXT_UPDATE_CONSENT_AND_PRIVACY;
                taskDlg.Icon = SystemIcons.Information;

                // buttonNumber is post-incremented, so the buttons get consecutive indexes. Under
                // site licensing, registration is 0, privacy 1 and Cancel 2. Otherwise privacy is
                // 0 and Cancel 1.
                int buttonNumber = 0;

                if (UserSettController.QuickAccess.WL_LogonType == SpeechExecLicenseType.SiteLicensed.ToString())
                {
                    taskDlg.SetButtonOptions(
                        buttonNumber++,
                        UICommon.Resources.UICommonStrings.TEXT_UPDATE_REGISTRATION_INFORMATION,
                        "",
                        "",
                        new Func<int>(() =>
                        {
                            // The registration wizard is given the product name for the current
                            // SE11 product type, together with the stored license login email and
                            // password and the proxy settings.
                            ProductType productType = UserSettController.I.CurrentProductType;
                            ProductName productName = ExistingVersionsOfProducts.I.GetProductNameForSE11ProductType(productType);

                            var creds = GetLicenseLoginCredentials();

                            var viewModel = new UICommon.LicensingWizard.ViewModels.UpdateRegistrationVM(
                                new UICommon.LicensingWizard.Data.UpdateRegistrationStartupData
                                {
                                    ProductName = productName,
                                    LoginEmail = creds.Item1,
                                    LoginPassword = creds.Item2,
                                    ProxySettings = UserSettController.QuickAccess.WL_Proxy_Settings
                                });

                            // The dialog's nullable result is turned into the button's return
                            // value: true gives 1, and false or null gives 0.
                            return ObjectFactory.GetInstance<NewLic.Interfaces.IDialogDisplayer>(false)
                                                .ShowDialog<UICommon.LicensingWizard.Windows.LicensingWizardWindow>(viewModel) == true ? 1 : 0;
                        }), true);
                }

                taskDlg.SetButtonOptions(
                    buttonNumber++,
                    WLStrings.TEXT_PRIVACY_POLICY,
                    "",
                    "",
                    new Func<int>(() =>
                    {
                        // Opens the privacy policy web page through ProcessHelper and always
                        // returns 1, whether or not the page opened.
                        new ProcessHelper().Start("https://www.vendor.example/nav/privacy-policy/");
                        return 1;
                    }), true);

                taskDlg.SetButtonOptions(
                    buttonNumber++,
                    WLStrings.TEXT_CANCEL,
                    "",
                    (int)DialogResult.Cancel,
                    null);
                
                taskDlg.IsCancelable = true;
                taskDlg.Message = "";
                taskDlg.ShowDialog(FormManager.I.TopMostForm);
            }
        }

        /// <summary>
        /// Fills a mail template with the registration data from the user demographics file plus
        /// license details, and sends it with MailManager. Each template key matches a field name
        /// of the registration info.
        /// </summary>
        private static void SendMailAboutPrivacyAndConsentChange(ProductInfo product, string subject, string bodyTemplate)
        {
            Trace.LogEnter("FunctionalityHandlers", "SendMailAboutPrivacyAndConsentChange");

            EULAProductInfo registrationInfo = new UserDemographicsHelper().ReadUserDemographicsFile();

            // Looks up one registration field and normalizes it. Industry codes become their
            // display text, the state prefix is cut off, and a missing or empty value becomes the
            // "not specified" placeholder.
            Func<string, string> getStringRegistrationValue = (string fieldName) =>
            {
                string regInfoValue = registrationInfo.RegInfo.GetValueIfExist(fieldName);

                if (fieldName == "IndustryCode")
                {
                    // SingleOrDefault matches the stored code against the industry list's values.
                    // No match keeps the raw code, and more than one match throws, since LINQ's
                    // SingleOrDefault allows at most one.
                    var neededIndustry = SpExec.Property.UI.UserProperty.UserDemographicsConstants.Industries
                                                .SingleOrDefault(x => (string)x.Value == regInfoValue);

                    if (neededIndustry != null)
                    {
                        regInfoValue = neededIndustry.DisplayValue;
                    }
                }
                else if (fieldName == "StateProvince")
                {
                    try
                    {
                        // Keeps the text after the first underscore. For example, "CA_Ontario" has
                        // IndexOf 2, so Substring(3) gives "Ontario". With no underscore IndexOf
                        // is -1 and Substring(0) returns the whole value. A null value throws, and
                        // the error is logged with the value left null.
                        regInfoValue = regInfoValue.Substring(regInfoValue.IndexOf('_') + 1);
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                    }
                }

                // Runs after the field-specific handling, so a null left by a failed state lookup
                // also ends up as the placeholder.
                if (string.IsNullOrEmpty(regInfoValue)) { return WLStrings.TEXT_EMAIL_PLACEHOLDER_NOT_SPECIFIED; }
                return regInfoValue;
            };

            Dictionary<string, string> mailContext = new Dictionary<string, string>()
            {
                { "Email", getStringRegistrationValue("Email") },
                { "FirstName", getStringRegistrationValue("FirstName") },
                { "LastName", getStringRegistrationValue("LastName") },
                { "Company", getStringRegistrationValue("Company") },
                { "IndustryCode", getStringRegistrationValue("IndustryCode") },
                { "PhoneNr", getStringRegistrationValue("PhoneNr") },
                { "Address", getStringRegistrationValue("Address") },
                { "City", getStringRegistrationValue("City") },
                { "ZipCode", getStringRegistrationValue("ZipCode") },
                { "StateProvince", getStringRegistrationValue("StateProvince") },
                { "PlaceOfPurchase", getStringRegistrationValue("PlaceOfPurchase") },
                { "LicenseID", GetFulfillmentIDWithFallbackValue(product) },
                { "ProductKey", product.ProductKey.Key },
                { "Operation", registrationInfo.AcceptAdvertisements ? WLStrings.TEXT_GIVE : WLStrings.TEXT_WITHDRAW }
            };

            MailManager mailManager = new MailManager();
            mailManager.SendMailWithTemplate("info@vendor.example",
                                             subject,
                                             bodyTemplate,
                                             mailContext);
        }

        /// <summary>
        /// Returns the product's fulfillment ID, or the "not specified" placeholder when the
        /// product is null or the ID is null, empty or only whitespace. The fallback is written to
        /// the trace log.
        /// </summary>
        private static string GetFulfillmentIDWithFallbackValue(ProductInfo productInfo)
        {
            Trace.LogEnter("FunctionalityHandlers", "GetFulfillmentIDWithFallbackValue");

            if (productInfo == null || string.IsNullOrWhiteSpace(productInfo.FulfillmentID))
            {
                string message = WLStrings.TEXT_EMAIL_PLACEHOLDER_NOT_SPECIFIED;
                Trace.Log("FulfilmentID fallback occured, returning: " + message);

                return message;
            }

            return productInfo.FulfillmentID;
        }

        /// <summary>
        /// Functionality - Show computer configurations.
        /// </summary>
        internal static void showSystemInfoDialog()
        {
            Trace.LogEnter("FunctionalityHandlers", "showSystemInfoDialog");

            // TestPlugins fills the list with the delivery plugins' LogItem results. Without a
            // DeliveryController the list stays empty and the summary opens with no items.
            var arrayList = new System.Collections.ArrayList();
            if (DeliveryController.I != null)
            {
                DeliveryController.I.TestPlugins(arrayList);
            }
            using (FrmSummary optForm = new FrmSummary())
            {
                foreach (LogItem info in arrayList)
                {
                    // Null items and items without a name are skipped.
                    if (info != null && !string.IsNullOrEmpty(info.ItemName))
                    {
                        // show not info about SimpleMAPI for Transcriptionist
                        if (info.ItemName.Trim().ToLower() == WLStrings.DELIVERY_SIMPLE_MAPI.Trim().ToLower() && RoleInfo.IsTranscriptionist)
                        { continue; }
                        optForm.AddLogItem(info);
                    }
                }
                optForm.Text = WLStrings.FORM_TITLE_SYSTEM_INFO;
                optForm.ShowDialog(WorklistMainClass.I.MainForm);
            }
        }

        internal static void ShowEULA()
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowEULA");
            // The EULA is shown with the role-specific title, owned by the form that is currently
            // on top.
            EulaController eulaGlobalViewer = new EulaController(WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
            eulaGlobalViewer.ShowEULAWindow(FormManager.I.TopMostForm.Handle, true);
        }

        /// <summary>
        /// Show DPM advanced and wizard dialogs
        /// </summary>
        /// <param name="bShowWizard"></param>
        private static void showDPMSettDlg(bool bShowWizard)
        {
            Trace.LogEnter("FunctionalityHandlers", "showDPMSettDlg", "{0}", bShowWizard);
            // Without a page argument, the advanced settings dialog opens on its general settings
            // page.
            showDPMSettDlg(bShowWizard, UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage.GeneralSettingsPage);
        }

        private static void showDPMSettDlg(bool bShowWizard, UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage advSettPage)
        {
            Trace.LogEnter("FunctionalityHandlers", "showDPMSettDlg", "{0}", bShowWizard);
            try
            {
                // The wait cursor is set on the main worklist form and put back in finally, even
                // if the dialog throws.
                FunctionalityHandlers.WLMainForm.Cursor = Cursors.WaitCursor;
                DPMController.I.showSettingsDialog(bShowWizard, advSettPage);
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
            finally
            {
                // A forced garbage collection runs after the settings dialog closes, whether it
                // succeeded or failed.
                WorklistMainClass.forceGC(true);
                FunctionalityHandlers.WLMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the advanced DPM settings directly on the download settings page, never the
        /// wizard.
        /// </summary>
        internal static void showDPMAdvSettingsDownloadSettingsPage()
        {
            Trace.LogEnter("FunctionalityHandlers", "showDPMAdvSettingsDownloadSettingsPage");
            showDPMSettDlg(false, UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage.DownloadSettingsPage);
        }

        /// <summary>
        /// Show DPM advanced settings dialog (from toolbar)
        /// </summary>
        internal static void showDPMAdvSettings()
        {
            Trace.LogEnter("FunctionalityHandlers", "showDPMAdvSettings");
            showDPMSettDlg(false);
        }

        /// <summary>
        /// Show DPM wizard from toolbar
        /// </summary>
        internal static void showDPMWizard()
        {
            Trace.LogEnter("FunctionalityHandlers", "showDPMWizard");
            showDPMSettDlg(true);
        }

        /// <summary>
        /// Do manual DPM download
        /// </summary>
        internal static void performDPMManualDownload()
        {
            Trace.LogEnter("FunctionalityHandlers", "performDPMManualDownload");
            performDPMDownload(true);
        }

        /// <summary>
        /// Do auto DPM download
        /// </summary>
        internal static void performDPMAutoDownload()
        {
            Trace.LogEnter("FunctionalityHandlers", "performDPMAutoDownload");
            performDPMDownload(false);
        }

        /// <summary>
        /// Do DPM download
        /// </summary>
        /// <param name="bForcedDownload"></param>
        private static void performDPMDownload(bool bForcedDownload)
        {
            Trace.LogEnter("FunctionalityHandlers", "performDPMDownload", "{0}", bForcedDownload);
            // CurrentlyOpenFormTypes is a flag set, and each test masks one flag. While the DPM
            // source training info window or the FlexNet license window is open, the download is
            // skipped silently.
            if (((FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.DpmSourceTrainingInfo) == OpenFormTypes.DpmSourceTrainingInfo) ||
                ((FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.FlexNetLicenseWindow) == OpenFormTypes.FlexNetLicenseWindow))
            {
                return;
            }
            try
            {
                FormManager.I.TopMostForm.FormCursor = Cursors.WaitCursor;
                // A forced download runs the manual path. Otherwise an automatic download of type
                // FromDPM is started.
                if (bForcedDownload)
                {
                    DPMAutoDownloadHelper.I.performDPMManualDownload();
                }
                else
                {
                    DPMAutoDownloadHelper.I.performDPMAutoDownload(enDPMDownloadType.FromDPM);
                }
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
            finally
            {
                // The cursor is reset on whichever form is on top at that moment, which need not
                // be the form that got the wait cursor.
                FormManager.I.TopMostForm.FormCursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Start external application
        /// </summary>
        internal static void startExternalApplication(SettingID enablingSettID, SettingID appPathSettID, SettingID appCmdLineSettID)
        {
            Trace.LogEnter("FunctionalityHandlers", "startExternalApplication");

            // Nothing starts unless the enabling setting is true. The path is trimmed, but the
            // command-line text is passed on exactly as stored.
            if (UserSettController.I.getBoolItem(enablingSettID).BoolValue)
            {
                string appFileName = ((SettingItemBase)UserSettController.I.getStringItem(appPathSettID)).Value.Trim();
                string commandLineParams = ((SettingItemBase)UserSettController.I.getStringItem(appCmdLineSettID)).Value;

                startExternalApplication(appFileName, commandLineParams);
            }
        }

        /// <summary>
        /// Start external application
        /// </summary>
        internal static void startExternalApplication(string appFileName, string commandLineParams)
        {
            // An empty or null path is ignored without any message.
            if (!string.IsNullOrEmpty(appFileName))
            {
                Trace.Log(string.Format("startExternalApplication: {0} [{1}]", appFileName, commandLineParams));
                System.Diagnostics.Process extAppProcess = new System.Diagnostics.Process();

                extAppProcess.StartInfo.FileName = appFileName;
                extAppProcess.StartInfo.Arguments = commandLineParams;
                // Shell execute lets the path be a program or a document opened by its associated
                // application. With ErrorDialog set, Windows shows its own error box, owned by the
                // main form, when the start fails.
                extAppProcess.StartInfo.UseShellExecute = true;
                extAppProcess.StartInfo.ErrorDialog = true;
                extAppProcess.StartInfo.ErrorDialogParentHandle = WorklistMainClass.I.MainForm.Handle;
                try
                {
                    // Exceptions from Start are swallowed, so a failed launch never reaches the
                    // caller. Disposing the Process object afterwards releases the handle but
                    // leaves the started application running.
                    extAppProcess.Start();
                }
                catch
                {
                }
                finally
                {
                    extAppProcess.Dispose();
                }
            }
        }
 
        /// <summary>
        /// Transfer settings to DPM
        /// </summary>
        internal static void transferSettingsToDPM()
        {
            Trace.LogEnter("FunctionalityHandlers", "transferSettingsToDPM");
            try
            {
                // Any error from copying the settings to the device is shown to the user instead
                // of being thrown.
                DPMController.I.transferSettingsToDPM();
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Transfer settings from DPM
        /// </summary>
        internal static void transferSettingsFromDPM()
        {
            Trace.LogEnter("FunctionalityHandlers", "transferSettingsFromDPM");
            try
            {
                // Any error from reading the settings back from the device is shown to the user
                // instead of being thrown.
                DPMController.I.transferSettingsFromDPM();
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
        }
 
        /// <summary>
        /// Import DPM settings
        /// </summary>
        internal static void importDPMSettings()
        {
            Trace.LogEnter("FunctionalityHandlers", "importDPMSettings");
            // Import only runs when exactly one DPM is connected. The two messages passed in are
            // the ones for no connected device and for too many devices.
            if ((DPMController.I != null) && DPMController.I.isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE,
                                                                                   WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                DPMController.I.importDPMSettingsFromFile();
            }
        }

        /// <summary>
        /// Export DPM settings
        /// </summary>
        internal static void exportDPMSettings()
        {
            Trace.LogEnter("FunctionalityHandlers", "exportDPMSettings");
            // Export has the same rule: exactly one connected DPM, or one of the two passed
            // messages.
            if ((DPMController.I != null) && DPMController.I.isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE,
                                                                                   WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                DPMController.I.exportDPMSettingsToFile();
            }
        }

        /// <summary>
        /// Perform purging acc. to previously chosen options.
        /// </summary>
        internal static void performAutoPurge()
        {
            Trace.LogEnter("FunctionalityHandlers", "performAutoPurge");
            try
            {
                // With purging disabled nothing happens. With common settings and "all folders"
                // off, nothing is purged either.
                if (UserSettController.QuickAccess.WL_PurgingEnabled)
                {
                    if (UserSettController.QuickAccess.WL_PurgeByCommonSetts)
                    {
                        if (UserSettController.QuickAccess.WL_PurgingAllFoldersEnable)
                        {
                            // The common-settings branch passes the same three values for both
                            // parameter groups. The per-folder branch below fills those groups
                            // from separate archive and backup settings.
                            PurgeHelper.startPurge(UserSettController.QuickAccess.WL_PurgingAllFoldersEnable, 
                                                   UserSettController.QuickAccess.WL_PurgingDays, 
                                                   UserSettController.QuickAccess.WL_DoNotPurgeAttachedDocuments,
                                                   UserSettController.QuickAccess.WL_PurgingAllFoldersEnable, 
                                                   UserSettController.QuickAccess.WL_PurgingDays, 
                                                   UserSettController.QuickAccess.WL_DoNotPurgeAttachedDocuments);
                        }
                    }
                    else
                    {
                        PurgeHelper.startPurge(UserSettController.QuickAccess.WL_PurgeArchiveFolder, 
                                               UserSettController.QuickAccess.WL_PurgeArchiveDays, 
                                               UserSettController.QuickAccess.WL_PurgeArchiveKeepDocs,
                                               UserSettController.QuickAccess.WL_PurgeBackupFolder, 
                                               UserSettController.QuickAccess.WL_PurgeBackupDays, 
                                               UserSettController.QuickAccess.WL_PurgeBackupKeepDocs);
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
        }
 
        /// <summary>
        /// Do synchronization between network nad local work folders
        /// </summary>
        internal static void performLocalWorkSynchronize()
        {
            Trace.LogEnter("FunctionalityHandlers", "performLocalWorkSynchronize");
            try
            {
                // The folder choice dialog is always shown. Errors from synchronizing are shown to
                // the user instead of being thrown.
                LocalWorkSyncHelper.Synchronize(SynchronizationType.AlwaysShowFolderChoosingDialog);
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc);
            }
        }

        internal static void performTakeOverDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "performTakeOverDictation");
            // Uses the same unarchive helper as the recall command, with the flag false.
            // PerformRecallFromTS passes true.
            DictUnarchiveHelper.TakeOverDictation(false);
        }

        internal static void PerformRecallFromTS()
        {
            Trace.LogEnter("FunctionalityHandlers", "PerformRecallFromTS");
            DictUnarchiveHelper.TakeOverDictation(true);
        }
    }
}
