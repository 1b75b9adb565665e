/*
 * Converts a toolbar layout between XML and objects. Parse reads a root whose children are groups
 * and whose grandchildren are tools named after MainFunctionality members, and returns descriptor
 * lists keyed by group name. GetXml writes groups back under a Toolbar root but emits only
 * IsVisible, so parsing its output sets IsAlwaysVisible equal to IsVisible. Both methods are
 * virtual, so subclasses can replace either direction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Common.Tools;

namespace SpExec.Functionality.Main.ToolbarXml
{
    public class FunctionalityDescriptor
    {
        public FunctionalityDescriptor(MainFunctionality functionality, bool isVisible, bool isAlwaysVisible)
        {
            this.Functionality = functionality;
            this.IsVisible = isVisible;
            this.IsAlwaysVisible = isAlwaysVisible;
        }

        public MainFunctionality Functionality { get; private set; }

        public bool IsVisible { get; private set; }

        public bool IsAlwaysVisible { get; set; }
    }

    public class ToolbarXml
    {
        public const string RootNode = "Toolbar";

        public const string AttributeIsVisible = "IsVisible";
        public const string AttributeIsAlwaysVisible = "IsAlwaysVisible";

        /// <summary>
        /// The root element's name is not checked; only its child and grandchild levels are read.
        /// </summary>
        public virtual Dictionary<string, List<FunctionalityDescriptor>> Parse(string xmlString)
        {
            var result = new Dictionary<string, List<FunctionalityDescriptor>>();

            XElement.Parse(xmlString)
                .Elements()
                .ForEach(group =>
                    {
                        // A repeated group name replaces the earlier list, so only the last group
                        // with that name survives.
                        result[group.Name.LocalName] = new List<FunctionalityDescriptor>();

                        group.Elements()
                             .ForEach(toolbarItem =>
                                 {
                                     MainFunctionality tool;

                                     // Elements whose names are not MainFunctionality members are
                                     // skipped without error, and the match is case-sensitive.
                                     if (Enum.TryParse(toolbarItem.Name.LocalName, out tool))
                                     {
                                         var isAlwaysVisibleAttribute = toolbarItem.Attribute(ToolbarXml.AttributeIsAlwaysVisible);
                                         // A missing IsVisible attribute throws a
                                         // NullReferenceException, and text other than true or
                                         // false in any letter case throws a FormatException.
                                         var isVisible = Boolean.Parse(toolbarItem.Attribute(ToolbarXml.AttributeIsVisible).Value);

                                         // Without IsAlwaysVisible the flag falls back to
                                         // IsVisible, so IsVisible="false" alone yields false and
                                         // false.
                                         result[group.Name.LocalName].Add(
                                             new FunctionalityDescriptor(
                                                 tool,
                                                 isVisible,
                                                 isAlwaysVisibleAttribute != null
                                                     ? bool.Parse(isAlwaysVisibleAttribute.Value)
                                                     : isVisible));
                                     }
                                 });
                    });

            return result;
        }

        public virtual string GetXml(IEnumerable<Group> groups)
        {
            var toolbarNodes = new List<XElement>();

            groups.ForEach(group =>
                {
                    var menuItems = new List<XElement>();

                    // bool.ToString writes "True" or "False"; bool.Parse in Parse accepts either
                    // case, so these values read back correctly.
                    group.Tools.ForEach(tool => menuItems.Add(new XElement(((MainFunctionality)tool.ID).ToString(), new XAttribute(ToolbarXml.AttributeIsVisible, tool.IsVisible.ToString()))));
                    toolbarNodes.Add(new XElement(group.Name, menuItems.ToArray()));
                });

            return new XElement(ToolbarXml.RootNode, toolbarNodes.ToArray()).ToString();
        }
    }
}
