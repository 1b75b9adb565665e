/*
 * Flattens a collection of groups into one sequence of their tools for binding. Only tools whose
 * IsCustomizable is true are kept, unless IsDisplayingNonCustomizableItems lets every tool
 * through. The value may be an ObservableCollection<object> of groups or an
 * ObservableCollection<Group>; null or any other type yields an empty sequence. Conversion back is
 * not supported.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace SpExec.Controls.Wpf.Toolbar.Converters
{
    public class GroupCollectionToToolCollectionConverter : IValueConverter
    {
        /// <summary>
        /// When true, the IsCustomizable test is bypassed and every tool of every group is
        /// returned.
        /// </summary>
        public bool IsDisplayingNonCustomizableItems { get; set; }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Trace.LogEnter("GroupCollectionToToolCollectionConverter", "Convert");
            IEnumerable<Tool> retVal = Enumerable.Empty<Tool>();
            if (value != null)
            {
                if (value is ObservableCollection<object>)
                {
                    // The query is deferred, so groups, tools and the flag are read only when the
                    // binding target enumerates the result. At that point each element must be a
                    // Group and each tool a ToolbarTool, or the casts throw.
                    retVal = (from g in (value as ObservableCollection<object>).Cast<Group>()
                        from t in g.Tools
                        select new { g, t } into e
                        where ((ToolbarTool)e.t).IsCustomizable || IsDisplayingNonCustomizableItems
                        select e.t);
                }
                else if (value is ObservableCollection<Group>)
                {
                    retVal = (from g in (value as ObservableCollection<Group>)
                        from t in g.Tools
                        select new { g, t } into e
                        where ((ToolbarTool)e.t).IsCustomizable || IsDisplayingNonCustomizableItems
                        select e.t);
                }
            }

            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Trace.LogEnter("GroupCollectionToToolCollectionConverter", "ConvertBack");
            throw new NotSupportedException();
        }

        #endregion
    }
}
