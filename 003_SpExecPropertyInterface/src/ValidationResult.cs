namespace SpExec.Property.Interface
{
	/// <summary>
	/// Tells the validity result of a value.
	/// </summary>
	public class ValidationResult
	{
		/// <summary>
		/// Instantiate a ValidationResult.
		/// Example: ValidationResult validationResult = new ValidationResult(true, string.Empty);
		/// </summary>
		/// <param name="isValid">Pass true if validation is success</param>
		/// <param name="errorMessage">Holds the error message of a failed validation</param>
		public ValidationResult(bool isValid, string errorMessage)
		{
			this.IsValid = isValid;
			this.ErrorMessage = errorMessage;
		}

		/// <summary>
		/// Gets the validity
		/// </summary>
		public bool IsValid { get; private set; }

		/// <summary>
		/// Gets errorMessage
		/// </summary>
		public string ErrorMessage { get; private set; }
	}
}
