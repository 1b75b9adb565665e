using System;
using System.ComponentModel;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels.RegisterLicensePages;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>
    /// The registration window's pages: why to register, the user's details, privacy and consent (updating the
    /// registration starts at the details). Register on the last page, once the details are valid and the storage and
    /// support consents are given, writes the details and the advertisement consent to the product information file and
    /// closes with true; Skip closes with true without registering. The caller reads <see cref="NeedToRegister"/>.
    /// </summary>
    public class RegisterLicenseVM : ObservableObject
    {
        private static readonly PropertyChangedEventArgs s_currentPageChangedArgs = CreateArgs<RegisterLicenseVM>(o => o.CurrentPage);
        private readonly UserDemographicsHelper _userDemographicsHelper = new UserDemographicsHelper();
        private ObservableObject _currentPage;

        public RegisterLicenseVM(bool isLicenseExpired, bool updateRegistrationInfo)
        {
            IsLicenseExpired = isLicenseExpired;
            UpdateRegistrationInfo = updateRegistrationInfo;
            EULAProductInfo productInfo = _userDemographicsHelper.ReadUserDemographicsFile();
            bool registered = productInfo.RegInfo.Count > 0;
            WhyRegister = new WhyRegisterVM();
            UserDemographics = new UserDemographicsVM(productInfo.RegInfo);
            PrivacyAndConsent = new PrivacyAndConsentVM(registered, registered, productInfo.AcceptAdvertisements);
            CurrentPage = updateRegistrationInfo ? (ObservableObject)UserDemographics : WhyRegister;

            WhyRegister.WantToRegisterChanged += () => CurrentPage = UserDemographics;
            BackCommand = new RelayCommand(() => CurrentPage = CurrentPage == PrivacyAndConsent ? (ObservableObject)UserDemographics : WhyRegister,
                () => CurrentPage != WhyRegister).ListenOn(this, o => o.CurrentPage);
            NextCommand = new RelayCommand(() =>
            {
                if (UserDemographics.ValidateFields())
                    CurrentPage = PrivacyAndConsent;
            }, () => CurrentPage == UserDemographics).ListenOn(this, o => o.CurrentPage);
            RegisterCommand = new RelayCommand(Register,
                () => CurrentPage == PrivacyAndConsent && PrivacyAndConsent.AcceptActivationStorage && PrivacyAndConsent.AcceptSupportPurposes)
                .ListenOn(this, o => o.CurrentPage);
            PrivacyAndConsent.AcceptConditionsChanged += RegisterCommand.RaiseCanExecuteChanged;
            SkipCommand = new RelayCommand(() =>
            {
                NeedToRegister = false;
                RequestClose?.Invoke(true);
            });
        }

        public bool IsLicenseExpired { get; }
        public bool UpdateRegistrationInfo { get; }
        public bool NeedToRegister { get; private set; }

        public WhyRegisterVM WhyRegister { get; }
        public UserDemographicsVM UserDemographics { get; }
        public PrivacyAndConsentVM PrivacyAndConsent { get; }

        /// <summary>The page the window shows.</summary>
        public ObservableObject CurrentPage
        {
            get { return _currentPage; }
            private set
            {
                _currentPage = value;
                RaisePropertyChanged(s_currentPageChangedArgs);
            }
        }

        /// <summary>Set by the window: closes it with the given dialog result.</summary>
        public Action<bool?> RequestClose { get; set; }

        public RelayCommand BackCommand { get; }
        public RelayCommand NextCommand { get; }
        public RelayCommand RegisterCommand { get; }
        public RelayCommand SkipCommand { get; }

        private void Register()
        {
            if (!UserDemographics.ValidateFields())
            {
                CurrentPage = UserDemographics;
                return;
            }
            EULAProductInfo productInfo = _userDemographicsHelper.ReadUserDemographicsFile();
            productInfo.RegInfo = UserDemographics.RegInfo;
            productInfo.AcceptAdvertisements = PrivacyAndConsent.AcceptAdvertisements;
            _userDemographicsHelper.WriteUserDemographicsFile(productInfo);
            NeedToRegister = true;
            RequestClose?.Invoke(true);
        }
    }
}
