/*
 * Flattens a bound collection of toolbar groups into one sequence of their tools. Non-customizable
 * tools are dropped unless IsDisplayingNonCustomizableItems is set, and temporarily hideable tools
 * pass only while IsReallyVisible is true. Null or any other input type yields an empty sequence,
 * and converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;

namespace SpExec.Controls.Wpf.Toolbar.Converters
{
    public class GroupCollectionToToolCollectionDisplayingNonCustomizableItemsConverter : IValueConverter
    {
        /// <summary>
        /// When true, the customizable check is bypassed, so tools pass whether or not they are
        /// customizable.
        /// </summary>
        public bool IsDisplayingNonCustomizableItems { get; set; }
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("GroupCollectionToToolCollectionConverter", "Convert");

            IEnumerable<Tool> tools = Enumerable.Empty<Tool>();

            if (value != null)
            {
                // Every element of this untyped collection must be a Group, or Cast throws on
                // enumeration, and every tool must be a ToolbarTool for the filter's cast.
                var toolCollection = value as ObservableCollection<object>;
                if (toolCollection != null)
                {
                    // The query is deferred, so the flags and tool states are read when the
                    // binding target enumerates it, not when Convert runs.
                    tools = toolCollection.Cast<Group>().SelectMany(g => g.Tools, (g, t) => new { g, t })
                            .Where(e => (((ViewModels.ToolbarTool)e.t).IsCustomizable || IsDisplayingNonCustomizableItems) &&
                                        (!(e.t is ViewModels.TemporaryHideableTool) || ((ViewModels.TemporaryHideableTool)e.t).IsReallyVisible))
                            .Select(e => e.t);
                }

                // No collection can be both ObservableCollection<object> and
                // ObservableCollection<Group>, so at most one of the two branches assigns tools.
                var groupCollection = value as ObservableCollection<Group>;
                if (groupCollection != null)
                {
                    tools = groupCollection.SelectMany(g => g.Tools, (g, t) => new { g, t })
                            .Where(e => (((ViewModels.ToolbarTool)e.t).IsCustomizable || IsDisplayingNonCustomizableItems) && (!(e.t is ViewModels.TemporaryHideableTool) || ((ViewModels.TemporaryHideableTool)e.t).IsReallyVisible))
                            .Select(e => e.t);
                }
            }

            return tools;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Trace.LogEnter("GroupCollectionToToolCollectionConverter", "ConvertBack");
            throw new NotImplementedException();
        }

        #endregion
    }
}
