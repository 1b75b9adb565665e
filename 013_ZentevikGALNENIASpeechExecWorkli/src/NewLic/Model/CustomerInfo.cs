/*
 * Holds a customer's registration details as an observable model, where each notifying property
 * raises its change event only when the stored value actually differs.
 * UpdateDataFromProductInfoFile fills the model from the user demographics file. It maps raw
 * registration keys onto properties and turns the stored country code into a localized country
 * name through the resource strings. CreateCopyWithoutAccents builds a separate instance whose
 * free-text fields have accents removed, while lookup values and codes are carried over unchanged.
 * The public KeyName constants are not read anywhere in this class.
 */
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Property.Interface;
using SpExec.Property.UI.UserProperty;
using System.ComponentModel;
using System.Linq;
using UserDemographicsHelper = Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.UserDemographicsHelper;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Model
{
    public class CustomerInfo : ObservableObject
    {
        private string _firstName;

        private string _lastName;

        private string _email;

        private string _companyName;

        private string _fieldOfProfession;

        private string _country;

        private int _allowAdvertisement;

        private bool _needToRegister;

        /// <summary>
        /// Built once per type from a property selector, so every setter reuses the same event-args
        /// instance instead of allocating one per change.
        /// </summary>
        private static readonly PropertyChangedEventArgs _FirstNameChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.FirstName);

        private static readonly PropertyChangedEventArgs _LastNameChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.LastName);

        private static readonly PropertyChangedEventArgs _EmailChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.Email);

        private static readonly PropertyChangedEventArgs _CompanyNameChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.CompanyName);

        private static readonly PropertyChangedEventArgs _FieldOfProfessionChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.FieldOfProfession);

        private static readonly PropertyChangedEventArgs _CountryChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.Country);

        private static readonly PropertyChangedEventArgs _AllowAdvertisementChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.AllowAdvertisement);

        private static readonly PropertyChangedEventArgs _needToRegisterChangedArgs = ObservableObject.CreateArgs<CustomerInfo>((CustomerInfo o) => o.NeedToRegister);

        public const string KeyNameFirstName = "FirstName";

        public const string KeyNameLastName = "LastName";

        public const string KeyNameEmailAddress = "EmailAddress";

        public const string KeyNameCompanyName = "CompanyName";

        public const string KeyNameFieldOfProfession = "FieldOfProfession";

        public const string KeyNameCountry = "Country";

        public const string KeyNameAllowAdvertisementBool = "AllowAdvertisementBool";

        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                // Strings compare by value, so assigning an equal string, or null over null,
                // raises no event.
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged(_FirstNameChangedArgs);
                }
            }
        }

        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged(_LastNameChangedArgs);
                }
            }
        }

        /// <summary>
        /// Computed on each read and never announced through a change event, so bindings to Name
        /// don't refresh when either part changes; C# concatenation treats null as empty, so
        /// FirstName "Ann" with a null LastName gives "Ann ".
        /// </summary>
        public string Name => FirstName + " " + LastName;

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged(_EmailChangedArgs);
                }
            }
        }

        public string CompanyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                if (_companyName != value)
                {
                    _companyName = value;
                    RaisePropertyChanged(_CompanyNameChangedArgs);
                }
            }
        }

        public string FieldOfProfession
        {
            get
            {
                return _fieldOfProfession;
            }
            set
            {
                if (_fieldOfProfession != value)
                {
                    _fieldOfProfession = value;
                    RaisePropertyChanged(_FieldOfProfessionChangedArgs);
                }
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification; it is filled alongside
        /// FieldOfProfession when data is loaded from the demographics file.
        /// </summary>
        public string FieldOfProfessionCode { get; set; }

        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                if (_country != value)
                {
                    _country = value;
                    RaisePropertyChanged(_CountryChangedArgs);
                }
            }
        }

        /// <summary>
        /// Raw code read from the demographics file; Country holds the localized name resolved from
        /// it.
        /// </summary>
        public string CountryCode { get; set; }

        /// <summary>
        /// Stored as an int rather than a bool; the loading code writes 1 for accepted
        /// advertisements and 0 otherwise.
        /// </summary>
        public int AllowAdvertisement
        {
            get
            {
                return _allowAdvertisement;
            }
            set
            {
                if (_allowAdvertisement != value)
                {
                    _allowAdvertisement = value;
                    RaisePropertyChanged(_AllowAdvertisementChangedArgs);
                }
            }
        }

        public bool NeedToRegister
        {
            get
            {
                return _needToRegister;
            }
            set
            {
                if (_needToRegister != value)
                {
                    _needToRegister = value;
                    RaisePropertyChanged(_needToRegisterChangedArgs);
                }
            }
        }

        /// <summary>
        /// Does nothing beyond tracing entry; every field starts at its default (null strings, 0,
        /// false).
        /// </summary>
        public CustomerInfo()
        {
            using (Trace.LogEnter())
            {
            }
        }

        internal virtual void UpdateDataFromProductInfoFile(ProductType productType)
        {
            using (Trace.LogEnter())
            {
                // A new helper is created on every call, so the demographics file is read afresh
                // each time.
                UserDemographicsHelper userDemographicsHelper = new UserDemographicsHelper();
                Licensing.EULAProductInfo eULAProductInfo = userDemographicsHelper.ReadUserDemographicsFile();
                FirstName = eULAProductInfo.RegInfo.GetValueIfExist("FirstName");
                LastName = eULAProductInfo.RegInfo.GetValueIfExist("LastName");
                Email = eULAProductInfo.RegInfo.GetValueIfExist("Email");
                CompanyName = eULAProductInfo.RegInfo.GetValueIfExist("Company");
                // FieldOfProfession receives whatever is stored under the "IndustryCode" key, and
                // the next line maps it through the IndustryCodes table to fill
                // FieldOfProfessionCode.
                FieldOfProfession = eULAProductInfo.RegInfo.GetValueIfExist("IndustryCode");
                // The null check skips the table lookup, leaving the code null when no industry
                // value was read.
                FieldOfProfessionCode = ((FieldOfProfession != null) ? UserDemographicsConstants.IndustryCodes.GetValueIfExist(FieldOfProfession) : null);
                CountryCode = eULAProductInfo.RegInfo.GetValueIfExist("CountryCode");
                // SingleOrDefault yields null when no country matches and throws if more than one
                // entry has the same value; the cast throws if an entry's Value is not a string.
                SelectableEnumValuePair selectableEnumValuePair = UserDemographicsConstants.Countries.SingleOrDefault((SelectableEnumValuePair x) => (string)x.Value == CountryCode);
                // The entry's DisplayValue serves as a resource key, so Country ends up as text in
                // the current UI language; with no matching entry, Country is null.
                Country = ((selectableEnumValuePair != null) ? Strings.ResourceManager.GetString(selectableEnumValuePair.DisplayValue) : null);
                // The boolean flag becomes 1 or 0 to suit the int property.
                AllowAdvertisement = (eULAProductInfo.AcceptAdvertisements ? 1 : 0);
            }
        }

        /// <summary>
        /// NeedToRegister is not copied, so the copy always has it false.
        /// </summary>
        internal virtual CustomerInfo CreateCopyWithoutAccents()
        {
            using (Trace.LogEnter())
            {
                // The accent-stripping helper is resolved from ObjectFactory; only FirstName,
                // LastName, Email and CompanyName pass through it.
                StringManipulator instance = ObjectFactory.GetInstance<StringManipulator>();
                return new CustomerInfo
                {
                    FirstName = instance.RemoveAllAccents(FirstName),
                    LastName = instance.RemoveAllAccents(LastName),
                    Email = instance.RemoveAllAccents(Email),
                    CompanyName = instance.RemoveAllAccents(CompanyName),
                    Country = Country,
                    CountryCode = CountryCode,
                    FieldOfProfession = FieldOfProfession,
                    FieldOfProfessionCode = FieldOfProfessionCode,
                    AllowAdvertisement = AllowAdvertisement
                };
            }
        }
    }
}
