/*
 * Defines the yes/no data type, identified by BasicTypes.BOOLEAN and defaulting to false.
 * Validation reads neither the value nor the constraint, so any input passes, null included.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    public class BoolPropertyDataType : PropertyDataType
    {
        #region Constructor

        /// <summary>
        /// The literal false is passed as object, so DefaultValue holds a boxed bool.
        /// </summary>
        public BoolPropertyDataType()
            : base(BasicTypes.BOOLEAN, false)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            // A fixed label that does not include the default value.
            return "Bool PropertyDataType";
        }

        /// <summary>
        /// Validates the given propertyValue according to the constraint rules for this data type.
        /// </summary>
        /// <param name="propertyValue">The propertyValue to validate.</param>
        /// <param name="constraint">The constraint(s) to use for validation.</param>
        /// <returns>The validation result.</returns>
        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //currently no validation rules for bool types
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
