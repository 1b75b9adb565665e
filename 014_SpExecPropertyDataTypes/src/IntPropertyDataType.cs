/*
 * Defines the whole-number data type, defaulting to 0, which parses the value and the constraint
 * value as int and compares them under one MIN or MAX rule per call. Null fails with the
 * number-format message, and any other key, MAXLENGTH included, throws.
 */
using System;
using SpExec.Property.Interface;
using SpExec.Common.Resources.Properties;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Represents the data type Integer.
    /// </summary>
    public class IntPropertyDataType : PropertyDataType
    {
        #region Constructor

        public IntPropertyDataType()
            : base(BasicTypes.INTEGER, 0)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "Int PropertyDataType";
        }


        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //cannot be null

            if (propertyValue == null)
            {
                return new ValidationResult(false, Resources.ValidationErrorNumberFormat);
            }

            //validate int string
            int intToValidate;
            if (!int.TryParse(propertyValue.ToString().Trim(), out intToValidate))
            {
                return new ValidationResult(false, Resources.ValidationErrorNumberFormat);
            }
            
            //get constraint rule value
            int constraintValue;
            // constraint and ValidationValue must not be null, and a ValidationValue such as "ten"
            // becomes 0.
            int.TryParse(constraint.ValidationValue.ToString(), out constraintValue);
            
            //int using the min or max validation key
            switch (constraint.ValidationKey)
            {
                case ValidationKey.MinValue: {
                        if (intToValidate < constraintValue) {
                            return new ValidationResult(false, Resources.ValidationErrorMinValue);
                        }
                    }
                    break;
                case ValidationKey.MaxValue:
                {
                    // The bound is inclusive: with MAX 100, 100 passes and 101 returns the
                    // max-value message.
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
