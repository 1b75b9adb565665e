namespace SpExec.Property.Interface
{
	/// <summary>
	/// Using this class, a constraint can be added to a property.
	/// </summary>
	public class ValidationConstraint
	{
		/// <summary>
		/// Instantiate a Constraint.
		///	Example: ValidationConstraint setConstraint = new ValidationConstraint(ValidationKey.MinValue, 10);
		///	Example: ValidationConstraint getConstraint = new ValidationConstraint(ValidationKey.MaxValue, 10);
		/// Example: ValidationConstraint setConstraint = new ValidationConstraint(ValidationKey.MaxLength, 30);
		/// </summary>
		/// <param name="validationKey">Holds the type of validation</param>
		/// <param name="validationValue">Holds the value used for validation</param>
		public ValidationConstraint(ValidationKey validationKey, object validationValue)
		{
			this.ValidationKey = validationKey;
			this.ValidationValue = validationValue;
		}

		/// <summary>
		/// Gets the key to be used for validation.
		/// </summary>
		public ValidationKey ValidationKey { get; private set; }

		/// <summary>
		/// Gets the value to be used for validation.
		/// </summary>
		public object ValidationValue { get; private set; }
	}
}
