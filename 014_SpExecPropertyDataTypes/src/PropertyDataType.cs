/*
 * Supplies the common base for every data type: it stores an identifier and a default value at
 * construction and exposes them read-only, while each subclass supplies its own Validate. It
 * implements IPropertyDataType, and Validate takes one value and one constraint per call,
 * returning a ValidationResult.
 */
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Base class for all property data types. Contains some basic information about a data type which is used during runtime.
    /// </summary>
    public abstract class PropertyDataType : IPropertyDataType
    {
        #region Constructor

        /// <summary>
        /// Protected, so only subclasses construct it; neither argument is checked, so null is kept
        /// as given.
        /// </summary>
        protected PropertyDataType(string type, object defaultValue)
        {
            _Type = type;
            _DefaultValue = defaultValue;
        }

        #endregion

        #region Properties

        public string Type
        {
            get { return _Type; }
        }

        public object DefaultValue
        {
            get { return _DefaultValue; }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Validates the given propertyValue according to the constraint rules for this data type.
        /// </summary>
        /// <param name="propertyValue">The propertyValue to validate.</param>
        /// <param name="constraint">The constraint(s) to use for validation.</param>
        /// <returns>The validation result.</returns>
        public abstract ValidationResult Validate(object propertyValue, ValidationConstraint constraint);

        #endregion    

        #region Member

        /// <summary>
        /// Both fields are private and assigned only in the constructor, so Type and DefaultValue
        /// never change afterwards.
        /// </summary>
        private string _Type;

        private object _DefaultValue;

        #endregion
    }
}
