/*
 * A user settings field whose display name always ends with the required-field marker " *".
 */
using System.ComponentModel;

namespace SpExec.Property.UI.UserProperty
{
    public class MandatoryUserProperty : UserProperty
    {
        private static readonly PropertyChangedEventArgs _PropertyNameChangedArgs = CreateArgs<MandatoryUserProperty>(o => o.PropertyName);

        private string _propertyName;

        public string PropertyName
        {
            get { return _propertyName; }
            // Appends the marker once: "Name" becomes "Name *", and "Name *" stays as it is. The
            // value must be non-null for EndsWith.
            set { if(_propertyName != value)
                { _propertyName = value.EndsWith(" *") ? value : $"{value} *";  RaisePropertyChanged(_PropertyNameChangedArgs); } }
        }
    }
}
