/*
 * Tests the registration window's view model page by page, with the user root folder redirected to
 * a new temporary folder for each test so that the stored demographics file starts empty and is
 * deleted afterwards. One test walks through all pages to registration, the other skips
 * registration.
 */
using System;
using System.IO;
using System.Linq;
using SpExec.Property.UI.UserProperty;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;

namespace SpeechExec.Tests.P013
{
    /// <summary>The registration window's pages, through its view model.</summary>
    [Collection("Lib user folders")]
    public class RegisterLicenseTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form makes the folder name unique, so runs never share stored details.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-register-" + Guid.NewGuid().ToString("N"));

        public RegisterLicenseTests()
        {
            Directory.CreateDirectory(m_dir);
            DirectoryHelper.USER_ROOT_FOLDER = m_dir;
        }

        public void Dispose()
        {
            // Resets the shared root folder before deleting, so later tests do not point at a
            // folder that no longer exists.
            DirectoryHelper.USER_ROOT_FOLDER = null;
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void RegisterLeadsThroughThePages_AndStoresTheDetailsOnceTheConsentsAreGiven()
        {
            // With both arguments false, the window starts on the page explaining why to register.
            var vm = new RegisterLicenseVM(false, false);
            bool? closedWith = null;
            vm.RequestClose = result => closedWith = result;
            Assert.Same(vm.WhyRegister, vm.CurrentPage);
            Assert.False(vm.BackCommand.CanExecute(null));

            vm.WhyRegister.WantToRegisterCommand.Execute(null);
            Assert.Same(vm.UserDemographics, vm.CurrentPage);
            vm.NextCommand.Execute(null);
            // Next does not leave the page while its fields are still empty.
            Assert.Same(vm.UserDemographics, vm.CurrentPage);

            var items = vm.UserDemographics.Items.Cast<UserProperty>().ToList();
            items.Where(p => p.Type == UserPropertyType.String).ToList().ForEach(p => p.Value = "x");
            // The first two items get the same address, which is later read back under "Email".
            items[0].Value = items[1].Value = "jane@clinic.example";
            vm.NextCommand.Execute(null);
            Assert.Same(vm.PrivacyAndConsent, vm.CurrentPage);
            // Registering stays disabled until both consents are given.
            Assert.False(vm.RegisterCommand.CanExecute(null));

            vm.PrivacyAndConsent.AcceptActivationStorage = true;
            vm.PrivacyAndConsent.AcceptSupportPurposes = true;
            Assert.True(vm.RegisterCommand.CanExecute(null));
            vm.RegisterCommand.Execute(null);

            Assert.True(closedWith);
            Assert.True(vm.NeedToRegister);
            EULAProductInfo stored = new UserDemographicsHelper().ReadUserDemographicsFile();
            Assert.Equal("jane@clinic.example", stored.RegInfo["Email"]);
            // Advertisements were never accepted, so the stored details record that.
            Assert.False(stored.AcceptAdvertisements);
        }

        [Fact]
        public void Skip_ClosesForActivationWithoutRegistering()
        {
            // With the second argument true, the window starts directly on the demographics page.
            var vm = new RegisterLicenseVM(false, true);
            bool? closedWith = null;
            vm.RequestClose = result => closedWith = result;
            Assert.Same(vm.UserDemographics, vm.CurrentPage);

            vm.SkipCommand.Execute(null);

            Assert.True(closedWith);
            Assert.False(vm.NeedToRegister);
            // Skipping stores no registration details at all.
            Assert.Empty(new UserDemographicsHelper().ReadUserDemographicsFile().RegInfo);
        }
    }
}
