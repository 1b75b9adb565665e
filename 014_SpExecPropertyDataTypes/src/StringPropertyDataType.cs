/*
 * Defines the text data type, defaulting to an empty string, which trims the entered value and
 * checks its length against one MAXLENGTH constraint per call. A longer value returns the
 * max-length message, and any other key throws.
 */
using System;
using SpExec.Property.Interface;
using SpExec.Common.Resources.Properties;

namespace SpExec.Property.DataTypes
{
    /// <summary>
    /// Represents the data type string.
    /// </summary>
    public class StringPropertyDataType : PropertyDataType
    {
        #region Constructor

        public StringPropertyDataType()
            : base(BasicTypes.STRING, string.Empty)
        {
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "String PropertyDataType";
        }

        /// <summary>
        /// Unlike the number types, there is no null check here, so propertyValue must not be null.
        /// </summary>
        public override ValidationResult Validate(object propertyValue, ValidationConstraint constraint)
        {
            //cast propertyValue to string and trim
            var stringToValidate = propertyValue.ToString().Trim();

            //get constraint rule value
            int constraintValue;
            // A ValidationValue that does not parse as int gives 0, and then every non-blank value
            // fails.
            int.TryParse(constraint.ValidationValue.ToString(), out constraintValue);

            //if validation key is MAXLENGTH, then check maximum string length
            switch (constraint.ValidationKey)
            {
                // Only the trimmed length counts: with MAXLENGTH 5, "  abcde  " passes and
                // "abcdef" fails.
                case ValidationKey.MaxLength: {
                        //validation rule string maximum length
                        if(stringToValidate.Length > constraintValue) {
                            return new ValidationResult(false, Resources.ValidationErrorMaxLength);
                        }
                    }
                    break;
                default:
                    {
                        //throws exception if constraint rule not yet implemented
                        throw new Exception("Validation rule not yet implemented! Implement it!");
                    }
            }                        

            //valid, return success
            return new ValidationResult(true, null);
        }

        #endregion
    }
}
