/*
 * Defines the decimal-number data type, which parses the entered value and the constraint value as
 * float and compares them under one MIN or MAX rule per call. A null value fails with the
 * number-format message, and a key other than MIN or MAX throws.
 */
using System;
using SpExec.Property.Interface;
using SpExec.Common.Resources.Properties;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Represents the data type float.
    /// </summary>
    public class FloatPropertyDataType : PropertyDataType
    {
        #region Constructor

        /// <summary>
        /// The literal 0.0 is a double, so DefaultValue holds a boxed double, not a float.
        /// </summary>
        public FloatPropertyDataType()
            : base(BasicTypes.FLOAT, 0.0)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "Float PropertyDataType";
        }


        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //cannot be null

            if (propertyValue == null)
            {
                return new ValidationResult(false, Resources.ValidationErrorNumberFormat);
            }

            //validate float string
            float intToValidate;
            // Parsing follows the current culture.
            if (!float.TryParse(propertyValue.ToString().Trim(), out intToValidate))
            {
                return new ValidationResult(false, Resources.ValidationErrorNumberFormat);
            }

            //get constraint rule value
            float constraintValue;
            // constraint and its ValidationValue must not be null, because ToString is called on
            // the value, which is not trimmed.
            float.TryParse(constraint.ValidationValue.ToString(), out constraintValue);

            //int using the min or max validation key
            switch (constraint.ValidationKey)
            {
                case ValidationKey.MinValue:
                    {
                        // The bound is inclusive: with MIN 2.5, 2.5 passes and 2.4 fails.
                        if (intToValidate < constraintValue)
                        {
                            return new ValidationResult(false, Resources.ValidationErrorMinValue);
                        }
                    }
                    break;
                case ValidationKey.MaxValue:
                    {
                        if (intToValidate > constraintValue)
                        {
                            return new ValidationResult(false, Resources.ValidationErrorMaxValue);
                        }
                    }
                    break;
                default:
                    {
                        //throws exception if constraint rule not yet implemented
                        throw new Exception("Validation rule not yet implemented! Implement it!");
                    }
            }

            //valid
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
