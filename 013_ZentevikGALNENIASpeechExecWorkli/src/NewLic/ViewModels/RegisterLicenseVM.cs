using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>Asks whether the user registers the licence now; the caller reads <see cref="NeedToRegister"/>.</summary>
    public class RegisterLicenseVM : ObservableObject
    {
        public RegisterLicenseVM(bool isLicenseExpired, bool updateRegistrationInfo)
        {
            IsLicenseExpired = isLicenseExpired;
            UpdateRegistrationInfo = updateRegistrationInfo;
            RegisterCommand = new RelayCommand(() => NeedToRegister = true);
            SkipCommand = new RelayCommand(() => NeedToRegister = false);
        }

        public bool IsLicenseExpired { get; }
        public bool UpdateRegistrationInfo { get; }
        public bool NeedToRegister { get; private set; }

        public RelayCommand RegisterCommand { get; }
        public RelayCommand SkipCommand { get; }
    }
}
