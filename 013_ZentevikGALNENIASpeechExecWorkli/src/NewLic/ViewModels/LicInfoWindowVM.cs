/*
 * Exposes four commands that do nothing themselves but call delegates the caller assigns, plus the
 * licence fields the window binds to. ProductInfo is worked out on request from
 * SelectedProductType and the running assembly's version, so AttachProductInfo must run after
 * SelectedProductType is set.
 */
using System;
using System.Reflection;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels
{
    /// <summary>The licence information window: the stored licence, and the actions the Worklist hands in.</summary>
    public class LicInfoWindowVM : ObservableObject
    {
        private string _productKey;
        private string _productInfo;

        public LicInfoWindowVM()
        {
            // With no delegate assigned, the command still runs but does nothing.
            ModifyProductKeyCommand = new RelayCommand(() => ModifyProductKeyClicked?.Invoke());
            ChangePasswordCommand = new RelayCommand(() => ChangePasswordClicked?.Invoke());
            ChangeLicensingModeCommand = new RelayCommand(() => ChangeLicensingModeClicked?.Invoke());
            TurnOffAutoLoginCommand = new RelayCommand(() =>
            {
                // The button disables itself only when the delegate exists and returns true; a
                // null delegate or a false result leaves it enabled for another try.
                if (TurnOffAutoLoginClicked != null && TurnOffAutoLoginClicked())
                    IsTurnOffAutoLoginEnabled = false;
            });
        }

        public Action ModifyProductKeyClicked { get; set; }
        public Action ChangePasswordClicked { get; set; }
        public Action ChangeLicensingModeClicked { get; set; }
        public Func<bool> TurnOffAutoLoginClicked { get; set; }

        public RelayCommand ModifyProductKeyCommand { get; }
        public RelayCommand ChangePasswordCommand { get; }
        public RelayCommand ChangeLicensingModeCommand { get; }
        public RelayCommand TurnOffAutoLoginCommand { get; }

        /// <summary>
        /// These two raise no change notification, so a value changed after the window binds does
        /// not reach the binding.
        /// </summary>
        public SpeechExecLicenseType LicensingMode { get; set; }
        public ProductType SelectedProductType { get; set; }

        public string ProductKey
        {
            get { return _productKey; }
            set { _productKey = value; RaisePropertyChanged(CreateArgs<LicInfoWindowVM>(o => o.ProductKey)); }
        }

        private bool _isTurnOffAutoLoginEnabled;
        public bool IsTurnOffAutoLoginEnabled
        {
            get { return _isTurnOffAutoLoginEnabled; }
            set { _isTurnOffAutoLoginEnabled = value; RaisePropertyChanged(CreateArgs<LicInfoWindowVM>(o => o.IsTurnOffAutoLoginEnabled)); }
        }

        /// <summary>Name and version of the product the licence is for, as the window shows them.</summary>
        public string ProductInfo
        {
            get { return _productInfo; }
            private set { _productInfo = value; RaisePropertyChanged(CreateArgs<LicInfoWindowVM>(o => o.ProductInfo)); }
        }

        public void AttachProductInfo()
        {
            // GetEntryAssembly is null when the process was not started from managed code, so the
            // version then comes from this assembly instead.
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            ProductInfo = string.Format("{0} {1}", SelectedProductType, entry.GetName().Version);
        }
    }
}
