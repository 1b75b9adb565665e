/*
 * Backs a consent page with three checkboxes and a localized text. The constructor loads the text
 * for the stored UI language, falling back to English. It then seeds the three flags and binds a
 * command that sets all of them to true. Each flag setter raises change notifications for itself
 * and for the derived NotAllConditionsAccepted. The activation-storage and support-purposes
 * setters also fire AcceptConditionsChanged, and the advertisement setter does not.
 */
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Core.UI.Wpf.Extensions;
using System;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using SpExec.Property.UI.UserProperty;
using SpExec.Core.UI.Wpf.Mvvm.Validation;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources.RegisterLicensePages;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels.RegisterLicensePages
{
    public class PrivacyAndConsentVM : ObservableObject
    {

        /// <summary>
        /// Fired after the new value is stored, so a handler reading the properties sees the
        /// updated state.
        /// </summary>
        public event Action AcceptConditionsChanged;

        /// <summary>
        /// The flags are assigned through their setters. Since the fields start false, passing true
        /// raises the notifications and the event here, before any outside handler can have
        /// subscribed.
        /// </summary>
        public PrivacyAndConsentVM(bool acceptActivationStorage, bool acceptSupportPurposes, bool acceptAds)
        {
            Trace.LogEnter();
            TextContent = GetTextContent();
            AcceptActivationStorage = acceptActivationStorage;
            AcceptSupportPurposes = acceptSupportPurposes;
            AcceptAdvertisements = acceptAds;
            AcceptAllCommand = new RelayCommand(() =>
            {
                AcceptAll();
            });
        }

        public string TextContent { get; private set; }

        private string GetTextContent()
        {
            Trace.LogEnter();
            // get current lang
            string actualLang = string.Empty;

            // The resource key is PrivacyAndConsent_ plus the upper-cased stored language code.
            // For example, a stored code "de" gives PrivacyAndConsent_DE.
            actualLang = RegisterLicensePagesResources.ResourceManager.GetString("PrivacyAndConsent_" + Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.CommonLanguageSettings.StoredUILanguageCode.ToUpper());

            // ResourceManager.GetString returns null for an unknown key, so a language without its
            // own text falls back to the English entry.
            if (string.IsNullOrEmpty(actualLang))
            {
                actualLang = RegisterLicensePagesResources.ResourceManager.GetString("PrivacyAndConsent_EN");
            }
            return actualLang;
        }

        bool _acceptActivationStorage;

        public bool AcceptActivationStorage
        {
            get => _acceptActivationStorage;
            set
            {
                // The equality guard keeps a repeated assignment of the same value from raising
                // notifications or the event again.
                if (_acceptActivationStorage != value)
                {
                    _acceptActivationStorage = value;
                    RaisePropertyChanged(_AcceptActivationStorageChangedArgs);
                    // NotAllConditionsAccepted has no backing field and is computed from the
                    // flags, so each flag change must announce it as well.
                    RaisePropertyChanged(_NotAllConditionsAcceptedChangedArgs);
                    AcceptConditionsChanged?.Invoke();
                }
            }

        }

        bool _acceptSupportPurposes;

        public bool AcceptSupportPurposes
        {
            get => _acceptSupportPurposes;
            set
            {
                if (_acceptSupportPurposes != value)
                {
                    _acceptSupportPurposes = value;
                    RaisePropertyChanged(_AcceptSupportPurposesChangedArgs);
                    RaisePropertyChanged(_NotAllConditionsAcceptedChangedArgs);
                    AcceptConditionsChanged?.Invoke();
                }
            }
        }

        bool _acceptAdvertisements;

        public bool AcceptAdvertisements
        {
            get => _acceptAdvertisements;
            set
            {
                if (_acceptAdvertisements != value)
                {
                    _acceptAdvertisements = value;
                    RaisePropertyChanged(_AcceptAdvertisementsChangedArgs);
                    RaisePropertyChanged(_NotAllConditionsAcceptedChangedArgs);
                }
            }
        }

        /// <summary>
        /// True when at least one of the three flags is false. For example, true, true, false gives
        /// true, and only all three true gives false.
        /// </summary>
        public bool NotAllConditionsAccepted => !(AcceptActivationStorage && AcceptSupportPurposes && AcceptAdvertisements);

        /// <summary>
        /// Event args are created once per type and reused for every notification.
        /// </summary>
        static readonly System.ComponentModel.PropertyChangedEventArgs _AcceptActivationStorageChangedArgs = ObservableObject.CreateArgs<PrivacyAndConsentVM>(o => o.AcceptActivationStorage);
        static readonly System.ComponentModel.PropertyChangedEventArgs _AcceptSupportPurposesChangedArgs = ObservableObject.CreateArgs<PrivacyAndConsentVM>(o => o.AcceptSupportPurposes);
        static readonly System.ComponentModel.PropertyChangedEventArgs _AcceptAdvertisementsChangedArgs = ObservableObject.CreateArgs<PrivacyAndConsentVM>(o => o.AcceptAdvertisements);
        static readonly System.ComponentModel.PropertyChangedEventArgs _NotAllConditionsAcceptedChangedArgs = ObservableObject.CreateArgs<PrivacyAndConsentVM>(o => o.NotAllConditionsAccepted);
        public RelayCommand AcceptAllCommand { get; private set; }

        private void AcceptAll()
        {
            // The chained assignment runs right to left: advertisements first, then support
            // purposes, then activation storage. Each setter notifies only if its own value
            // actually changes.
            AcceptActivationStorage = AcceptSupportPurposes = AcceptAdvertisements = true;
        }
    }
}
