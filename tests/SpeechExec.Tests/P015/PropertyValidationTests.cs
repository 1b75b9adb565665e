/*
 * Tests validation that the property view models run on every Value assignment. Results show up in
 * the HasError and Errors indexers, which are keyed by property name. Each test assigns values in
 * sequence, so it checks both that errors appear and that a later valid value clears them. The
 * multi-choice property turns its stored text into selections on the given pairs and builds Value
 * back through JoiningFormatter. That formatter implements only storage formatting, so any other
 * formatting call would throw. UserProperty covers the registration checks on email syntax, email
 * matching and password syntax.
 */
using System.Collections.Generic;
using System.Linq;
using SpExec.Common.Utility;
using SpExec.Property.DataTypes;
using SpExec.Property.Interface;
using SpExec.Property.UI.UserProperty;
using SpExec.Property.UI.ViewModels;
using Xunit;

namespace SpeechExec.Tests.PropertyUI
{
    public class PropertyValidationTests
    {
        [Fact]
        public void DictationPropertyChecksMandatoryAndConstraintsAndClearsTheError()
        {
            var property = new DictationProperty("Subject", new StringPropertyDataType())
            {
                Constraints = new List<ValidationConstraint> { new ValidationConstraint(ValidationKey.MaxLength, 5) }
            };
            property.IsMandatory = true;

            // The empty text gets the mandatory message rather than passing the length limit, so
            // the mandatory check decides first.
            property.Value = "";
            Assert.True(property.HasError["Value"]);
            Assert.NotEmpty(property.Errors["Value"]);
            Assert.Equal(SpExec.Common.Resources.Properties.Resources.ValidationErrorMandatory, property.Errors["Value"]);

            property.Value = "abcdef";
            Assert.Equal(SpExec.Common.Resources.Properties.Resources.ValidationErrorMaxLength, property.Errors["Value"]);

            // The error from the previous assignment is gone, so the state is recomputed on each
            // set.
            property.Value = "abc";
            Assert.False(property.HasError["Value"]);
        }

        [Fact]
        public void MultiEnumPropertyParsesTheStoredListAndShowsItsErrorOnTheText()
        {
            var pairs = new[] { new SelectableEnumValuePair("A", "a"), new SelectableEnumValuePair("B", "b"), new SelectableEnumValuePair("C", "c") };
            var property = new MultiEnumDictationProperty("Keywords", pairs, new JoiningFormatter()) { IsMandatory = true };

            // The list is split on commas, trimmed, and empty items are dropped; "a" and "c"
            // select the first and third pairs. Value is then rebuilt by the formatter as "a,c".
            property.Value = " a, c ,,";
            Assert.Equal(new[] { true, false, true }, pairs.Select(p => p.IsSelected));
            Assert.Equal("a,c", property.Value);
            Assert.False(property.HasError["ValueText"]);

            // An empty value clears every selection and fails the mandatory check, which reports
            // the error under both the Value and ValueText keys.
            property.Value = "";
            Assert.True(property.HasError["Value"]);
            Assert.True(property.HasError["ValueText"]);
        }

        [Fact]
        public void RegistrationFieldsCheckEmailAndPasswordRules()
        {
            var email = new UserProperty { Constraints = new List<UserPropertyValidationConstraint> { new UserPropertyValidationConstraint(UserPropertyValidationKey.EmailSyntax, null) } };
            var confirm = new UserProperty { Constraints = new List<UserPropertyValidationConstraint> { new UserPropertyValidationConstraint(UserPropertyValidationKey.EmailMatching, "me@example.org") } };
            var password = new UserProperty { Constraints = new List<UserPropertyValidationConstraint> { new UserPropertyValidationConstraint(UserPropertyValidationKey.PasswordSyntax, null) } };

            email.Value = "not-an-address";
            Assert.True(email.HasError["Value"]);
            email.Value = "me@example.org";
            Assert.False(email.HasError["Value"]);

            // The match ignores case, so a different-case spelling of the argument passes.
            confirm.Value = "ME@example.org";
            Assert.False(confirm.HasError["Value"]);
            confirm.Value = "you@example.org";
            Assert.True(confirm.HasError["Value"]);

            // The first password has upper case, lower case and a digit, yet fails because of the
            // semicolon; the second lacks a capital; only the third passes.
            password.Value = "Abcdefg1;";
            Assert.True(password.HasError["Value"]);
            password.Value = "abcdefg1";
            Assert.True(password.HasError["Value"]);
            password.Value = "Abcdefg1";
            Assert.False(password.HasError["Value"]);
        }

        /// <summary>The host hands the multi-choice field its formatter; this one stores the selected values as a comma list.</summary>
        private class JoiningFormatter : IPropertyValueFormatter
        {
            public string FormatMultiEnumToStorageString(IEnumerable<ISelectableEnumValue> enumValues)
            {
                // Only selected values are joined, with no spaces, which yields the "a,c" that the
                // test reads back.
                return string.Join(",", enumValues.Where(v => v.IsSelected).Select(v => v.Value));
            }

            public string FormatBool(object boolValue) { throw new System.NotSupportedException(); }
            public string FormatDate(object dateValue) { throw new System.NotSupportedException(); }
            public string FormatDateTime(object dateTimeValue) { throw new System.NotSupportedException(); }
            public string FormatMultiEnumToDisplayString(IEnumerable<ISelectableEnumValue> enumValues) { throw new System.NotSupportedException(); }
            public string FormatSoundLength(object soundLengthValue) { throw new System.NotSupportedException(); }
        }
    }
}
