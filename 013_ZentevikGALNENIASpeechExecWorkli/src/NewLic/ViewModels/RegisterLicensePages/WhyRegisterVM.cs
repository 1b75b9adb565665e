/*
 * Backs a page with one register choice: a bindable WantToRegister flag with change notification,
 * and a command that only raises WantToRegisterChanged.
 */
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using System;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using SpExec.Core.UI.Wpf;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources.RegisterLicensePages;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels.RegisterLicensePages
{
    public class WhyRegisterVM : ObservableObject
    {
        bool _wantToRegister;


        public event Action WantToRegisterChanged;

        public WhyRegisterVM()
        {
            Trace.LogEnter();
            // The field already defaults to false, so this assignment changes nothing and raises
            // no notification.
            WantToRegister = false;
            WantToRegisterCommand = new RelayCommand(() =>
            {
                WantToRegisterClicked();
            });
        }

        /// <summary>
        /// The command leaves WantToRegister untouched; what happens next is up to the event's
        /// handlers. The call does nothing when no handler is attached.
        /// </summary>
        private void WantToRegisterClicked()
        {
            Trace.LogEnter();
            WantToRegisterChanged?.Invoke();
        }

        static readonly System.ComponentModel.PropertyChangedEventArgs _WantToRegisterChangedArgs = ObservableObject.CreateArgs<WhyRegisterVM>(o => o.WantToRegister);

        public bool WantToRegister
        {
            get => _wantToRegister;
            set
            {
                // The guard skips the notification when the value is unchanged.
                if (_wantToRegister != value)
                {
                    _wantToRegister = value;
                    RaisePropertyChanged(_WantToRegisterChangedArgs); 
                }
            }
        }

        public RelayCommand WantToRegisterCommand { get; private set; }

    }
}   
