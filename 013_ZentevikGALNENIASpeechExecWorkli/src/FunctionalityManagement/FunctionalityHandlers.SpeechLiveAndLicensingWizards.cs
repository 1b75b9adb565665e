/*
 * Shows the teaser, account-creation and licensing wizard dialogs, then applies what the user
 * chose to user settings, licensing state and web drive credentials. ShowSpeechLiveOrSRTeaser
 * opens a modal teaser and acts on its result once it closes: it opens another wizard, launches a
 * web page in the browser, or stores the do-not-show-again preference. For a Pro author
 * installation, the create-account choice instead opens the account wizard from inside the
 * teaser's close callback. A created account is added to the web drive settings only while the
 * client is in online or offline mode. ShowLicensingWizard builds startup data from stored
 * settings and the product record, wires callbacks into the wizard view model and shows it through
 * the dialog displayer; on success it writes the license type, product key and auto-logon flag
 * back to settings.
 */
using System;
using System.Windows.Forms;
using SpExec.Common.Environment;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Controllers;
using Zentevik.GALNENIA.SpeechExec.Analytics;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal sealed partial class FunctionalityHandlers
    {
        /// <summary>
        /// Pairs a cancel flag with a flag saying whether the read-only state was removed; a
        /// default instance has both set to false.
        /// </summary>
        internal struct RemoveReadOnlyResult
        {
            internal bool UserCanceled;
            internal bool ReadOnlyRemoved;
        }

        internal static void ShowSpeechLiveOrSRTeaser(UICommon.Windows.Teaser.TeaserType teaserType, bool displayDoNotShowAgain)
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowSpeechLiveOrSRTeaser");

            // Computed once, before the window is shown, and captured by the close callback below,
            // so the callback and the switch after ShowDialog use the same value.
            bool isProDictate = ApplicationInfo.I.Level == ApplicationLevel.Pro &&
                ApplicationInfo.I.Role == Role.Author;

            UICommon.Windows.Teaser.TeaserWindow win = new UICommon.Windows.Teaser.TeaserWindow();
            UICommon.Windows.Teaser.TeaserViewModel vm = new UICommon.Windows.Teaser.TeaserViewModel(teaserType, displayDoNotShowAgain);

            // The view model calls this with the chosen result. For a Pro author who picks
            // CreateSpeechLive, the teaser is left open here and becomes the owner of the account
            // wizard, whose own close handler then closes the teaser.
            vm.Close = res =>
            {
                if (isProDictate && res == UICommon.Windows.Teaser.TeaserResult.CreateSpeechLive)
                {
                    ShowCreateSpeechLiveAccountWizardAndStoreAccountIfNeeded(win);
                }
                else
                {
                    win.Close();
                }
            };

            win.DataContext = vm;

            // Blocks until the teaser closes, owned by the current top-most form; only then is
            // vm.TeaserResult read.
            win.ShowDialog(FormManager.I.TopMostForm.Handle);

            // Results not listed here do nothing after the teaser closes.
            switch (vm.TeaserResult)
            {
                case UICommon.Windows.Teaser.TeaserResult.Neither:
                    ShowSpeechLiveWizard(false);
                    break;

                case UICommon.Windows.Teaser.TeaserResult.CreateSpeechLive:
                    // A Pro author already went through the account wizard in the close callback,
                    // so only other installations open the registration page in the default
                    // browser.
                    if (!isProDictate)
                    {
                        System.Diagnostics.Process.Start("https://www.speechlive.example/registration/?try=1&tx_speechexecpayment_pi1[productType]=abp&speechexec=1");
                    }
                    break;

                case UICommon.Windows.Teaser.TeaserResult.TryNow:
                    System.Diagnostics.Process.Start("https://www.vendor.example/no_cache/products/speech-recognition/?ipredir=1");
                    break;

                case UICommon.Windows.Teaser.TeaserResult.BuyNow:
                    System.Diagnostics.Process.Start("https://www.vendor.example/support/where-to-buy/?ipredir=1#prodId=746&filter=1");
                    break;

                case UICommon.Windows.Teaser.TeaserResult.DoNotShowAgain:
                    // Persists the opt-out locally so later calls can skip the teaser.
                    UICommon.UserSettings.LocalPreferencesManager.I.StoredDoNotShowTeasersSwitchedOn();
                    break;
            }
        }


        /// <summary>
        /// Any outcome goes to StoreCreatedSpeechLiveAccount, which ignores a null result when no
        /// account was created.
        /// </summary>
        private static void ShowCreateSpeechLiveAccountWizardAndStoreAccountIfNeeded(UICommon.Windows.Teaser.TeaserWindow teaserWindowAsParent)
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowCreateSpeechLiveAccountWizardAndStoreAccountIfNeeded");

            UICommon.Windows.CreateAccountWizard.Data.CreateSpeechLiveAccountResult createdSpeechLiveAccount =
                ShowCreateSpeechLiveAccountWizard(teaserWindowAsParent);

            StoreCreatedSpeechLiveAccount(createdSpeechLiveAccount);
        }

        private static UICommon.Windows.CreateAccountWizard.Data.CreateSpeechLiveAccountResult ShowCreateSpeechLiveAccountWizard(
            UICommon.Windows.Teaser.TeaserWindow teaserWindowAsParent)
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowCreateSpeechLiveAccountWizard");

            UICommon.Windows.CreateAccountWizard.CreateAccountWindow win = new UICommon.Windows.CreateAccountWizard.CreateAccountWindow();

            // Only when a teaser owns the wizard; the licensing wizard passes null and skips this
            // shrinking step.
            if (teaserWindowAsParent != null)
            {
                win.ContentRendered += (s, e) =>
                {
                    teaserWindowAsParent.Width = 1; // small trick to do it here, otherwise it won't close
                    teaserWindowAsParent.Height = 1; // small trick to do it here, otherwise it won't close
                };
            }

            // The registration info read from the demographics file is handed to the wizard view
            // model along with the broker address.
            EULAProductInfo euleInfo = new UserDemographicsHelper().ReadUserDemographicsFile();

            UICommon.Windows.CreateAccountWizard.CreateAccountVM vm = new UICommon.Windows.CreateAccountWizard.CreateAccountVM(
                AzureController.BrokerServerAddress, FormManager.I.TopMostForm, euleInfo.RegInfo);
            // Closes the wizard and, if present, the teaser as well, so the teaser's own
            // ShowDialog in ShowSpeechLiveOrSRTeaser also returns.
            vm.Close = () =>
            {
                win.Close();
                teaserWindowAsParent?.Close();
            };

            win.DataContext = vm;

            // The owner is the teaser when one is given, otherwise the top-most application form.
            win.ShowDialog(teaserWindowAsParent != null ? teaserWindowAsParent.Handle : FormManager.I.TopMostForm.Handle);

            // Null when the wizard closed without creating an account; both callers check for
            // that.
            return vm.CreatedAccount;
        }

        private static void StoreCreatedSpeechLiveAccount(UICommon.Windows.CreateAccountWizard.Data.CreateSpeechLiveAccountResult createdSpeechLiveAccount)
        {
            Trace.LogEnter("FunctionalityHandlers", "StoreCreatedSpeechLiveAccount");

            // Null means no account was created, so there is nothing to store.
            if (createdSpeechLiveAccount == null)
                return;

            try
            {
                // The wait cursor is put back to default in finally, even when storing throws.
                WorklistMainClass.I.MainForm.Cursor = Cursors.WaitCursor;

                AggregatedClientState aggregatedWebDriveClientState = ObjectFactory.GetInstance<ClientStateController>().ClientState;
                // Credentials are added only in online or offline mode; in any other client state
                // the created account is not stored.
                if ((aggregatedWebDriveClientState == AggregatedClientState.InOnlineMode) ||
                    (aggregatedWebDriveClientState == AggregatedClientState.InOfflineMode))
                {
                    // Background synchronization is stopped before the credentials and settings
                    // change underneath it.
                    WebDriveAutoSynchronizator.I.InterruptSynchronizationAndWaitForExitIfRunning();

                    WebDriveSettingsController webDriveController = ObjectFactory.GetInstance<WebDriveSettingsController>();
                    int serverId = createdSpeechLiveAccount.AccountID;
                    string email = createdSpeechLiveAccount.Email;
                    // The password is encrypted once, and the same encrypted string goes to both
                    // AddUserCredentials and UpdateSettingsSilently.
                    string password = Encryption.I.EncryptString(createdSpeechLiveAccount.Password);
                    webDriveController.AddUserCredentials(serverId, email, password);
                    ApplyNewWebDriveSettings(() =>
                    {
                        webDriveController.UpdateSettingsSilently(serverId, email, password);
                    });
                }
            }
            catch (Exception exc)
            {
                // Failures are reported to the user rather than thrown to the caller.
                ErrorHelper.ShowErrorMessage(exc);
            }
            finally
            {
                WorklistMainClass.I.MainForm.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true when the wizard is confirmed, or when it is cancelled while a stored trial
        /// licence is still running; otherwise returns false.
        /// </summary>
        internal static bool ShowLicensingWizard(UICommon.LicensingWizard.Enums.LicensingWizardPage startPage, bool updateStoredLicensingModeAfter = false)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(ShowLicensingWizard));

            ProductType productType = UserSettController.I.CurrentProductType;
            ProductName productName = ExistingVersionsOfProducts.I.GetProductNameForSE11ProductType(productType);

            string productKey = UserSettController.QuickAccess.WL_ProductKey;
            // A stored key that does not validate for the current product name is replaced by an
            // empty string, so neither the product nor the wizard starts with an invalid key.
            if (!new ProductKey(productKey).IsValidForProduct(productName, false).Equals(ProductKeyValidationResult.Valid))
            {
                productKey = "";
            }

            // May be null; when it is, the product-specific startup fields keep their defaults.
            ProductInfo product = NewLicController.I.GetProductByProductType(productType);
            if (product != null)
            {
                product.ProductKey = new ProductKey(productKey);
            }

            UICommon.LicensingWizard.Data.LicensingWizardStartupData startupData = ConstructStartupDataForLicensingWizard(
                startPage, productType, productName, productKey, product);
            UICommon.LicensingWizard.ViewModels.LicensingWizardVM lwVM = CreateAndSetupLicensingWizardVM(startupData, product);

            bool? result = ObjectFactory.GetInstance<NewLic.Interfaces.IDialogDisplayer>()
                .ShowDialog<UICommon.LicensingWizard.Windows.LicensingWizardWindow>(new object[] { lwVM });

            // A null or false dialog result both take the else branch.
            if ((result.HasValue) && (result.Value == true))
            {
                ProcessLicensingWizardResult(lwVM, updateStoredLicensingModeAfter);

                return true;
            }
            else
            {
                // Example: stored mode is Trial, the product state is Trial or Expired, and the
                // expiration is one day ahead in UTC; cancelling still returns true. With an
                // expiration of DateTime.MinValue the comparison is false.
                if ((LicensingSettings.StoredLicensingMode == SpeechExecLicenseType.Trial) &&
                    startupData.IsTrialLicenseActivated && (startupData.TrialExpirationDateUtc > DateTime.UtcNow)) // expiration date is in UTC
                {
                    return true;
                }

                return false;
            }
        }

        private static UICommon.LicensingWizard.Data.LicensingWizardStartupData ConstructStartupDataForLicensingWizard(
            UICommon.LicensingWizard.Enums.LicensingWizardPage startPage, ProductType productType, ProductName productName,
            string productKey, ProductInfo product)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(ConstructStartupDataForLicensingWizard));

            // The registry value "default" is treated as having no machine GUID, so null is passed
            // on.
            string machineGuid = SPSTelemetryInitializer.GetMachineGuidFromRegistry();
            if (machineGuid == "default")
            {
                machineGuid = null;
            }

            // Registers a callback that builds an activation request on demand. Before the request
            // is built, the product's key is overwritten with two new GUIDs joined by an
            // underscore, and the XML content of that request is returned.
            UICommon.LicensingWizard.Helpers.MIDManager.QueryRequiredMachineID(productType, machineGuid,
                () =>
                {
                    ProductInfo innerProduct = NewLicController.I.GetProductByProductType(productType);
                    if (innerProduct != null)
                    {
                        innerProduct.ProductKey = new ProductKey(productKey);
                        innerProduct.ProductKey.Key = $"{Guid.NewGuid()}_{Guid.NewGuid()}";
                    }

                    string xmlActivationRequest = NewLicController.I.CreateActivationRequest(innerProduct, false).ActivationXMLContent;

                    return xmlActivationRequest;
                });

            // Item1 is the decrypted email and Item2 the decrypted password.
            Tuple<string, string> loginCredentials = GetLicenseLoginCredentials();

            UICommon.LicensingWizard.Data.LicensingWizardStartupData startupData = new UICommon.LicensingWizard.Data.LicensingWizardStartupData()
            {
                StartPage = startPage,

                LicenseType = LicensingSettings.StoredLicensingMode,

                ProductType = productType,
                ProductName = productName,
                ProductKey = productKey,
                ProductTitle = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,

                LoginEmail = loginCredentials.Item1,
                LoginPassword = loginCredentials.Item2,

                LastSpeechLiveLogonDate = UserSettController.QuickAccess.WL_LastSpeechLiveLogonDate,
                LastSpeechProfileLogonDate = UserSettController.QuickAccess.WL_LastSpeechProfileLogonDate,
                IsAutoLoginEnabled = UserSettController.QuickAccess.WL_AutoLogon,

                ProxySettings = UserSettController.QuickAccess.WL_Proxy_Settings
            };

            if (product != null)
            {
                Trace.Log($@"product.LicenseVersion: {product.LicenseVersion.Version}, product.State: {product.State}, product.ExpirationDate: {product.ExpirationDate}");

                startupData.ProductVersion = product.LicenseVersion.Version;

                // Both Trial and Expired states count as an activated trial.
                startupData.IsTrialLicenseActivated = (product.State == NewLic.Enums.LicenseState.Trial || product.State == NewLic.Enums.LicenseState.Expired);
                // DateTime.MinValue is passed through unchanged as the no-date value; any other
                // expiration is converted to UTC so it can be compared with DateTime.UtcNow in
                // ShowLicensingWizard.
                startupData.TrialExpirationDateUtc = (product.ExpirationDate == DateTime.MinValue ? product.ExpirationDate : product.ExpirationDate.ToUniversalTime());
            }

            return startupData;
        }

        /// <summary>
        /// Decrypts the stored logon name and password with MIDManager. If the helper supplies a
        /// re-encrypted string, the callback writes it back to the same setting.
        /// </summary>
        internal static Tuple<string, string> GetLicenseLoginCredentials()
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(GetLicenseLoginCredentials));

            string email = UICommon.LicensingWizard.Helpers.MIDManager.DecryptWithAppropriateMID(UserSettController.QuickAccess.WL_LogonUserName,
                (reencryptedString) => { UserSettController.QuickAccess.WL_LogonUserName = reencryptedString; } );

            string password = UICommon.LicensingWizard.Helpers.MIDManager.DecryptWithAppropriateMID(UserSettController.QuickAccess.WL_LogonPassword,
                (reencryptedString) => { UserSettController.QuickAccess.WL_LogonPassword = reencryptedString; } );

            return new Tuple<string, string>(email, password);
        }

        private static UICommon.LicensingWizard.ViewModels.LicensingWizardVM CreateAndSetupLicensingWizardVM(
            UICommon.LicensingWizard.Data.LicensingWizardStartupData startupData, ProductInfo product)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(CreateAndSetupLicensingWizardVM));

            UICommon.LicensingWizard.ViewModels.LicensingWizardVM lwVM = new UICommon.LicensingWizard.ViewModels.LicensingWizardVM(startupData);

            // Uses the same validation rule as ShowLicensingWizard applies to the stored key.
            lwVM.ValidateProductKey = (prodKey, prodName) =>
            {
                return new ProductKey(prodKey).IsValidForProduct(prodName, false);
            };

            // Loads a trial for the captured product and saves it through UpdateProduct.
            lwVM.ActivateTrialLicense = () =>
            {
                NewLicController.I.LoadTrialAsrForProduct(product);
                NewLicController.I.UpdateProduct(product);
            };

            // Sets the key typed in the wizard on the product, builds a request with the true
            // flag, and returns its XML with the machine ID written into it.
            lwVM.CreateActivationRequest = (prodKey) =>
            {
                product.ProductKey = new ProductKey(prodKey);
                return UICommon.LicensingWizard.Helpers.FlexnetXmlParser.WriteMachineIDToActivationRequest(
                    NewLicController.I.CreateActivationRequest(product, true).ActivationXMLContent);
            };

            // After a login, the license checker is initialized with the result, and the email and
            // password from the login page are stored encrypted.
            lwVM.AfterLogin = (licenseType, loginResult) =>
            {
                Licensing.LicenseChecker.Initialize(licenseType, loginResult);

                UserSettController.QuickAccess.WL_LogonUserName =
                    UICommon.LicensingWizard.Helpers.MIDManager.EncryptWithAppropriateMID(lwVM.LoginPageVM.EmailAddress.Value);
                UserSettController.QuickAccess.WL_LogonPassword =
                    UICommon.LicensingWizard.Helpers.MIDManager.EncryptWithAppropriateMID(lwVM.LoginPageVM.Password.Value);
            };

            // Opens the account wizard without a teaser owner and returns the new account's email,
            // or null if none was created.
            lwVM.CreateSpeechLiveAccount = () =>
            {
                UICommon.Windows.CreateAccountWizard.Data.CreateSpeechLiveAccountResult createdAccount =
                    ShowCreateSpeechLiveAccountWizard(null);

                if (createdAccount != null)
                {
                    return createdAccount.Email;
                }
                else
                {
                    return null;
                }
            };

            // A password reset turns auto-logon off and clears the stored password.
            lwVM.ResetPassword = () =>
            {
                UserSettController.QuickAccess.WL_AutoLogon = false;
                UserSettController.QuickAccess.WL_LogonPassword = "";
            };

            Helpers.ProxySettingsHelper.JoinLicensingWizard(lwVM);

            // Lets the wizard query the current proxy usage from user settings when it needs it.
            lwVM.ObtainProxyServerUsage = () =>
            {
                return UserSettController.QuickAccess.WL_Proxy_Settings.IsProxyServerUsed();
            };

            lwVM.ReinitializeAzureController = () =>
            {
                WebDriveFunctionality.I.InitializeAzureController();
            };

            return lwVM;
        }

        private static void ProcessLicensingWizardResult(UICommon.LicensingWizard.ViewModels.LicensingWizardVM lwVM, bool updateStoredLicensingMode)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(ProcessLicensingWizardResult));

            SpeechExecLicenseType licenseType = lwVM.LoginPageVM.SelectedLicenseType;

            // Settings are written only when the caller asks for it and a real license type was
            // chosen.
            if (updateStoredLicensingMode && (licenseType != SpeechExecLicenseType.None))
            {
                UserSettController.QuickAccess.WL_LogonType = licenseType.ToString();

                LicensingSettings.StoredLicensingMode = licenseType;

                // A local-time stamp of 14 digits (year, month, day, hour, minute, second), stored
                // only for the two types that track a last logon.
                string currentDateText = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (licenseType == SpeechExecLicenseType.SpeechLive)
                {
                    UserSettController.QuickAccess.WL_LastSpeechLiveLogonDate = currentDateText;
                }
                else if (licenseType == SpeechExecLicenseType.SpeechProfile)
                {
                    UserSettController.QuickAccess.WL_LastSpeechProfileLogonDate = currentDateText;
                }
            }

            // The wizard's product key is saved only for new, reactivated or repaired licences;
            // other operation types keep the stored key.
            if (lwVM.OperationType == UICommon.LicensingWizard.Enums.LicensingOperationType.NewLicense ||
                lwVM.OperationType == UICommon.LicensingWizard.Enums.LicensingOperationType.ReactivateExpired ||
                lwVM.OperationType == UICommon.LicensingWizard.Enums.LicensingOperationType.RepairLicense)
            {
                UserSettController.QuickAccess.WL_ProductKey = lwVM.ProductKey;
            }

            // The auto-logon choice is saved for every confirmed wizard, whatever the operation
            // type.
            UserSettController.QuickAccess.WL_AutoLogon = lwVM.LoginPageVM.AutoLogin;
        }

        /// <summary>
        /// Opens a fixed web page in the default browser.
        /// </summary>
        internal static void ShowDiscoverMore()
        {
            Trace.LogEnter("FunctionalityHandlers", "ShowDiscoverMore");
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }
    }
}
