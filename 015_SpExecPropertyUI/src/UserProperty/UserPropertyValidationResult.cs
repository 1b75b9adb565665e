namespace SpExec.Property.UI.UserProperty
{
    /// Represents a property validation result
    public class UserPropertyValidationResult
    {
        public UserPropertyValidationResult(bool isValid, string errorMessage)
        {
            this.IsValid = isValid;
            this.ErrorMessage = errorMessage;
        }

        /// Indicator if this validation succeeded
        public bool IsValid { get; private set; }

        /// A specific error message about why this validation rule does not match
        public string ErrorMessage { get; private set; }
    }
}
