/*
 * Checks ToolbarXml. Parse turns a Toolbar element into groups keyed by child element name, in
 * document order. Each group lists the items whose element names match a MainFunctionality member,
 * and unknown names are dropped. GetXml writes groups back in a form Parse reads again, keeping
 * each tool's visibility; PlainGroup gives the round trip a concrete Group holding only the tools
 * the test adds.
 */
using System.Linq;
using SpExec.Common.Tools;
using SpExec.Functionality.Main;
using SpExec.Functionality.Main.ToolbarXml;
using Xunit;

namespace SpeechExec.Tests.P007
{
    public class ToolbarXmlTests
    {
        /// <summary>
        /// A bare subclass that only forwards the name to Group's constructor.
        /// </summary>
        private sealed class PlainGroup : Group
        {
            public PlainGroup(string name) : base(name) { }
        }

        [Fact]
        public void ParseReadsGroupsAndVisibilitiesAndSkipsUnknownItems()
        {
            var groups = new ToolbarXml().Parse(
                "<Toolbar><Dictation><PlayDictation IsVisible=\"False\" IsAlwaysVisible=\"True\"/><NoSuchItem IsVisible=\"True\"/>" +
                "<Delete IsVisible=\"True\"/></Dictation><Settings/></Toolbar>");

            // The empty Settings element still makes a key, with an empty item list.
            Assert.Equal(new[] { "Dictation", "Settings" }, groups.Keys.ToArray());
            Assert.Empty(groups["Settings"]);
            var items = groups["Dictation"];
            // NoSuchItem is absent from the result, and the items on either side of it are still
            // read.
            Assert.Equal(new[] { MainFunctionality.PlayDictation, MainFunctionality.Delete }, items.Select(i => i.Functionality).ToArray());
            Assert.False(items[0].IsVisible);
            Assert.True(items[0].IsAlwaysVisible);
            // Without IsAlwaysVisible the item is always visible exactly when it is visible.
            Assert.True(items[1].IsVisible);
            Assert.True(items[1].IsAlwaysVisible);
        }

        [Fact]
        public void GetXmlWritesTheVisibilitiesThatParseReadsBack()
        {
            var group = new PlainGroup("Dictation");
            group.AddTool(new ButtonTool(new CommandTool(MainFunctionality.Rename, null)) { IsVisible = true });
            group.AddTool(new ButtonTool(new CommandTool(MainFunctionality.WebDriveStart, null)) { IsVisible = false });

            // Writes and then reparses, so the order and visibility checked below must survive
            // both directions.
            var parsed = new ToolbarXml().Parse(new ToolbarXml().GetXml(new[] { group }));

            var items = parsed["Dictation"];
            Assert.Equal(new[] { MainFunctionality.Rename, MainFunctionality.WebDriveStart }, items.Select(i => i.Functionality).ToArray());
            Assert.Equal(new[] { true, false }, items.Select(i => i.IsVisible).ToArray());
        }
    }
}
