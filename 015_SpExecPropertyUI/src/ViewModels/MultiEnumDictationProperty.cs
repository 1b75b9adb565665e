/*
 * Multi-choice dictation field whose state is the IsSelected flag on each pair in the
 * MultiEnumPropertyDataType value range. Setting Value parses a comma-separated storage string and
 * marks exactly the listed pairs as selected. Reading Value asks the formatter to turn the current
 * selection back into a storage string. Validation copies the Value error onto ValueText, as the
 * single-choice field does.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Common.Resources.Properties;
using SpExec.Common.Utility;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using System;
using System.ComponentModel;
using System.Linq;

namespace SpExec.Property.UI.ViewModels
{
    public class MultiEnumDictationProperty : DictationProperty
    {
        private static readonly PropertyChangedEventArgs _ValueTextChangedArgs = CreateArgs<MultiEnumDictationProperty>(o => o.ValueText);

        private string _ValueText;
        private MultiEnumPropertyDataType _enumDataType;

        public const char MULTI_ENUM_SEPARATOR_CHAR = ',';

        private IPropertyValueFormatter _formatter;

        public MultiEnumDictationProperty(string propertyId, SelectableEnumValuePair[] valuePairs, IPropertyValueFormatter formatter) : base(propertyId, new MultiEnumPropertyDataType(valuePairs))
        {
            Trace.LogEnter("MultiEnumDictationProperty", "MultiEnumDictationProperty", "{0}", new object[] { propertyId });
            _enumDataType = (MultiEnumPropertyDataType)_dataType;
            _formatter = formatter;
        }

        protected override void ValidateValue()
        {
            Trace.LogEnter("MultiEnumDictationProperty", "ValidateValue");
            base.ValidateValue();
            if (_ValueCleared)
            {
                ClearError(_ValueTextChangedArgs.PropertyName);
            }
            if (HasError[_ValueChangedArgs.PropertyName] && !HasError[_ValueTextChangedArgs.PropertyName])
            {
                Errors.Add(_ValueTextChangedArgs.PropertyName, Errors[_ValueChangedArgs.PropertyName]);
            }
            RaisePropertyChanged(_ValueTextChangedArgs);
        }

        private void UpdateSelection(string storageValue)
        {
            Trace.LogEnter("MultiEnumDictationProperty", "UpdateSelection", "{0}", new object[] { storageValue });
            string[] results = new string[] { };
            // Null, empty or whitespace-only input leaves the list empty, so every pair ends up
            // unselected.
            if (!(string.IsNullOrEmpty(storageValue) || String.IsNullOrEmpty(storageValue.Trim())))
            {
                // Splitting drops empty entries, and each part is then trimmed: " a, b ,,c "
                // yields a, b and c.
                results = storageValue.Trim().Split(new char[] { MULTI_ENUM_SEPARATOR_CHAR }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = results[i].Trim();
                }
            }
            // Enums are reused. All values are cheked, to uncheck the not requested ones
            foreach (SelectableEnumValuePair sev in _enumDataType.ValueRange)
            {
                // Matches by the exact string form of each pair's Value; names not found in the
                // range are ignored.
                sev.IsSelected = results.Contains(sev.Value.ToString());
            }
        }

        public override object Value
        {
            get
            {
                // Built fresh from the flags on every read, so it also reflects selections changed
                // directly on the pairs.
                return _formatter.FormatMultiEnumToStorageString(_enumDataType.ValueRange);
            }

            set
            {
                // A null value throws here, so callers pass an empty string to clear the
                // selection.
                UpdateSelection(value.ToString());
                ValidateValue();
                RaisePropertyChanged(_ValueChangedArgs);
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
