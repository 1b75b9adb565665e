/*
 * Holds one typed dictation field for binding: its value, name, flags, allowed values and
 * validation constraints. Setting Value first turns empty numbers into zero and moves out-of-range
 * dates into range, then runs ValidateValue, then notifies. IsMandatory and Constraints also
 * revalidate when they change. Errors are stored under the Value property's name through the
 * ValidationObservableObject base. Subclasses override Value and ValidateValue, and read
 * _ValueCleared to copy the outcome onto their own properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SpExec.Common.Resources.Properties;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Property.Interface;
using SpExec.Core.UI.Wpf.Mvvm.Validation;

namespace SpExec.Property.UI.ViewModels
{
    public class DictationProperty : ValidationObservableObject, IDictationProperty
    {
        #region fields ...
        private string m_propertyId;
        #endregion fields ...

        #region properties ...
        protected IPropertyDataType _dataType;
        private IEnumerable _PreDefinedValues;
        protected Object _Value;
        private string _PropertyName;
        private bool _IsMandatory;
        private bool _IsReadOnly;
        private bool _IsEnabled;
        private List<ValidationConstraint> _Constraints;
        protected bool _ValueCleared;
        /// <summary>
        /// Inclusive range that the Value setter moves DATE and DATETIME values into.
        /// </summary>
        private readonly DateTime MinValidDate = new DateTime(1753, 1, 1);
        private readonly DateTime MaxValidDate = new DateTime(9998, 12, 31);
        #endregion properties ...
        public DictationProperty(string propertyId, IPropertyDataType dataType)
        {
            Trace.LogEnter("DictationProperty", "DictationProperty", "{0}", new object[] { propertyId });
            m_propertyId = propertyId;
            // Starts as an empty sequence, so bound lists see no null before predefined values are
            // assigned.
            _PreDefinedValues = Enumerable.Empty<string>();
            _dataType = dataType;
        }

        /// <summary>
        /// Each event argument is built once per property and reused. Its PropertyName string is
        /// also the key passed to SetError and ClearError.
        /// </summary>
        private static readonly PropertyChangedEventArgs _PreDefinedValuesChangedArgs = CreateArgs<DictationProperty>(o => o.PreDefinedValues);

        protected static readonly PropertyChangedEventArgs _ValueChangedArgs = CreateArgs<DictationProperty>(o => o.Value);
        private static readonly PropertyChangedEventArgs _PropertyNameChangedArgs = CreateArgs<DictationProperty>(o => o.PropertyName);

        private static readonly PropertyChangedEventArgs _IsMandatoryChangedArgs = CreateArgs<DictationProperty>(o => o.IsMandatory);
        private static readonly PropertyChangedEventArgs _IsReadOnlyChangedArgs = CreateArgs<DictationProperty>(o => o.IsReadOnly);
        private static readonly PropertyChangedEventArgs _IsEnabledChangedArgs = CreateArgs<DictationProperty>(o => o.IsEnabled);
        private static readonly PropertyChangedEventArgs _ConstraintsChangedArgs = CreateArgs<DictationProperty>(o => o.Constraints);

        protected bool HasMandatoryError()
        {
            Trace.LogEnter("DictationProperty", "HasMandatoryError");
            // Reads the virtual Value, so each subclass is judged by its own representation.
            // Equals on boxed values also needs matching types: a stored int 0 does not equal a
            // default of 0L. A null Value counts as empty. The IsMandatory and Constraints setters
            // skip validation while _Value is null.
            return IsMandatory && (Value == null || Value.Equals(_dataType.DefaultValue));
        }

        protected virtual void ValidateValue()
        {
            Trace.LogEnter("DictationProperty", "ValidateValue");
            // Reset first, so a subclass reading it after this call sees true only when this run
            // cleared the error.
            _ValueCleared = false;
            if (HasMandatoryError())
            {
                SetError(_ValueChangedArgs.PropertyName, Resources.ValidationErrorMandatory);
            }
            else
            {
                if (Constraints != null && Constraints.Count > 0)
                {
                    // Constraints are checked in list order against the _Value field. The first
                    // failure records its message and returns, so later constraints are not run
                    // and _ValueCleared stays false. A mandatory error skips the constraint checks
                    // entirely.
                    foreach (ValidationConstraint constraint in Constraints)
                    {
                        ValidationResult result = _dataType.Validate(_Value, constraint);
                        if (!result.IsValid)
                        {
                            SetError(_ValueChangedArgs.PropertyName, result.ErrorMessage);
                            return;
                        }
                    }
                }
                _ValueCleared = true;
                ClearError(_ValueChangedArgs.PropertyName);
            }
        }

        public IEnumerable PreDefinedValues
        {
            get { return _PreDefinedValues; }
            set
            {
                if (!ReferenceEquals(_PreDefinedValues, value))
                {
                    _PreDefinedValues = value;
                    RaisePropertyChanged(_PreDefinedValuesChangedArgs);
                }
            }
        }

        public IPropertyDataType PropertyDataType
        {
            get { return _dataType; }
        }

        public string PropertyId
        {
            get { return m_propertyId; }
        }

        public string PropertyName
        {
            get { return _PropertyName; }
            set
            {
                if (_PropertyName != value)
                {
                    _PropertyName = value;
                    RaisePropertyChanged(_PropertyNameChangedArgs);
                }
            }
        }

        public virtual Object Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    // A null INTEGER or FLOAT becomes zero, so clearing a numeric field stores a
                    // number instead of null.
                    if (_dataType.Type == "INTEGER" && value == null)
                    {
                        value = 0;
                    }
                    else if (_dataType.Type == "FLOAT" && value == null)
                    {
                        value = 0.0;
                    }
                    else if (_dataType.Type == "DATE" || _dataType.Type == "DATETIME")
                    {
                        if (value == null)
                        {
                            // A null date becomes DateTime.MinValue, which the range check below
                            // leaves as it is.
                            value = DateTime.MinValue;
                        }
                        DateTime date = (DateTime)value;
                        // Moves the date into MinValidDate..MaxValidDate but keeps
                        // DateTime.MinValue and DateTime.MaxValue unchanged. For example,
                        // 1600-05-01 becomes 1753-01-01 and 9999-06-01 becomes 9998-12-31. A value
                        // that is not a DateTime makes the cast above throw.
                        if (date < MinValidDate && date != DateTime.MinValue)
                        {
                            value = MinValidDate;
                        }
                        else if (date > MaxValidDate && date != DateTime.MaxValue)
                        {
                            value = MaxValidDate;
                        }
                    }
                    // The value is stored before validation so ValidateValue sees it. The change
                    // is raised only afterwards, so bindings read the value with its error state
                    // already set.
                    _Value = value;
                    ValidateValue();
                    RaisePropertyChanged(_ValueChangedArgs);
                }
            }
        }

        public bool IsReadOnly
        {
            get { return _IsReadOnly; }
            set
            {
                if (_IsReadOnly != value)
                {
                    _IsReadOnly = value;
                    RaisePropertyChanged(_IsReadOnlyChangedArgs);
                }
            }
        }

        public bool IsMandatory
        {
            get { return _IsMandatory; }
            set
            {
                if (_IsMandatory != value)
                {
                    _IsMandatory = value;
                    // Revalidates at once, so a field that becomes mandatory or optional updates
                    // its error without waiting for a new value.
                    if (_Value != null)
                        ValidateValue();
                    RaisePropertyChanged(_IsMandatoryChangedArgs);
                }
            }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    RaisePropertyChanged(_IsEnabledChangedArgs);
                }
            }
        }

        public List<ValidationConstraint> Constraints
        {
            get { return _Constraints; }
            set
            {
                if (!ReferenceEquals(_Constraints, value))
                {
                    _Constraints = value;
                    // Only a new list reference passes the check, so replacing the list
                    // revalidates the current value but changing items inside the same list does
                    // not.
                    if (_Value != null)
                        ValidateValue();
                    RaisePropertyChanged(_ConstraintsChangedArgs);
                }
            }
        }
        public bool IsEditableList { get; set; }
    }
}
