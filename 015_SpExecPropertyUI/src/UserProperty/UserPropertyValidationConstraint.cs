namespace SpExec.Property.UI.UserProperty
{
    /// Represents a property validation constraint (key and value)
    public class UserPropertyValidationConstraint
    {
        public UserPropertyValidationConstraint(UserPropertyValidationKey validationKey, object validationValue)
        {
            this.ValidationKey = validationKey;
            this.ValidationValue = validationValue;
        }

        /// Validation key, that represents the validation rule
        public UserPropertyValidationKey ValidationKey { get; private set; }

        /// Validation value needed as argument for the rule
        public object ValidationValue { get; set; }
    }
}
