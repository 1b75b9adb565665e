/*
 * Checks how edited property values are validated and converted. It covers required values in a
 * property list, folder paths with variables, the yes/no display of Boolean values, and the
 * recorder panel's view model. That view model hands on enabled values and reports an empty
 * mandatory one. Each test builds its own objects, so no state is shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpExec.Property.DataTypes;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.PropertyControls.Classes;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UIProperty = SpExec.Property.UI.ViewModels.DictationProperty;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The checks and conversions of edited property values: property lists, the dictation properties dialog, the recorder's panel.</summary>
    public class PropertyEditingTests
    {
        [Fact]
        public void RequiredAttributes_FailOnlyWhileARequiredValueIsBlank()
        {
            // A value of one space counts as blank, so the required Author fails until it gets
            // text. Comment is not required and may stay empty.
            var properties = new PropertyColl { new Property("Author") { Required = true, Value = " " }, new Property("Comment") };
            Assert.False(PropertyControlHelperFunctions.validateAllRequiredAttributes(properties));
            properties[0].Value = "JS";
            Assert.True(PropertyControlHelperFunctions.validateAllRequiredAttributes(properties));
        }

        [Fact]
        public void FolderPath_IsResolvedWithItsVariables_AndRejectedWhenNotAbsoluteOrExisting()
        {
            string temp = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
            var variables = new[] { new VariableItem("<ROOT>", temp) };
            // The variable is written "<root>" here but defined as "<ROOT>", and the test expects
            // it to resolve anyway. For example, "<root>/Inbox" becomes the temp folder plus
            // "Inbox".
            Assert.Equal(Path.Combine(temp, "Inbox"), PropertyControlHelperFunctions.validateDirectoryAndFile(Path.Combine("<root>", "Inbox"), true, true, variables));
            // A relative path without a variable is not absolute, so it throws.
            Assert.Throws<SpeechExecLocalizedException>(() => PropertyControlHelperFunctions.validateDirectoryAndFile("Inbox", true, true, variables));

            // A random GUID as the folder name makes sure the folder does not exist.
            var folder = new PropertyColl { new Property("PATH") { Type = enBasicTypes.PATH, Value = Path.Combine("<ROOT>", Guid.NewGuid().ToString("N")) } };
            Assert.True(PropertyControlHelperFunctions.validateDirectoryAndFileAttributes(folder, false, variables));
            // The test expects the same missing folder to pass when the second argument is false
            // and to fail when it is true.
            Assert.False(PropertyControlHelperFunctions.validateDirectoryAndFileAttributes(folder, true, variables));
        }

        [Fact]
        public void BooleanValues_AreShownAsYesOrNo_AndStoredBack()
        {
            var formatter = new PropertyValueFormatter("Yes", "No");
            Assert.Equal("Yes", formatter.Format("True", enBasicTypes.BOOLEAN));
            // "no" matches the No text regardless of case and is stored back as "False".
            Assert.Equal("False", formatter.Parse("no", enBasicTypes.BOOLEAN));
            // Only BOOLEAN values are translated, so a STRING "True" is shown unchanged.
            Assert.Equal("True", formatter.Format("True", enBasicTypes.STRING));
        }

        [Fact]
        public void RecorderPanel_HandsOnEnabledRequestedValues_AndReportsAnEmptyMandatoryOne()
        {
            var author = new UIProperty("Author", new StringPropertyDataType()) { PropertyName = "Author", IsEnabled = true, IsMandatory = true, Value = "" };
            var comment = new UIProperty("Comment", new StringPropertyDataType()) { PropertyName = "Comment", IsEnabled = false, Value = "c" };
            var vm = new DictationPropertiesVM(() => { });
            vm.AddProperty(author);
            vm.AddProperty(comment);

            // Comment is disabled, so only Author comes back even though both names are requested.
            Assert.Equal(new[] { "Author" }, vm.GetEnabledPropertyValues(new[] { "Author", "Comment" }).Keys);
            // Author is mandatory and empty, so the message starts with its name.
            Assert.StartsWith("Author: ", vm.ValidateDictationPropertyChanges());

            vm.UpdateProperties(new Dictionary<string, object> { { "Author", "JS" } });
            // Once Author has a value, validation returns an empty string, meaning there are no
            // errors.
            Assert.Equal("", vm.ValidateDictationPropertyChanges());
        }
    }
}
