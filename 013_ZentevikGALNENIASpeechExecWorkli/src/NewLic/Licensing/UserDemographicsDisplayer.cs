/*
 * Shows the license registration dialog after starting the controller's XML download. It returns
 * the dialog's result and keeps the view model's NeedToRegister choice in a property for the
 * caller to read afterwards.
 */
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    public class UserDemographicsDisplayer
    {
        public virtual bool? ShowDialog(bool isLicenseExpired, bool updateRegistrationInfo = false)
        {
            Trace.LogEnter("UserDemographicsDisplayer", "ShowDialog");

            NewLicController.I.StartDownloadingSalesForceXml();

            IDialogDisplayer dialogDisplayer = ObjectFactory.GetInstance<IDialogDisplayer>();

            RegisterLicenseVM registerLicenseVm = new RegisterLicenseVM(isLicenseExpired, updateRegistrationInfo);

            bool? returnValue = dialogDisplayer.ShowDialog<WndRegisterLicense>(registerLicenseVm);
            // Copied after the modal dialog closes, so the property reflects the user's final
            // choice for the last call only.
            NeedToRegister = registerLicenseVm.NeedToRegister;
            return returnValue;
        }

        public bool NeedToRegister { get; private set; }
    }
}
