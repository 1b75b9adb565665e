/*
 * Builds a two-level tree from XML: each child of the root becomes a top-level node captioned with
 * its name attribute, and each grandchild becomes a node under it.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using System.Xml.Linq;
using Infragistics.Win.UltraWinTree;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers
{
  public class QuickCommandsXml
  {
    public const string AttributeName = "name";

    public static void Parse(string xmlString, TreeNodesCollection nodes)
    {
      int groupIndex = 0;
      XElement rootNode = XElement.Parse(xmlString);
      rootNode.Elements().ForEach(
        group =>
        {
          string groupName = group.Attribute(AttributeName).Value;
          nodes.Add(string.Format("{0}_{1}", groupIndex, groupName), groupName);

          group.Elements().ForEach(
            command =>
            {
              string commandName = command.Attribute(AttributeName).Value;
              // nodes[groupIndex] reaches the node added above only if the collection was empty
              // when Parse began; keys such as "0_Save" join the group index and the name.
              nodes[groupIndex].Nodes.Add(string.Format("{0}_{1}", groupIndex, commandName), commandName);
            });

          groupIndex++;
        });
    }
  }
}
