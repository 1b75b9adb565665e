/*
 * Checks the main toolbar's view models against two small toolbar XML documents, a default layout
 * and a user layout that hides Delete. CreateToolbar builds a toolbar from three functionality
 * bindings, the two XML strings and a resource manager whose texts echo the key they were asked
 * for, so the assertions can read exactly which resource each label came from. The first test
 * covers group and tool texts, the merged visibilities and how enabling a functionality unlocks
 * its command. The second drives the customizing view model over the same groups to show, refuse
 * to hide, and reset tools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Functionality.Main;
using Xunit;

namespace SpeechExec.Tests.ControlsWpfToolbar
{
    public class ToolbarViewModelTests
    {
        /// <summary>
        /// Appended to each binding name. The asserted texts ("Text PLAY", not "Text PLAY_0123…")
        /// show that the toolbar looks up its resources without this suffix.
        /// </summary>
        private const string Suffix = "_0123456789abcdef0123456789abcdef";

        /// <summary>
        /// Standard layout. PlayDictation is marked always visible, Delete is visible, and
        /// DisplayGeneralSettings is hidden. ResetToStandardCommand must come back to these values.
        /// </summary>
        private const string DefaultXml =
            "<Toolbar><Dictation><PlayDictation IsVisible=\"true\" IsAlwaysVisible=\"true\"/><Delete IsVisible=\"true\" IsAlwaysVisible=\"false\"/></Dictation>" +
            "<Settings><DisplayGeneralSettings IsVisible=\"false\"/></Settings></Toolbar>";

        /// <summary>
        /// The user's layout overrides only Delete. The other two tools keep their default
        /// visibility.
        /// </summary>
        private const string UserXml = "<Toolbar><Dictation><Delete IsVisible=\"false\"/></Dictation></Toolbar>";

        /// <summary>
        /// Counts runs of the PlayDictation action. xUnit creates a new test-class instance per
        /// test, so it starts at 0 in each test.
        /// </summary>
        private int _played;

        private MainToolbarVM CreateToolbar()
        {
            // One binding per functionality that appears in the XML. Only PlayDictation's action
            // has an effect the tests can observe.
            var bindings = new Dictionary<MainFunctionality, FunctionalityBinding>
            {
                { MainFunctionality.PlayDictation, new FunctionalityBinding("PLAY" + Suffix, () => _played++) },
                { MainFunctionality.Delete, new FunctionalityBinding("DELETE" + Suffix, () => { }) },
                { MainFunctionality.DisplayGeneralSettings, new FunctionalityBinding("SETTINGS" + Suffix, () => { }) },
            };
            return new MainToolbarVM(bindings, UserXml, DefaultXml, new TextResources(), false, false);
        }

        [Fact]
        public void BuildsGroupsAndToolsFromTheXmlAndRunsTheBindingWhenEnabled()
        {
            var toolbar = CreateToolbar();

            // Group labels come from keys like "TOOLBAR_GROUP_DICTATION", which TextResources
            // turns into "Group DICTATION". The expected order follows the element order in
            // DefaultXml.
            Assert.Equal(new[] { "Group DICTATION", "Group SETTINGS" }, toolbar.Groups.Select(g => g.Text));
            ToolbarTool play = toolbar[MainFunctionality.PlayDictation];
            Assert.Equal("Text PLAY", play.Text);
            // The tooltip is the tool's text, a newline, then the text looked up under the name
            // plus "_DESCRIPTION".
            Assert.Equal("Text PLAY" + Environment.NewLine + "Text PLAY_DESCRIPTION", play.ToolTipText);
            Assert.False(toolbar.GetFunctionalityVisibility(MainFunctionality.Delete));
            Assert.False(toolbar.GetFunctionalityVisibility(MainFunctionality.DisplayGeneralSettings));
            Assert.True(toolbar.DefaultVisibilities[MainFunctionality.Delete]);

            var command = play.CommandTool.Command;
            // A freshly built tool's command cannot run until its functionality is enabled.
            Assert.False(command.CanExecute(null));
            bool changed = false;
            command.CanExecuteChanged += (s, e) => changed = true;
            // Enabling must both raise CanExecuteChanged, so bound buttons requery, and make
            // CanExecute true. Executing then invokes the binding's action once.
            toolbar.SetFunctionalityEnabled(MainFunctionality.PlayDictation, true);
            Assert.True(changed);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, _played);
        }

        [Fact]
        public void CustomizingShowsHidesAndResetsToolsAndTellsOfEachChange()
        {
            var toolbar = CreateToolbar();
            // The customizing view model gets the toolbar's default visibilities for its reset and
            // shares the toolbar's Groups instance. Changes made through it are therefore read
            // back from toolbar.CurrentVisibilities.
            var customizing = new ToolbarCustomizingVM(toolbar.DefaultVisibilities, false, false) { Groups = toolbar.Groups };
            int changes = 0;
            customizing.SettingChanged += (s, e) => changes++;

            bool addChanged = false;
            // Selecting a hidden item must raise CanExecuteChanged on the add command, or the Add
            // button would not update.
            customizing.AddToVisibleCommand.CanExecuteChanged += (s, e) => addChanged = true;
            customizing.SelectedNotVisibleItem = toolbar[MainFunctionality.DisplayGeneralSettings];
            Assert.True(addChanged);
            Assert.True(customizing.AddToVisibleCommand.CanExecute(null));
            customizing.AddToVisibleCommand.Execute(null);
            Assert.True(toolbar.CurrentVisibilities[MainFunctionality.DisplayGeneralSettings]);

            customizing.SelectedVisibleItem = toolbar[MainFunctionality.PlayDictation];
            // PlayDictation is IsAlwaysVisible="true", so it cannot be removed even while
            // selected.
            Assert.False(customizing.RemoveFromVisibleCommand.CanExecute(null));

            // Reset restores DefaultXml's values: Delete goes back to visible and
            // DisplayGeneralSettings back to hidden. The add and the reset each count as one
            // SettingChanged, which gives the expected total of 2.
            customizing.ResetToStandardCommand.Execute(null);
            Assert.True(toolbar.CurrentVisibilities[MainFunctionality.Delete]);
            Assert.False(toolbar.CurrentVisibilities[MainFunctionality.DisplayGeneralSettings]);
            Assert.Equal(2, changes);
        }

        /// <summary>The caller hands the toolbar its texts; these name the key they were asked for.</summary>
        private class TextResources : ResourceManager
        {
            public override string GetString(string name)
            {
                // For "TOOLBAR_GROUP_SETTINGS", Substring(14) drops the 14-character prefix and
                // returns "Group SETTINGS". Any other key, e.g. "PLAY_DESCRIPTION", becomes "Text
                // PLAY_DESCRIPTION".
                return name.StartsWith("TOOLBAR_GROUP_") ? "Group " + name.Substring(14) : "Text " + name;
            }
        }
    }
}
