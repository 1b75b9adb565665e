using System.Collections.Generic;
using System.ComponentModel;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Core.UI.Wpf.Mvvm.Validation
{
    /// <summary>A view model that keeps one validation error text per property.</summary>
    public abstract class ValidationObservableObject : ObservableObject
    {
        private static readonly PropertyChangedEventArgs s_errorsChangedArgs = new PropertyChangedEventArgs("Errors");
        private static readonly PropertyChangedEventArgs s_hasErrorChangedArgs = new PropertyChangedEventArgs("HasError");

        protected ValidationObservableObject()
        {
            Errors = new Dictionary<string, string>();
            HasError = new ValidationErrorFlags(Errors);
        }

        /// <summary>The error text of each property that has one.</summary>
        [NotNotifyProperty]
        public Dictionary<string, string> Errors { get; private set; }

        /// <summary>HasError[property] tells whether the property has an error.</summary>
        [NotNotifyProperty]
        public ValidationErrorFlags HasError { get; private set; }

        protected void SetError(string propertyName, string errorMessage)
        {
            Errors[propertyName] = errorMessage;
            RaiseErrorsChanged();
        }

        protected void ClearError(string propertyName)
        {
            if (Errors.Remove(propertyName))
                RaiseErrorsChanged();
        }

        private void RaiseErrorsChanged()
        {
            RaisePropertyChanged(s_errorsChangedArgs);
            RaisePropertyChanged(s_hasErrorChangedArgs);
        }
    }
}
