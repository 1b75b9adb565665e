/*
 * Checks the Validate method of the int, float and string property data types against one
 * constraint at a time. Each result is read either through IsValid or by comparing ErrorMessage
 * with the matching shared resource string.
 */
using System;
using SpExec.Common.Resources.Properties;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using Xunit;

namespace SpeechExec.Tests.P014
{
    public class PropertyValidationTests
    {
        [Fact]
        public void IntegerIsCheckedAgainstItsBounds()
        {
            var type = new IntPropertyDataType();
            // The bound is inclusive: 10 passes with a maximum of 10, while 11 fails.
            Assert.True(type.Validate("10", new ValidationConstraint(ValidationKey.MaxValue, 10)).IsValid);
            var tooBig = type.Validate("11", new ValidationConstraint(ValidationKey.MaxValue, 10));
            Assert.False(tooBig.IsValid);
            Assert.Equal(Resources.ValidationErrorMaxValue, tooBig.ErrorMessage);
            // " 0 " still parses despite the spaces, so the check reaches the bound: 0 is below
            // the minimum of 1, which gives the minimum message.
            Assert.Equal(Resources.ValidationErrorMinValue, type.Validate(" 0 ", new ValidationConstraint(ValidationKey.MinValue, 1)).ErrorMessage);
        }

        [Fact]
        public void TextThatIsNoNumberGivesTheNumberFormatMessage()
        {
            Assert.Equal(Resources.ValidationErrorNumberFormat, new IntPropertyDataType().Validate("abc", new ValidationConstraint(ValidationKey.MinValue, 1)).ErrorMessage);
            Assert.Equal(Resources.ValidationErrorNumberFormat, new FloatPropertyDataType().Validate("abc", new ValidationConstraint(ValidationKey.MaxValue, 10)).ErrorMessage);
            // Null input is reported like unparsable text.
            Assert.Equal(Resources.ValidationErrorNumberFormat, new IntPropertyDataType().Validate(null, new ValidationConstraint(ValidationKey.MaxValue, 10)).ErrorMessage);
            // This rules out the equalities above passing only because the resource is empty.
            Assert.False(string.IsNullOrEmpty(Resources.ValidationErrorNumberFormat));
        }

        [Fact]
        public void StringLengthCountsTheTrimmedText()
        {
            var type = new StringPropertyDataType();
            // The text is 9 characters long, but only its trimmed 5 are counted, so it passes a
            // maximum of 5; "abcdef" has 6 and fails.
            Assert.True(type.Validate("  abcde  ", new ValidationConstraint(ValidationKey.MaxLength, 5)).IsValid);
            Assert.Equal(Resources.ValidationErrorMaxLength, type.Validate("abcdef", new ValidationConstraint(ValidationKey.MaxLength, 5)).ErrorMessage);
        }

        [Fact]
        public void AKeyTheTypeDoesNotKnowThrows()
        {
            // The int type does not handle a length key; any exception type satisfies the test.
            Assert.ThrowsAny<Exception>(() => new IntPropertyDataType().Validate("1", new ValidationConstraint(ValidationKey.MaxLength, 5)));
        }
    }
}
