/*
 * Runs the startup licensing flow for one product. It initializes the controller, reads the
 * product's license state and, depending on that state, starts a background query for remaining
 * activations, loads a trial or shows a registration or activation dialog. Every handled state
 * then jumps with goto into the shared Activated/Demo branch. That branch may run an activation
 * retry loop through a progress dialog, then checks out the base feature and tries the SR feature,
 * storing the SR result in user settings. A user cancel reaches the caller as
 * ActivationCanceledByUserException.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.NewLic.RegistryManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    class NewLicInitializator
    {

        internal void Initialize(ProductType productType)
        {
            Trace.LogEnter("NewLicInitializator", "Initialize");

            NewLicController.I.Initialize();

            IDialogDisplayer dialogDisplayer = ObjectFactory.GetInstance<IDialogDisplayer>();

            ProductInfo product = NewLicController.I.GetProductWithBaseFeatureByRegistryProductKey(productType);
            bool isCommonDemoKeyUsed = product.IsInstalledWithCommonDemoKey;
            // Default of no immediate activation and no registration. Expired, ActivationPending
            // and a direct Activated/Demo entry keep it, so for them the activation loop below is
            // skipped.
            StartupActivationReturnValue startupActivationReturnValue = new StartupActivationReturnValue(needToActivateImmediately: false, needToRegister: false);

            QueryRemainingActivationsPerformer queryRemainingActivationsPerformer = ObjectFactory.GetInstance<QueryRemainingActivationsPerformer>(true, product);
            
            switch (product.State)
            {
                case LicenseState.NonExisting:
                    // Started before any dialog so the network query can run while the user is
                    // still reading dialogs; IsActivationPossible later waits for it.
                    queryRemainingActivationsPerformer.CreateTaskToQueryNumberOfRemainingActivations();

                    if (!isCommonDemoKeyUsed)
                    {
                        try
                        {
                            // The trial load and refresh are skipped when the common demo key is
                            // used, because that path activates immediately instead.
                            NewLicController.I.LoadTrialAsrForProduct(product);
                            NewLicController.I.UpdateProduct(product);
                        }
                        catch (Exceptions.FlexNetExceptions.FlexNetTrialLicenseOperationFailed)
                        {
                            // If the trial cannot be loaded, the activation window decides: it
                            // throws if startup must stop, otherwise the flow continues with the
                            // default return value and so without immediate activation.
                            ShowStartupActivationWindow(dialogDisplayer, product);
                            goto case LicenseState.Activated;
                        }
                    }

                    // A common demo key always forces immediate activation without registration;
                    // otherwise the user's dialog choice decides.
                    if (isCommonDemoKeyUsed)
                        startupActivationReturnValue = new StartupActivationReturnValue(needToActivateImmediately: true, needToRegister: false);
                    else
                        startupActivationReturnValue = ShowRegistrationOrActivation(productType, product, dialogDisplayer);

                    // C# forbids implicit fall-through between non-empty cases, so goto case is
                    // how each state reaches the shared checkout code.
                    goto case LicenseState.Activated;
                case LicenseState.Trial:
                    queryRemainingActivationsPerformer.CreateTaskToQueryNumberOfRemainingActivations();

                    startupActivationReturnValue = ShowRegistrationOrActivation(productType, product, dialogDisplayer);
                    goto case LicenseState.Activated;
                case LicenseState.Expired:
                case LicenseState.ActivationPending:
                    queryRemainingActivationsPerformer.CreateTaskToQueryNumberOfRemainingActivations();

                    ShowStartupActivationWindow(dialogDisplayer, product);
                    goto case LicenseState.Activated;
                case LicenseState.Activated:
                case LicenseState.Demo:
                    // The && short-circuits, so IsActivationPossible, which may block on the query
                    // and show warning dialogs, runs only when immediate activation was requested.
                    // When Activated/Demo is entered directly, no query task exists, but this call
                    // is never reached.
                    if (startupActivationReturnValue.NeedToActivateImmediately && queryRemainingActivationsPerformer.IsActivationPossible(dialogDisplayer).IsActivationPossible)
                    {
                        bool? dialogResult = null;
                        ProgressVM progressVM = null;

                        // Each attempt gets a fresh ProgressVM and CustomerInfo. The loop repeats
                        // while the progress dialog returns true and ends when it returns false or
                        // null.
                        do
                        {
                            progressVM = ObjectFactory.GetInstance<ProgressVM>();
                            progressVM.IsActivationDuringStartup = true;
                            progressVM.IsCommonDemoKey = isCommonDemoKeyUsed;

                            CustomerInfo customerInfo = ObjectFactory.GetInstance<CustomerInfo>();
                            customerInfo.UpdateDataFromProductInfoFile(productType);
                            customerInfo.NeedToRegister = startupActivationReturnValue.NeedToRegister;

                            NewLicController.I.ActivateInBackground(product, customerInfo, false, progressVM);
                            dialogResult = dialogDisplayer.ShowDialog<WndProgress>(progressVM);
                        } while (dialogResult.HasValue && dialogResult.Value == true);

                        // Uses the ProgressVM from the last attempt. With the common demo key,
                        // startup cannot continue unless that attempt finished successfully.
                        if (isCommonDemoKeyUsed && !progressVM.IsFinishedSuccessfully)
                        {
                            throw new ActivationCanceledByUserException();
                        }
                    }

                    // Not guarded, so a failed base checkout propagates to the caller and stops
                    // startup.
                    NewLicController.I.CheckOutBaseFeature(productType, product.LicenseVersion);
                    bool isSrLicenseAvailable = false;
                    // Any exception from the SR checkout is swallowed, which leaves
                    // isSrLicenseAvailable false while startup continues.
                    try
                    {
                        NewLicController.I.CheckOutSRFeature(productType);
                        isSrLicenseAvailable = true;
                    }
                    catch
                    {
                        // ignored
                    }

                    // The flag is written only when quick-access settings exist; otherwise the
                    // result is dropped.
                    if (UserSettController.QuickAccess != null)
                    {
                        UserSettController.QuickAccess.IsSrLicenseAvailable = isSrLicenseAvailable;
                    }

                    break;
                default:
                    // Any LicenseState value without a case here ends startup with an exception.
                    throw new NotImplementedException();

            }
        }

        /// <summary>
        /// When auto-activation is allowed for the product, the demographics dialog decides: a true
        /// result means activate immediately, and NeedToRegister is copied from the displayer.
        /// Otherwise the activation window is shown and the result stays false/false. For example,
        /// the user confirms and asks to register, giving (true, true).
        /// </summary>
        private StartupActivationReturnValue ShowRegistrationOrActivation(ProductType productType, ProductInfo product, IDialogDisplayer dialogDisplayer)
        {
            Trace.LogEnter("NewLicInitializator", "ShowRegistrationOrActivation");

            bool needToActivateImmediately = false;
            bool needToRegister = false;
            if (NewLicRegistryManager.I.IsAutoActivationAllowed(productType))
            {
                StartupActivationVM startupActivationVM = new StartupActivationVM(product);
                var dialogDispl = new UserDemographicsDisplayer();
                var dialogResult = dialogDispl.ShowDialog(startupActivationVM.IsExpiredLicenseState);
                needToActivateImmediately = dialogResult.HasValue && dialogResult.Value;
                needToRegister = dialogDispl.NeedToRegister;
            }
            else
            {
                ShowStartupActivationWindow(dialogDisplayer, product);
            }
            return new StartupActivationReturnValue(needToActivateImmediately, needToRegister);
        }

        /// <summary>
        /// After the window closes, its view model decides whether the application may start; if
        /// not, the cancel exception aborts the whole Initialize call.
        /// </summary>
        private void ShowStartupActivationWindow(IDialogDisplayer dialogDisplayer, ProductInfo product)
        {
            Trace.LogEnter("NewLicInitializator", "ShowStartupActivationWindow");

            var startupActivationVM = ObjectFactory.GetInstance<StartupActivationVM>(false, product);
            dialogDisplayer.ShowDialog<WndStartupActivation>(startupActivationVM);

            if (!startupActivationVM.IsSpeechExecCanBeStarted)
            {
                throw new ActivationCanceledByUserException();
            }
        }
    }
}
