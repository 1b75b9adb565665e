/*
 * Tests the licensing wizard and account view models with the host's callbacks replaced by lambdas
 * that count calls or capture values, and tests how MIDManager ties stored values to a machine ID.
 * The wizard test runs login for both licence types, a bad and a good product key, and the trial,
 * and checks that none of these takes a licence step or closes the wizard, while Cancel closes it
 * with false. The account test shows that Create neither produces an account nor closes the
 * window. The last test covers a missing machine ID, re-encryption under the ID, and a change of
 * machine.
 */
using System;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels;
using Zentevik.GALNENIA.SpeechExec.UICommon.Windows.CreateAccountWizard;

namespace SpeechExec.Tests.Lib
{
    public class LicensingWizardTests
    {
        [Fact]
        public void EveryWayThroughTheWizardIsRefusedAndNoLicenceIsTaken()
        {
            var vm = new LicensingWizardVM(new LicensingWizardStartupData { LoginEmail = "a@b.example", LoginPassword = "pw", ProductName = ProductName.PDBI });
            // The nullable flag tells "never closed" apart from "closed with false".
            bool? closedWith = null;
            int licenceSteps = 0;
            vm.RequestClose = r => closedWith = r;
            vm.AfterLogin = (t, r) => licenceSteps++;
            vm.ActivateTrialLicense = () => licenceSteps++;
            // Only the key "GOOD" validates; any other key is reported as invalid.
            vm.ValidateProductKey = (key, name) => key == "GOOD" ? ProductKeyValidationResult.Valid : ProductKeyValidationResult.InvalidKey;
            string request = null;
            vm.CreateActivationRequest = key => request = "<Request><Key>" + key + "</Key></Request>";

            foreach (SpeechExecLicenseType type in new[] { SpeechExecLicenseType.SpeechLive, SpeechExecLicenseType.SpeechProfile })
            {
                vm.LoginPageVM.SelectedLicenseType = type;
                vm.LoginCommand.Execute(null);
            }

            // An invalid key must not lead to an activation request.
            vm.ProductKey = "BAD";
            vm.ActivateCommand.Execute(null);
            Assert.Null(request);

            vm.ProductKey = "GOOD";
            vm.ActivateCommand.Execute(null);
            Assert.NotNull(request);

            vm.TrialCommand.Execute(null);

            // Two logins, an activation and a trial together produced no licence step and no
            // close.
            Assert.Equal(0, licenceSteps);
            Assert.Null(closedWith);

            vm.CancelCommand.Execute(null);
            Assert.False(closedWith);
        }

        [Fact]
        public void NoAccountIsCreated()
        {
            var vm = new CreateAccountVM("https://broker.invalid", null, null) { Email = "a@b.example", Password = "pw" };
            bool closed = false;
            vm.Close = () => closed = true;

            vm.CreateCommand.Execute(null);

            Assert.Null(vm.CreatedAccount);
            Assert.False(closed);
        }

        [Fact]
        public void StoredLogInIsBoundToTheMachine()
        {
            // A request without a MachineID element makes the lookup throw.
            Assert.Throws<FlexnetMachineIDIsEmptyException>(() =>
                MIDManager.QueryRequiredMachineID(ProductType.PD, null, () => "<Request />"));

            // With machine-1 known, a value encrypted with it decrypts without calling the rebind
            // callback, which would throw if called.
            MIDManager.QueryRequiredMachineID(ProductType.PD, null, () => "<Request><MachineID>machine-1</MachineID></Request>");
            string stored = MIDManager.EncryptWithAppropriateMID("secret");
            Assert.Equal("secret", MIDManager.DecryptWithAppropriateMID(stored, s => throw new InvalidOperationException()));
            Assert.Contains("<MachineID>machine-1</MachineID>", FlexnetXmlParser.WriteMachineIDToActivationRequest("<Request><Key>K</Key></Request>"));

            string rebound = null;
            // A value encrypted without the machine ID still decrypts, and the callback receives
            // it re-encrypted. That re-encrypted form then decrypts without any further callback.
            Assert.Equal("old", MIDManager.DecryptWithAppropriateMID(Encryption.I.EncryptString("old"), s => rebound = s));
            Assert.Equal("old", MIDManager.DecryptWithAppropriateMID(rebound, s => throw new InvalidOperationException()));

            // Passing machine-2 directly skips the request delegate, which would throw. The value
            // stored under machine-1 then decrypts to an empty string.
            MIDManager.QueryRequiredMachineID(ProductType.PD, "machine-2", () => throw new InvalidOperationException());
            Assert.Equal("", MIDManager.DecryptWithAppropriateMID(stored, s => throw new InvalidOperationException()));
        }
    }
}
