/*
 * Defines the multiple-choice data type, which keeps the selectable value pairs it was built with
 * and accepts every value in validation. The class is sealed, its identifier is the literal
 * "MULTIENUM", equal to BasicTypes.MULTIENUM, and its default is an empty string, not null as in
 * the single-choice type.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Provides a MultiEnumPropertyDataType
    /// </summary>
    public sealed class MultiEnumPropertyDataType : PropertyDataType, IEnumPropertyDataType
    {
        #region Constructor

        public MultiEnumPropertyDataType(SelectableEnumValuePair[] enumPairs)
            : base("MULTIENUM", string.Empty)
        {
            // The array reference is kept as given, with no copy or null check.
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
            return "MultiEnum PropertyDataType";
        }


        /// <summary>
        /// Validates the given multiple enum data type.
        /// </summary>
        /// <param name="propertyValue">The propertyValue.</param>
        /// <param name="constraint">The constraint.</param>
        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            // Neither the value nor the constraint is read.
            return new ValidationResult(true, null);
        }

        #endregion

        #region Member variables

        private readonly SelectableEnumValuePair[] _ValueRange;

        #endregion
    }
}
