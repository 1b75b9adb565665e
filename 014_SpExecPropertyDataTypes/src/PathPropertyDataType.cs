/*
 * Defines the folder-path data type, identified by the literal "PATH" and defaulting to an empty
 * string. Validation reads neither the value nor the constraint, so every path passes, whether or
 * not it exists.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Contains the data type path property. 
    /// </summary>
    public class PathPropertyDataType : PropertyDataType
    {
        #region Constructors

        public PathPropertyDataType()
            : base("PATH", string.Empty)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "Path PropertyDataType";
        }

        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //currently no validations for path data type
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
