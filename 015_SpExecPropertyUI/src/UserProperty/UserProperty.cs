/*
 * A view model for one editable user-data field: it holds free text in Value or a chosen
 * SelectableEnumValuePair in EnumValue, raises a change notification for each bindable property,
 * and checks the content against a list of UserPropertyValidationConstraint. Setting Value or
 * EnumValue first raises PropertyChanged, then the matching event, then runs ValidateValue or
 * ValidateEnumValue. Replacing Constraints re-runs whichever validation has content. Both
 * validations record errors through the inherited SetError and ClearError under the Value
 * property's name, so a text error and a selection error share one slot. Each validation stops at
 * the first failing constraint.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using SpExec.Core.UI.Wpf.Mvvm.Validation;
using SpExec.Property.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SpExec.Property.UI.UserProperty
{
    public class UserProperty : ValidationObservableObject
    {
        /// <summary>
        /// Both password rules use this length. They check the trimmed text, so leading or trailing
        /// spaces do not count toward the eight characters.
        /// </summary>
        private const int PasswordMinimumLength = 8;

        /// <summary>
        /// These argument objects are built once per type and reused for every notification.
        /// _ValueChangedArgs.PropertyName is also the error key for both validations.
        /// </summary>
        private static readonly PropertyChangedEventArgs _ValueChangedArgs =
            CreateArgs<UserProperty>(o => o.Value);
        private static readonly PropertyChangedEventArgs _PropertyNameChangedArgs =
            CreateArgs<UserProperty>(o => o.PropertyName);
        private static readonly PropertyChangedEventArgs _ConstraintsChangedArgs =
            CreateArgs<UserProperty>(o => o.Constraints);
        protected static readonly PropertyChangedEventArgs _EnumValueChangedArgs =
            CreateArgs<UserProperty>(o => o.EnumValue);
        protected static readonly PropertyChangedEventArgs _PropertyDataTypeChangedArgs =
            CreateArgs<UserProperty>(o => o.PropertyDataType);
        protected static readonly PropertyChangedEventArgs _IsEnabledChangedArgs =
            CreateArgs<UserProperty>(o => o.IsEnabled);
        protected static readonly PropertyChangedEventArgs _IsFocusedChangedArgs =
            CreateArgs<UserProperty>(o => o.IsFocused);

        protected object _value;
        private string _propertyName;
        private List<UserPropertyValidationConstraint> _constraints;
        private SelectableEnumValuePair _enumValue;
        private IPropertyDataType _propertyDataType;
        private bool _isEnabled;
        private bool _isFocused;
        private bool _isValidationNeeded;
        /// <summary>
        /// Set to false at the start of each ValidateValue run that has a value, and set to true
        /// only when that run passes every constraint. A null value leaves it unchanged, and
        /// ValidateEnumValue never touches it.
        /// </summary>
        protected bool _valueCleared;

        public RelayCommand<object> GotFocusCommand { get; set; }

        /// This event is fired, when the enum value has changed
        public event Action<object, bool> EnumValueChanged;

        /// This event is fired, when the value has changed
        public event Action<object> ValueChanged;


        /// <summary>
        /// IsEnabled is assigned through its setter, so it starts true and raises a PropertyChanged
        /// before any listener can be attached. PreDefinedValues starts as an empty array, not
        /// null.
        /// </summary>
        public UserProperty()
        {
            Trace.LogEnter( "UserProperty", "UserProperty" );
            PreDefinedValues = new string[] { };
            IsEnabled = true;
            // The text box comes in as object, so the view model's type holds no WPF type and loads without WPF.
            GotFocusCommand = new RelayCommand<object> ( (textBox) => { if ( IsFocused ) { ((TextBox)textBox).SelectAll(); } } );
        }

        /// Validate if the current property value if it matches the configured validation constraints
        public void ValidateValue()
        {
            Trace.LogEnter("UserProperty", "ValidateValue");

            // With no value, nothing is checked, and the previous error and _valueCleared stay as
            // they were.
            if (_value is null)
                return;

            _valueCleared = false;

            if (Constraints != null)
            {
                if (Constraints.Count > 0)
                {
                    foreach (UserPropertyValidationConstraint constraint in Constraints)
                    {
                        UserPropertyValidationResult result = new UserPropertyValidationResult(true, "");
                        // Every rule sees the trimmed text. For example, "  ab " becomes "ab",
                        // length 2, which fails a MinLength of 3.
                        string valueText = _value.ToString().Trim();

                        switch (constraint.ValidationKey)
                        {
                            case UserPropertyValidationKey.MinLength:
                                // ValidationValue is unboxed with (int), so it must hold a boxed
                                // int; a long or a string there throws InvalidCastException.
                                if (valueText.Length < (int)constraint.ValidationValue)
                                    result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorValueTooShort);
                                break;

                            case UserPropertyValidationKey.MaxLength:
                                if (valueText.Length > (int)constraint.ValidationValue)
                                    result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorValueTooLong);
                                break;

                            case UserPropertyValidationKey.EmailSyntax:
                                if (!StringHelper.IsEmailFormat(valueText))
                                    result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorInvalidEmailSyntax);
                                break;

                            case UserPropertyValidationKey.EmailMatching:
                                // A null reference string skips the comparison, so the rule
                                // passes.
                                string reference1 = (string)constraint.ValidationValue;
                                if (reference1 != null)
                                    if (!StringHelper.compare(valueText, reference1.ToString(), true))
                                        result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorEmailsNotMatching);
                                break;

                            case UserPropertyValidationKey.NameSyntax:
                                if (string.IsNullOrWhiteSpace(valueText))
                                {
                                    // The bool in ValidationValue is read only when the text is
                                    // blank. True picks the last-name message and false the
                                    // first-name message.
                                    bool isLastName = (bool)constraint.ValidationValue;
                                    result = new UserPropertyValidationResult(false, isLastName ? CommonErrorStrings.ErrorInvalidLastNameSyntax : CommonErrorStrings.ErrorInvalidFirstNameSyntax);
                                }
                                break;

                            case UserPropertyValidationKey.GenericFieldSyntax:
                                if (string.IsNullOrWhiteSpace(valueText))
                                    result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorInvalidFieldSyntax);
                                break;

                            case UserPropertyValidationKey.PasswordSyntax:
                            case UserPropertyValidationKey.PasswordSyntaxForSpeechProfile:
                                // The check fails when the trimmed text is shorter than eight
                                // characters, lacks a lowercase letter, an uppercase letter or a
                                // digit (one regex lookahead each), or contains a semicolon. For
                                // example, "Abcdefg1" passes, "abcdefg1" fails for lack of an
                                // uppercase letter, and "Abcdef1" is one character short.
                                if (valueText.Length < PasswordMinimumLength ||
                                    !Regex.Match(valueText, @"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9]).+$").Success ||
                                    valueText.Contains(';') )
                                {
                                    var msg = constraint.ValidationKey == UserPropertyValidationKey.PasswordSyntaxForSpeechProfile ? CommonErrorStrings.ErrorInvalidPasswordSyntaxForSpeechProfile : CommonErrorStrings.ErrorInvalidPasswordSyntax;
                                    result = new UserPropertyValidationResult(false, msg );
                                }
                                break;

                            // This rule differs from EmailMatching only in passing false rather
                            // than true as the last argument of StringHelper.compare.
                            case UserPropertyValidationKey.PasswordMatching:
                                string reference2 = (string)constraint.ValidationValue;
                                if (reference2 != null)
                                    if (!StringHelper.compare(valueText, reference2.ToString(), false))
                                        result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorPasswordsNotMatching);
                                break;

                            default:
                                // Any key not listed here throws, including PseudoEnumItem, so a
                                // property with a non-null Value may carry only text rules.
                                throw new Exception("Validation rule not yet implemented!");
                        }
                        if (!result.IsValid)
                        {
                            // Validation stops at the first failure. For example, with MinLength
                            // placed before EmailSyntax, a two-character address reports only the
                            // length message.
                            SetError(_ValueChangedArgs.PropertyName, result.ErrorMessage);
                            return;
                        }
                    }
                }
            }
            // This point is reached when Constraints is null, when it is empty, or when every rule
            // passed; in all three cases the error is cleared.
            _valueCleared = true;
            ClearError(_ValueChangedArgs.PropertyName);
        }

        /// Validate if selected enum value if it matches the configured validation constraints
        public void ValidateEnumValue()
        {
            Trace.LogEnter( "UserProperty", "ValidateEnumValue" );
            if (_enumValue == null) 
            {
                return;
            }
            if (Constraints != null)
            {
                if (Constraints.Count > 0)
                {
                    foreach (UserPropertyValidationConstraint constraint in Constraints)
                    {
                        UserPropertyValidationResult result = new UserPropertyValidationResult(true, "");

                        // Only PseudoEnumItem is handled here; any other key throws. So while a
                        // selection is set, the list cannot also hold text rules.
                        if (constraint.ValidationKey == UserPropertyValidationKey.PseudoEnumItem)
                        {
                            try
                            {
                                // Guid and string values are compared by value. A cast on
                                // ValidationValue throws if it holds another type, or null where a
                                // Guid is expected; the empty catch then leaves the rule passing.
                                // A selected value of any other type is never rejected.
                                if (_enumValue.Value is Guid )
                                {
                                    if ((Guid)_enumValue.Value == (Guid)constraint.ValidationValue)
                                        result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorInvalidFieldSyntax);
                                }
                                else if (_enumValue.Value is string )
                                {
                                    if ((string)_enumValue.Value == (string)constraint.ValidationValue)
                                        result = new UserPropertyValidationResult(false, CommonErrorStrings.ErrorInvalidFieldSyntax);
                                }
                            }
                            catch { }
                        }
                        else
                            throw new Exception("Validation rule not yet implemented!");

                        if (!result.IsValid)
                        {
                            // The error goes under the Value property's name, the same slot
                            // ValidateValue uses, so a later text validation can overwrite or
                            // clear this message.
                            SetError(_ValueChangedArgs.PropertyName, result.ErrorMessage);
                            return;
                        }
                    }
                }
            }
            ClearError(_ValueChangedArgs.PropertyName);
        }

        /// The current value.
        public virtual object Value
        {
            get
            {
                return _value;
            }
            set
            {
                // != on object compares references. Two distinct but equal strings, or two boxes
                // of the same number, therefore count as a change and fire the notifications
                // again.
                if (_value != value)
                {
                    _value = value;
                    // Listeners run before validation, so any error state they read still belongs
                    // to the previous value.
                    RaisePropertyChanged(_ValueChangedArgs);
                    ValueChanged?.Invoke(_value);
                    ValidateValue();
                }
            }
        }

        /// property name that will be used as label
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                if (_propertyName != value)
                {
                    _propertyName = value;
                    RaisePropertyChanged(_PropertyNameChangedArgs);
                }
            }
        }

        /// Validation constraints are a list of patterns that must match the
        /// current value, to be considered valid
        public List<UserPropertyValidationConstraint> Constraints
        {
            get
            {
                return _constraints;
            }
            set
            {
                // The list is compared by reference. Adding to or removing from the current list
                // in place does not re-validate; only assigning a different list does.
                if (_constraints != value)
                {
                    _constraints = value;
                    // Validation runs before Constraints' PropertyChanged, so listeners already
                    // see the updated error state.
                    if (_value != null)
                        ValidateValue();
                    if (_enumValue != null)
                        ValidateEnumValue();
                    RaisePropertyChanged(_ConstraintsChangedArgs);
                }
            }
        }

        /// Indicates the type of the current property
        public UserPropertyType Type { get; set; }

        /// the list of predefined values, the user can only choose from these entities
        public IEnumerable PreDefinedValues { get; set; }

        /// Currently hard coded to true.
        public bool IsEditableList { get { return true; } } 

        /// Currently hard coded to false.
        public bool IsMandatory { get { return false; } }

        /// is validation needed for the current property
        public bool IsValidationNeeded
        {
            get
            {
                return _isValidationNeeded;
            }
            set
            {
                _isValidationNeeded = value;
            }
        }

        /// The selected enum value.
        public SelectableEnumValuePair EnumValue
        {
            get
            {
                return _enumValue;
            }
            set
            {
                if (_enumValue != value)
                {
                    _enumValue = value;
                    RaisePropertyChanged(_EnumValueChangedArgs);
                    // The handler receives the pair's value, not the pair, or null when the
                    // selection is cleared. This setter always passes false as the second
                    // argument.
                    EnumValueChanged?.Invoke(_enumValue?.Value, false);
                    ValidateEnumValue();
                }
            }
        }

        /// The property data type we use
        public IPropertyDataType PropertyDataType
        {
            get
            {
                return _propertyDataType;
            }
            set
            {
                if (_propertyDataType != value)
                {
                    _propertyDataType = value;
                    RaisePropertyChanged(_PropertyDataTypeChangedArgs);
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged(_IsEnabledChangedArgs);
                }
            }
        }

        public bool IsFocused
        {
            get
            {
                return _isFocused;
            }
            set
            {
                if (_isFocused != value)
                {
                    _isFocused = value;
                    RaisePropertyChanged(_IsFocusedChangedArgs);
                }
            }
        }

        // A watermark that is shown when property values is not set.
        public string HintText { get; set; }

        public bool IsPassword { get; set; }
    }
}
