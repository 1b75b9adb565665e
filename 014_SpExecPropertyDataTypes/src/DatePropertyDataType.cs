/*
 * Defines the date data type, whose validation reads neither the value nor the constraint and
 * returns success with no error message for any input, null included.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    public class DatePropertyDataType : PropertyDataType
    {
        public DatePropertyDataType()
            : base(BasicTypes.DATE, System.DateTime.MinValue)
        {
        }

        public override string ToString()
        {
            // A fixed label that names the type and holds none of its values.
            return "Date PropertyDataType";
        }

        /// <summary>
        /// Validates the given propertyValue according to the constraint rules for this data type.
        /// </summary>
        /// <param name="propertyValue">The propertyValue to validate.</param>
        /// <param name="constraint">The constraint(s) to use for validation.</param>
        /// <returns>The validation result.</returns>
        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //currently no validation rules for date types
            return new ValidationResult(true, null);
        }
    }
}
