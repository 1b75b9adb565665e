using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinToolbars;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    public static class ToolbarHelper
    {
        /// <summary>The tool as registered on its manager (menus hold instances of it).</summary>
        public static ToolBase getRootTool(ToolBase tool)
        {
            UltraToolbarsManager manager = tool.ToolbarsManager;
            return manager != null && manager.Tools.Exists(tool.Key) ? manager.Tools[tool.Key] : tool;
        }

        public static string[] getToolKeysArray(IEnumerable<ToolBase> tools)
        {
            return tools.Select(t => t.Key).ToArray();
        }

        /// <summary>Removes the tools of the given keys from the manager.</summary>
        public static void removeTools(UltraToolbarsManager manager, string[] keys)
        {
            foreach (string key in keys)
                if (manager.Tools.Exists(key))
                    manager.Tools.Remove(manager.Tools[key]);
        }
    }
}
