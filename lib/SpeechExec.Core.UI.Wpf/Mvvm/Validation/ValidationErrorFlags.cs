using System.Collections.Generic;

namespace SpExec.Core.UI.Wpf.Mvvm.Validation
{
    /// <summary>Tells by property name whether a <see cref="ValidationObservableObject"/> holds an error for it.</summary>
    public sealed class ValidationErrorFlags
    {
        private readonly IDictionary<string, string> _errors;

        internal ValidationErrorFlags(IDictionary<string, string> errors)
        {
            _errors = errors;
        }

        public bool this[string propertyName] => _errors.ContainsKey(propertyName);
    }
}
