/*
 * Asks the cloud profile service whether the subscription is expiring and shows the answer as a
 * modal notice. QuerySpeechLiveExpirationInfo builds a request carrying the licensed user's
 * credentials, product key, level and UI language, sends it, and caches the server's message in a
 * static field. ShowSpeechLiveExpirationWarning must run after that query, because it reads the
 * cached message and picks a warning or a removal popup. A removal answer also sets a user setting
 * that hides the subscription UI, which makes every later query return early. The popup's result
 * can open the service's web app or turn off future periodic warnings.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.SpeechLiveExpirationPopup;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.Core.UI.Wpf.Windows;
using SpExec.WebDrive.Client.Activation.ClientSettings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    internal class AppMessagesHelper
    {
        /// <summary>
        /// The server names the kind of notice in the message's button link field, and the code
        /// compares it with these values ignoring case.
        /// </summary>
        private const string SpeechLiveExpirationPeriodic = "periodic";
        private const string SpeechLiveExpirationRemoval = "removal";

        /// <summary>
        /// Shared by the query and show methods. It is null until a query reaches the server, and
        /// each query that gets that far overwrites it, possibly with null.
        /// </summary>
        private static AppMessages _speechLiveExpirationInfo;

        internal static AppMessagesData GetAppMessagesRequestData(AppMessagesRequestType appMessagesRequestType)
        {
            Trace.LogEnterC("", "", "GetAppMessagesRequestData");
            // The same Guid is sent as the request's CRI and passed to the password encryption
            // call, which ties the encrypted password to this one request.
            var transactionID = Guid.NewGuid();
            var profileInfo = FunctionalityHandlers.GetLicenseLoginCredentials();
            // An empty or null password is sent as an empty string and is not encrypted. Level1
            // maps to "Basic" and every other level maps to "Pro". The expiration fields carry
            // zero and the current UTC time, and the real expiration date is read back from the
            // response caption.
            var appMessagesData = new AppMessagesData
            {
                CRI = transactionID,
                ProfileEmail = profileInfo.Item1,
                PasswordBase64 = !string.IsNullOrEmpty(profileInfo.Item2) ?
                                    Encryption.I.EncryptStringAndEncodeInBase64(profileInfo.Item2, transactionID.ToString()) : "",
                ProductKey = UserSettController.QuickAccess.WL_ProductKey,
                IsTrial = false,
                DaysBeforeExpiration = 0,
                ApplicationLevel = SpExec.Common.Environment.ApplicationInfo.I.Level == SpExec.Common.Environment.ApplicationLevel.Standard ? "Basic" : "Pro",
                ClientApplicationInformation = new ClientApplicationInformation
                {
                    ExpirationDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                    NrOfDaysTilExpiration = 0,
                    ApplicationName = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    CurrentUILanguageCode = CommonLanguageSettings.StoredUILanguageCode.ToUpper()
                }
            };
            // Only these two request types set a flag. Any other type leaves both flags false, and
            // the expiration request also marks the request as a trial.
            switch (appMessagesRequestType)
            {
                case AppMessagesRequestType.PartnerInfo:
                    appMessagesData.IsRequestingPartnerInfo = true;
                    break;
                case AppMessagesRequestType.SpeechLiveExpirationDate:
                    appMessagesData.IsRequestingSpeechLiveExpirationDate = true;
                    appMessagesData.IsTrial = true;
                    break;
            }
            return appMessagesData;
        }

        internal static void QuerySpeechLiveExpirationInfo()
        {
            Trace.LogEnterC("", "", "QuerySpeechLiveExpirationInfo");
            try
            {
                // -1 means no subscription. It stays -1 when the stored settings fail to load or
                // have no subscription id.
                int subscriptionId = -1;
                var webDriveSettingsData = WebDriveFunctionality.I.LoadWebDriveSettings(UserSettController.I.getStringItem(SettingIDs.WebDrive_Settings).Value);
                if (webDriveSettingsData != null)
                {
                    subscriptionId = webDriveSettingsData.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", -1);
                }
                // The query goes ahead only in Csv2 licensing mode or when a subscription id is
                // present.
                if (LicensingSettings.StoredLicensingMode != SpeechExecLicenseType.SpeechLive && subscriptionId == -1)
                {
                    return;
                }
                // Once a removal notice has hidden the UI, no further queries are made.
                if (UserSettController.QuickAccess.WL_SpeechLive_UI_Hidden)
                {
                    return;
                }
                var appMessagesData = GetAppMessagesRequestData(AppMessagesRequestType.SpeechLiveExpirationDate);
                var appMessagesResponse = ObjectFactory.GetInstance<SpeechProfileServiceHelper>();
                var appMessagesResponseResult = appMessagesResponse.GetAppMessages(appMessagesData);
                // Blocks the calling thread until the service answers. A failed task throws here,
                // and the catch below only logs it.
                appMessagesResponseResult.Wait();
                _speechLiveExpirationInfo = appMessagesResponseResult?.Result?.MessageJSONPlaceHoldersReplacedByServer;

                if (_speechLiveExpirationInfo == null) return;
                // A removal link hides the UI for later runs, but the message stays cached, so the
                // removal popup can still be shown once in this session.
                if (StringHelper.compare(_speechLiveExpirationInfo.button?.link, SpeechLiveExpirationRemoval, true))
                
                    UserSettController.QuickAccess.WL_SpeechLive_UI_Hidden = true;
            }
            catch (Exception e)
            {
                Trace.LogErrorC(e, "QuerySpeechLiveExpirationInfo");
            }
        }

        internal static void ShowSpeechLiveExpirationWarning()
        {
            Trace.LogEnterC("", "", "ShowSpeechLiveExpirationWarning");
            try
            {
                // Nothing is shown when no query reached the server or the server returned no
                // message.
                if (_speechLiveExpirationInfo == null) return;
                // The caption must hold a parseable date. If it is missing or malformed, Parse
                // throws, the error is logged and no popup appears.
                var expirationDate = DateTime.Parse(_speechLiveExpirationInfo.button?.caption);
                // Only periodic warnings honour do-not-show-again. Every other link value, removal
                // included, always shows the removal popup.
                if (StringHelper.compare(_speechLiveExpirationInfo.button?.link, SpeechLiveExpirationPeriodic, true))
                {
                    if (!UserSettController.QuickAccess.WL_SpeechLive_Warning_DoNotShowAgain)
                        ShowPopup(SpeechLiveExpirationType.Warning, _speechLiveExpirationInfo?.subject, _speechLiveExpirationInfo?.body, expirationDate);
                }
                else
                {
                    ShowPopup(SpeechLiveExpirationType.Removal, _speechLiveExpirationInfo?.subject, _speechLiveExpirationInfo?.body, expirationDate);
                }
            }
            catch (Exception e)
            {
                Trace.LogErrorC(e, "ShowSpeechLiveExpirationWarning");
            }
            // Pumps pending window messages after the popup is handled. It is skipped when the
            // early return above fires.
            Application.DoEvents(); // Event removes vmStores (SPCHX-868)
        }

        private static void ShowPopup(SpeechLiveExpirationType expirationDialogType, string popupTitle, string popupText, DateTime expirationDate)
        {
            Trace.LogEnterC("", "", "ShowPopup");
            var culture = Zentevik.GALNENIA.SpeechExec.Common.Resources.CultureInfoManager.CurrentSpeechExecCultureInfo;
            // Formats the date with the current long date pattern and then strips the weekday name
            // and the commas and spaces at either end. A pattern that starts with the weekday and
            // a comma therefore leaves only day, month and year.
            var dayDateMonthYearFormat = expirationDate
                                            .ToString(culture.DateTimeFormat.LongDatePattern, culture)
                                            .Replace(culture.DateTimeFormat.GetDayName(expirationDate.DayOfWeek), "")
                                            .Trim(", ".ToCharArray());
            var viewModel = new SpeechLiveExpirationVM(
                expirationDialogType,
                popupTitle,
                popupText,
                dayDateMonthYearFormat
                );
            WndBase window = new SpeechLiveExpirationWindow
            {
                DataContext = viewModel
            };
            // Modal and owned by the top-most form, so the code below runs only after the window
            // closes.
            window.ShowDialog(FormManager.I.TopMostForm.Handle);
            // OK needs no action. DoNotShowAgain stores the flag that the periodic branch checks
            // before showing a warning.
            switch (viewModel.Result)
            {
                case SpeechLiveExpirationResult.VisitWebSite:
                    // Opens the service's web app address with the default shell handler.
                    System.Diagnostics.Process.Start("https://www.speechlive.com/app");
                    break;
                case SpeechLiveExpirationResult.OK:
                    break;
                case SpeechLiveExpirationResult.DoNotShowAgain:
                    UserSettController.QuickAccess.WL_SpeechLive_Warning_DoNotShowAgain = true;
                    break;
            }
        }

    }
}
