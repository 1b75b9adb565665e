/*
 * Flattens several menu groups into one observable list and inserts a separator item between
 * neighbouring groups. Whenever an item's visibility changes, it recomputes which separators show.
 * The result is that no separator leads or ends the menu and no two appear in a row.
 */
using System;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using SpExec.Core.UI.Wpf.Mvvm;
using System.Collections.Generic;
using System.Linq;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class MenuItemGroupCollection
    {
        public ObservableKeyedCollection<MenuItemTool> Children { get; set; }

        public MenuItemGroupCollection(MenuItemGroup[] groups)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroupCollection", "MenuItemGroupCollection");
            Children = new ObservableKeyedCollection<MenuItemTool>();

            int groupIndex = 0;
            // groups must not be null. An empty array gives an empty list with no separators.
            foreach (MenuItemGroup group in groups)
            {
                foreach (MenuItemTool item in group.Children)
                {
                    // Only real group items are subscribed. The separators added below are not, so
                    // hiding a separator in UpdateSeparators does not call UpdateSeparators again.
                    item.PropertyChanged += (s, e) =>
                    {
                        if(e.PropertyName == item.GetPropertyName(x => x.IsVisible))
                        {
                            UpdateSeparators();
                        }
                    };

                    Children.Add(item);
                }

                // A separator follows every group except the last, so three groups give two
                // separators.
                if(groupIndex != groups.Length - 1)
                    Children.Add(new MenuItemTool());

                groupIndex++;
            }
            UpdateSeparators();
        }

        private void UpdateSeparators()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroupCollection", "UpdateSeparators");
            // The order matters. All separators are shown first so that earlier hiding is undone.
            // Then leading and trailing ones are hidden, and the duplicate pass runs last.
            // Example: [sep, A hidden, B, sep, C hidden, sep, D] ends as [B, sep, D].
            EnableAllSeparators();
            HideSeparatorIfFirstVisibleItem(Children);
            // Reverse yields the same item objects in backward order, so hiding them here changes
            // the items in Children.
            HideSeparatorIfFirstVisibleItem(Children.Reverse());
            HideSeparatorDuplicated();
        }

        private void EnableAllSeparators()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroupCollection", "EnableAllSeparators");
            foreach(MenuItemTool item in Children)
            {
                if(item.IsSeparator)
                {
                    item.IsVisible = true;
                }
            }            
        }

        private void HideSeparatorDuplicated()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroupCollection", "HideSeparatorDuplicated");
            // The flag stays set across hidden non-separators. A separator reached after only
            // hidden items since the last one is hidden, so the first of the run survives.
            bool wasLastSeparator = false;
            foreach (MenuItemTool item in Children)
            {
                if (item.IsSeparator && !wasLastSeparator)
                {
                    wasLastSeparator = true;
                }
                else if (item.IsSeparator && wasLastSeparator)
                {
                    item.IsVisible = false;
                }
                else if(!item.IsSeparator && item.IsVisible)
                {
                    wasLastSeparator = false;
                }
            }        
        }

        private void HideSeparatorIfFirstVisibleItem(IEnumerable<MenuItemTool> children)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MenuItemGroupCollection", "HideSeparatorIfFirstVisibleItem");
            foreach (MenuItemTool item in children)
            {
                // Every separator before the first visible non-separator is hidden, while hidden
                // items in between are skipped.
                if (!item.IsSeparator && item.IsVisible)
                {
                    break;
                }

                if (item.IsSeparator)
                {
                    item.IsVisible = false;
                }
            }
        }        
    }
}
