/*
 * A user settings text field whose Value is kept trimmed and announced both through
 * property-changed notification and through the ValueChanged event.
 */
using System;
using System.ComponentModel;

namespace SpExec.Property.UI.UserProperty
{
    public class EmailUserProperty : SpExec.Property.UI.UserProperty.UserProperty
    {
        private static readonly PropertyChangedEventArgs _ValueChangedArgs = CreateArgs<EmailUserProperty>(o => o.Value);
        /// <summary>
        /// Value changed event
        /// </summary>
        public event Action<object> ValueChanged;

        public string Value
        {
            get { return (string)_value; }
            // Stores the trimmed value, notifies bindings, raises ValueChanged with the stored
            // value, then validates. A null value is stored as null.
            set { if ((string)_value != value) { _value = value != null ? value.Trim() : value; RaisePropertyChanged(_ValueChangedArgs); ValueChanged?.Invoke(_value); ValidateValue(); } }
        }
    }
}
