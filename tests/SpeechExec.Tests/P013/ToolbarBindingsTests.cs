/*
 * Parses the default toolbar XML and checks that each of its items has a Worklist command binding
 * with an Execute action, and that the binding's ID leads back to the same functionality.
 */
using System.Linq;
using SpExec.Functionality.Main.ToolbarXml;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;

namespace SpeechExec.Tests.P013
{
    /// <summary>The main toolbar as the start builds it: the default toolbar XML and the Worklist's command bindings.</summary>
    public class ToolbarBindingsTests
    {
        [Fact]
        public void EveryItemOfTheDefaultToolbar_IsBoundToAWorklistCommand()
        {
            // The parse returns groups of items; the counts fix 4 groups and 38 items, so any
            // change to the default XML must update them.
            var groups = new ToolbarXml().Parse(AppSpecificResources.DefaultToolbarXml);
            var items = groups.SelectMany(g => g.Value).ToList();
            Assert.Equal(4, groups.Count);
            Assert.Equal(38, items.Count);

            foreach (FunctionalityDescriptor item in items)
            {
                // The failure message names the functionality that has no binding.
                Assert.True(ToolbarFunctionalityBindings.FunctionalityBindings.TryGetValue(item.Functionality, out var binding), item.Functionality.ToString());
                Assert.NotNull(binding.Execute);
                Assert.True(ToolbarFunctionalityBindings.HasFunctionalityBinding(binding.FunctionalityID));
                Assert.Equal(item.Functionality, ToolbarFunctionalityBindings.GetFunctionality(binding.FunctionalityID));
            }
        }
    }
}
