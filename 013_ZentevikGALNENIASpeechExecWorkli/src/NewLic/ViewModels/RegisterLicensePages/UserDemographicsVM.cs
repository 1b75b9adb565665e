/*
 * Builds and validates the registration fields of a user-details page and turns the edited values
 * back into a key/value dictionary. FillItems creates fourteen UserProperty entries in a fixed
 * order from a stored dictionary. It wires the two e-mail fields so the confirmation is compared
 * with the main address, and links the country choice to the state/province list. ValidateFields
 * and ValidateEmailFields walk that list and replace null strings with empty ones. RegInfo reads
 * the values back by position, so its indexes depend on the order set in FillItems.
 */
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using SpExec.Property.UI.UserProperty;
using SpExec.Core.UI.Wpf.Mvvm.Validation;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels.RegisterLicensePages
{
    public class UserDemographicsVM : ObservableObject
    {
        /// <summary>
        /// Set by FillItems to a List&lt;UserProperty&gt;; the validation methods and RegInfo cast
        /// it back to that type.
        /// </summary>
        IEnumerable _items;

        static readonly System.ComponentModel.PropertyChangedEventArgs _ItemsChangedArgs = ObservableObject.CreateArgs<UserDemographicsVM>(o => o.Items);
        public UserDemographicsVM(Dictionary<string, string> regInfo)
        {
            Trace.LogEnter();
            FillItems(regInfo);
        }

        /// <summary>
        /// Validate user demographics data fields
        /// </summary>
        /// <param name="setStringValues"> If set to true set empty string as a field value on errors. 
        /// This is required because we use WPF looseUpdate=true, which allows set properties to null </param>
        /// <returns></returns>
        public bool ValidateFields(bool setStringValues = true)
        {
            // Every field is checked, not just up to the first failure, so all null strings get
            // replaced in one pass. The result is false if any field failed. For example, a null
            // at index 3 and errors at index 5 return false with index 3 focused.
            Trace.LogEnter();

            var items = Items as List<UserProperty>;
            bool rValue = true;
            bool focusedFieldFound = false;
            bool hasErrors = false;

            // clear focused fields
            items.ForEach(x => x.IsFocused = false);

            foreach (var propertyItem in items)
            {
                // A null string makes the result false either way. Only when setStringValues is
                // true does it also count toward focus and get an empty value.
                if (propertyItem.Type == UserPropertyType.String && propertyItem.Value == null)
                {
                    if (setStringValues)
                    {
                        hasErrors = true;
                        propertyItem.Value = string.Empty;
                    }
                    rValue = false;
                }
                else if (propertyItem.Errors.Any())
                {
                    hasErrors = true;
                    rValue = false;
                }

                // hasErrors is never reset. So this runs on the first field that set it, and
                // focusedFieldFound then keeps every later field from taking focus.
                if (hasErrors && !focusedFieldFound)
                {
                    propertyItem.IsFocused = true;
                    focusedFieldFound = true;
                }
            }


            return rValue;
        }

        public bool ValidateEmailFields()
        {
            Trace.LogEnter();
            // Only fields with IsValidationNeeded decide the result, and in FillItems just the two
            // e-mail fields set it. Every other null string is still replaced by an empty string
            // but cannot make the result false.
            bool rValue = true;
            var items = Items as List<UserProperty>;

            foreach (var propertyItem in items)
            {
                if (propertyItem.IsValidationNeeded)
                {
                    if (propertyItem.Type == UserPropertyType.String && propertyItem.Value == null)
                    {
                        propertyItem.Value = string.Empty;
                        rValue = false;
                    }
                    else if (propertyItem.Errors.Any())
                    {
                        rValue = false;
                    }
                }
                else
                {
                    if (propertyItem.Type == UserPropertyType.String && propertyItem.Value == null)
                    {
                        propertyItem.Value = string.Empty;
                    }
                }
            }

            return rValue;
        }

        private void FillItems(Dictionary<string, string> regInfo) 
        {
            Trace.LogEnter();
            var propEmail = new MandatoryUserProperty()
            {
                IsValidationNeeded = true,
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsEmail,
                Value = regInfo.GetValueIfExist("Email"),
                HintText = CommonStrings.TextUserDemographicsEmailHint,
                Constraints = new List<UserPropertyValidationConstraint>()
                {
                    new UserPropertyValidationConstraint(UserPropertyValidationKey.EmailSyntax, null),
                }
            };

            // The confirmation starts with the same stored e-mail. Its EmailMatching constraint is
            // seeded with the main address value at creation.
            var propConfirmEmail = new MandatoryUserProperty()
            {
                IsValidationNeeded = true,
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsConfirmEmail,
                Value = regInfo.GetValueIfExist("Email"),
                HintText = CommonStrings.TextUserDemographicsConfirmEmailHint,
                Constraints = new List<UserPropertyValidationConstraint>()
                {
                    new UserPropertyValidationConstraint(UserPropertyValidationKey.EmailSyntax, null),
                    new UserPropertyValidationConstraint(UserPropertyValidationKey.EmailMatching, propEmail.Value)
                }
            };

            // Copies the current main address into the confirmation's EmailMatching constraint.
            // SingleOrDefault gives null when no such constraint exists and throws if there were
            // two.
            Action<object> emailValidateAction = val =>
            {
                UserPropertyValidationConstraint dr = propConfirmEmail.Constraints.SingleOrDefault(x => x.ValidationKey == UserPropertyValidationKey.EmailMatching);
                if (dr != null)
                {
                    dr.ValidationValue = propEmail.Value;
                }
            };

            // Editing the main address refreshes the comparison value first, then re-runs the
            // confirmation field's validation against it. In this order the check uses the new
            // address, not the old one.
            propEmail.ValueChanged += val =>
            {
                emailValidateAction(val);
                propConfirmEmail.ValidateValue();
            };

            // Editing the confirmation only refreshes the comparison value; ValidateValue is not
            // called from here.
            propConfirmEmail.ValueChanged += emailValidateAction;

            var propTelephone = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsTelephone,
                Value = regInfo.GetValueIfExist("PhoneNr"),
                HintText = CommonStrings.TextUserDemographicsTelephoneHint
            };
            var propAddress = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsAddress,
                Value = regInfo.GetValueIfExist("Address"),
                HintText = CommonStrings.TextUserDemographicsAddressHint
            };

            var propFirstName = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsFirstName,
                Value = regInfo.GetValueIfExist("FirstName"),
                HintText = CommonStrings.TextUserDemographicsFirstName
            }; 

            // The zip code is mandatory with a minimum length of one character.
            var propZipCode = new MandatoryUserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsZipPostalCode,
                Value = regInfo.GetValueIfExist("ZipCode"),
                HintText = CommonStrings.TextUserDemographicsZipPostalCode,
                Constraints = new List<UserPropertyValidationConstraint>()
                {
                    new UserPropertyValidationConstraint(UserPropertyValidationKey.MinLength, 1)
                }
            }; 
            var propLastName = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsLastName,
                Value = regInfo.GetValueIfExist("LastName"),
                HintText = CommonStrings.TextUserDemographicsLastName
            };
            var propCity = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsCity,
                Value = regInfo.GetValueIfExist("City"),
                HintText = CommonStrings.TextUserDemographicsCity
            };
            var propCompanyName = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsCompanyName,
                Value = regInfo.GetValueIfExist("Company"),
                HintText = CommonStrings.TextUserDemographicsCompanyName
            };
            // Starts with the empty-state list; countryUpdateAction below replaces its choices
            // once the country is known.
            var propStateProvince = new UserProperty()
            {
                Type = UserPropertyType.Enum,
                PropertyName = CommonStrings.TextUserDemographicsStateProvince,
                PropertyDataType = new EnumPropertyDataType(UserDemographicsConstants.EmptyState),
                EnumValue = UserDemographicsConstants.EmptyState[0]
            };
            // Each country's DisplayValue is used as a resource name looked up in CommonStrings,
            // while the value stays the country code.
            List <SelectableEnumValuePair> tempCountriesList = new List<SelectableEnumValuePair>();
            foreach (var item in UserDemographicsConstants.Countries)
            {
                tempCountriesList.Add(new SelectableEnumValuePair(CommonStrings.ResourceManager.GetString(item.DisplayValue), item.Value));
            }
            var propCountry = new MandatoryUserProperty()
            {
                Type = UserPropertyType.Enum,
                PropertyName = CommonStrings.TextUserDemographicsCountry,
                PropertyDataType = new EnumPropertyDataType(tempCountriesList.ToArray())
            };   
            
            /// Take care about State / Province logic
            Action<object, bool> countryUpdateAction = (countryValue, initFromXml) =>
            {
                // US, CA and AU get their own state list and enable the field. Any other code gets
                // the empty list and disables it.
                SelectableEnumValuePair[] states;
                switch ((string)countryValue)
                {
                    case "US":
                        states = UserDemographicsConstants.UsaStates;
                        propStateProvince.IsEnabled = true;
                        break;
                    case "CA":
                        states = UserDemographicsConstants.CanadaStates;
                        propStateProvince.IsEnabled = true;
                        break;
                    case "AU":
                        states = UserDemographicsConstants.AustraliaStates;
                        propStateProvince.IsEnabled = true;
                        break;
                    default:
                        states = UserDemographicsConstants.EmptyState;
                        propStateProvince.IsEnabled = false;
                        break;
                }
                
                propStateProvince.PropertyDataType = new EnumPropertyDataType(states);

                // The stored value has the code_name form that RegInfo writes. Cutting at the
                // first underscore keeps the code, e.g. "NY_New York" gives "NY". Without an
                // underscore, IndexOf returns -1 and Remove throws. The error is logged and the
                // whole string is kept.
                string storedStateProvince = regInfo.GetValueIfExist("StateProvince");
                if (!string.IsNullOrEmpty(storedStateProvince))
                {
                    try
                    {
                        storedStateProvince = storedStateProvince.Remove(storedStateProvince.IndexOf('_'));
                    }
                    catch (Exception e)
                    {
                        Trace.LogError(e);
                    }
                }

                // SingleOrDefault yields null when no state in the current list has that code, and
                // throws if two share it.
                SelectableEnumValuePair temp = states.SingleOrDefault((x) => (string)x.Value == storedStateProvince);
                // The stored state is restored only when initFromXml is true and it matches an
                // entry. Otherwise the selection goes to the first entry of the new list.
                if (initFromXml && temp != null)
                {
                    propStateProvince.EnumValue = temp;
                }
                else
                {
                    propStateProvince.EnumValue = states[0];
                }
            };

            // Country precedence is the stored CountryCode, then the two-letter code from the
            // common registry settings, then the first list entry.
            var regCountry = tempCountriesList.SingleOrDefault((x) => (string)x.Value == regInfo.GetValueIfExist("CountryCode"));
            if (regCountry != null)
            {
                propCountry.EnumValue = regCountry;
            }
            else
            {
                string countryCode = CommonRegistrySettings.CommonInstance.TwoLetterCountryCode;
                SelectableEnumValuePair countryFromCode = tempCountriesList.SingleOrDefault((x) => (string)x.Value == countryCode);
                if (countryFromCode != null)
                {
                    propCountry.EnumValue = countryFromCode;                    
                }
                else
                {
                    propCountry.EnumValue = tempCountriesList[0];
                }
            }            
            // EnumValue was already set before the handler is attached, so the action is called
            // once by hand. The flag is true so the stored state can be restored. Later country
            // changes arrive through EnumValueChanged.
            countryUpdateAction(propCountry.EnumValue.Value, true);
            propCountry.EnumValueChanged += countryUpdateAction;

            var propIndustry = new UserProperty()
            {
                Type = UserPropertyType.Enum,
                PropertyName = CommonStrings.TextUserDemographicsIndustry,
                PropertyDataType = new EnumPropertyDataType(UserDemographicsConstants.Industries)
            };
            // The stored IndustryCode is used if it matches an entry, otherwise the first entry.
            var regIndustry = UserDemographicsConstants.Industries.SingleOrDefault((x) => (string)x.Value == regInfo.GetValueIfExist("IndustryCode"));
            if (regIndustry != null)
            {
                propIndustry.EnumValue = regIndustry;
            }
            else
            {
                propIndustry.EnumValue = UserDemographicsConstants.Industries[0];
            }
            var propPlaceOfPurchase = new UserProperty()
            {
                Type = UserPropertyType.String,
                PropertyName = CommonStrings.TextUserDemographicsPlaceOfPurchase,
                Value = regInfo.GetValueIfExist("PlaceOfPurchase"),
                HintText = CommonStrings.TextUserDemographicsPlaceOfPurchaseHint
            };
            // An unnamed blank field at index 8 of the list; RegInfo never reads it.
            var emptyField = new UserProperty()
            {
                Type = UserPropertyType.String,
                Value = "",
                PreDefinedValues = new string[] { "" }
            };
            // RegInfo's hard-coded indexes rely on this order, so moving or inserting an entry
            // shifts every later index.
            Items = new List<UserProperty>()
            {
                propEmail,
                propConfirmEmail,
                propFirstName,
                propLastName,                
                propCompanyName,
                propIndustry,
                propPlaceOfPurchase,
                propTelephone,
                emptyField,
                propAddress,
                propZipCode,
                propCity,
                propCountry,
                propStateProvince
            };
        }

        public IEnumerable Items
        {
            get => _items;
            set
            {
                // Reference comparison, so assigning the same list instance raises no
                // notification.
                if (_items != value)
                {
                    _items = value;
                    RaisePropertyChanged(_ItemsChangedArgs);
                }
            }
        }

        public Dictionary<string, string> RegInfo
        {
            get
            {
                // A new dictionary is built on each read, and all twelve keys are always present.
                Dictionary<string, string> regInfo = new Dictionary<string, string>();
                var items = Items as List<UserProperty>;
                var stateProvince = items[13].EnumValue;
                // The state is written as code_display name. For example, value "NY" with display
                // "New York" gives "NY_New York". An empty code gives an empty string.
                string sp = !string.IsNullOrEmpty(stateProvince.Value as string) ? (stateProvince.Value as string) + "_" + stateProvince.DisplayValue : "";

                Action<string, string> fillRegInfo = ((regInfoFieldName, val) =>
                {
                    // Null or empty values are stored as empty strings, so no value in the
                    // dictionary is null.
                    regInfo.Add(regInfoFieldName, string.IsNullOrEmpty(val) ? "" : val);
                });

                // The confirmation e-mail at index 1 and the blank field at index 8 are not
                // written.
                fillRegInfo("Email", items[0].Value as string);
                fillRegInfo("FirstName", items[2].Value as string);
                fillRegInfo("LastName", items[3].Value as string);
                fillRegInfo("PhoneNr", items[7].Value as string);
                fillRegInfo("Company", items[4].Value as string);
                fillRegInfo("Address", items[9].Value as string);
                fillRegInfo("City", items[11].Value as string);
                fillRegInfo("ZipCode", items[10].Value as string);
                fillRegInfo("CountryCode", items[12].EnumValue.Value as string);
                fillRegInfo("StateProvince", sp);
                fillRegInfo("IndustryCode", items[5].EnumValue.Value as string);
                fillRegInfo("PlaceOfPurchase", items[6].Value as string);

                return regInfo;
            }            
        }
    }
}
