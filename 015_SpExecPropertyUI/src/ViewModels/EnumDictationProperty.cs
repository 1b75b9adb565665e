/*
 * Single-choice dictation field whose value is one SelectableEnumValuePair from the
 * EnumPropertyDataType built in the constructor. Setting Value finds the matching pair in the
 * value range by its string form and selects it. Reading Value returns the selected pair's Value,
 * or 0 when nothing is selected. After base validation, the Value error is copied to ValueText, so
 * a control bound to the text shows the same message.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Resources.Properties;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using System.ComponentModel;

namespace SpExec.Property.UI.ViewModels
{
    public class EnumDictationProperty : DictationProperty
    {
        private static readonly PropertyChangedEventArgs _ValueTextChangedArgs = CreateArgs<EnumDictationProperty>(o => o.ValueText);
        private static readonly PropertyChangedEventArgs _EnumValueChangedArgs = CreateArgs<EnumDictationProperty>(o => o.EnumValue);

        private string _ValueText;
        private EnumPropertyDataType _enumDataType;
        private SelectableEnumValuePair _EnumValue;

        public EnumDictationProperty(string propertyId, SelectableEnumValuePair[] valuePairs) : base(propertyId, new EnumPropertyDataType(valuePairs))
        {
            Trace.LogEnter("EnumDictationProperty", "EnumDictationProperty", "{0}", new object[] { propertyId });
            _enumDataType = (EnumPropertyDataType)_dataType;
        }
        protected override void ValidateValue()
        {
            Trace.LogEnter("EnumDictationProperty", "ValidateValue");
            base.ValidateValue();
            // Clears the text error only when the base run cleared the Value error, which keeps
            // both keys in step.
            if (_ValueCleared)
            {
                ClearError(_ValueTextChangedArgs.PropertyName);
            }
            // Copies the Value message to ValueText only when ValueText has no error yet, so an
            // existing text error is kept as it is.
            if (HasError[_ValueChangedArgs.PropertyName] && !HasError[_ValueTextChangedArgs.PropertyName])
            {
                Errors.Add(_ValueTextChangedArgs.PropertyName, Errors[_ValueChangedArgs.PropertyName]);
            }
            RaisePropertyChanged(_ValueTextChangedArgs);
        }
        
        private void UpdateSelection(string storageValue)
        {
            Trace.LogEnter("EnumDictationProperty", "UpdateSelection", "{0}", new object[] { storageValue });
            foreach (SelectableEnumValuePair sev in _enumDataType.ValueRange)
            {
                // Compares by string form: a storage value "2" selects the pair whose Value prints
                // as "2". When several pairs match, the last one wins; when none match, EnumValue
                // keeps its previous selection.
                if (sev.Value.ToString() == storageValue)
                {
                    EnumValue = sev;
                }
            }
        }
        
        public override object Value
        {
            get
            {
                if (EnumValue != null)
                {
                    return EnumValue.Value;
                }
                return 0;
            }

            set
            {
                // The selection alone holds the state here. This setter validates and notifies on
                // every call, even when the value is unchanged.
                UpdateSelection(value.ToString());
                ValidateValue();
                RaisePropertyChanged(_ValueChangedArgs);
            }
        }

        public SelectableEnumValuePair EnumValue
        {
            get { return _EnumValue; }
            set
            {
                if (!ReferenceEquals(_EnumValue, value))
                {
                    _EnumValue = value;
                    RaisePropertyChanged(_EnumValueChangedArgs);
                    // Also raises Value, because Value is derived from the selected pair.
                    RaisePropertyChanged(_ValueChangedArgs);
                }
            }
        }

        public string ValueText
        {
            get { return _ValueText; }
            private set
            {
                if (_ValueText != value)
                {
                    _ValueText = value;
                    RaisePropertyChanged(_ValueTextChangedArgs);
                }
            }
        }
    }
}
