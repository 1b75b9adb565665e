/*
 * Defines the single-choice data type, which keeps the array of selectable value pairs it was
 * built with and exposes it through ValueRange. Its identifier is the literal "ENUM", equal to
 * BasicTypes.ENUM, and its default value is null.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Provides a EnumPropertyDataType
    /// </summary>
    public class EnumPropertyDataType : PropertyDataType, IEnumPropertyDataType
    {
        #region Constructor

        public EnumPropertyDataType(SelectableEnumValuePair[] enumPairs)
            : base("ENUM", null)
        {
            // Only the array reference is stored, with no copy or null check, so later changes to
            // its elements by the caller show through ValueRange.
            _ValueRange = enumPairs;
        }

        #endregion

        #region Properties

        public SelectableEnumValuePair[] ValueRange
        {
            get { return _ValueRange; }
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            return "Enum PropertyDataType";
        }


        /// <summary>
        /// Validates the given enum data type.
        /// </summary>
        /// <param name="propertyValue">The propertyValue.</param>
        /// <param name="constraint">The constraint.</param>
        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            // The value is not checked against ValueRange, so any value passes.
            return new ValidationResult(true, null);
        }

        #endregion

        #region Member variables

        private readonly SelectableEnumValuePair[] _ValueRange;

        #endregion
    }
}
