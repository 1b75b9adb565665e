/*
 * Wraps the menu items of one group; the array is stored as passed, and MenuItemGroupCollection
 * joins groups with separators.
 */
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Core.UI.Wpf.Mvvm;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class MenuItemGroup
    {
        public MenuItemTool[] Children { get; private set; }

        public MenuItemGroup(MenuItemTool[] menuItems)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroup", "MenuItemGroup");
            Children = menuItems;
        }        
    }
}
