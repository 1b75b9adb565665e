/*
 * Defines the date-time data type, identified by BasicTypes.DATETIME and defaulting to
 * DateTime.MinValue.
 */
using System;
using SpExec.Property.Interface;

namespace SpExec.Property.DataTypes
{
    public class DateTimePropertyDataType : PropertyDataType
    {
        #region Constructor

        /// <summary>
        /// DateTime.MinValue, midnight on 1 January of year 1, is stored boxed as the default.
        /// </summary>
        public DateTimePropertyDataType()
            : base(BasicTypes.DATETIME, DateTime.MinValue)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "DateTime PropertyDataType";
        }


        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            // Neither argument is read, so every input passes.
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
