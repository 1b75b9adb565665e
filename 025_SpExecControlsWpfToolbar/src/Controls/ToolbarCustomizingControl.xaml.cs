/*
 * Sets up a pair of list views for toolbar customizing. Once each list has loaded, its default
 * collection view is filtered by each tool's IsVisible flag and grouped by the tool's Group.Text.
 * Both lists go through one shared routine, which acts only when the DataContext is a
 * ToolbarCustomizingVM. That routine also hooks the view model's SettingChanged event, so the
 * filter is reapplied and the view refreshed whenever settings change.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Controls.Wpf.Toolbar.Converters;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SpExec.Controls.Wpf.Toolbar.Controls
{
    /// <summary>
    /// ToolbarCustomizingControl.xaml 的互動邏輯
    /// </summary>
    public partial class ToolbarCustomizingControl : UserControl
    {
        public ToolbarCustomizingControl()
        {
            Trace.LogEnter(nameof(ToolbarCustomizingControl), nameof(ToolbarCustomizingControl));
            InitializeComponent();

            // Setup waits for each list's Loaded event, and each handler unhooks itself on its
            // first run, so filtering and grouping are applied only once even if the list loads
            // again.
            this.lvVisibleItems.Loaded += SetItemsVisibilityForVisibleItems;
            this.lvNotVisibleItems.Loaded += SetItemsVisibilityForNotVisibleItems;
        }

        private void SetItemsVisibilityForVisibleItems(object sender, RoutedEventArgs e)
        {
            try
            {
                this.lvVisibleItems.Loaded -= SetItemsVisibilityForVisibleItems;
            }
            catch { }

            // Items are cast to ToolbarTool, so an item of any other type throws when the view
            // evaluates this filter.
            Predicate<object> predicate = i => ((ToolbarTool)i).IsVisible;

            SetItemsVisibilityCommon(this.lvVisibleItems.Items, predicate);
        }

        private void SetItemsVisibilityForNotVisibleItems(object sender, RoutedEventArgs e)
        {
            try
            {
                this.lvNotVisibleItems.Loaded -= SetItemsVisibilityForNotVisibleItems;
            }
            catch { }

            Predicate<object> predicate = i => !((ToolbarTool)i).IsVisible;

            SetItemsVisibilityCommon(this.lvNotVisibleItems.Items, predicate);
        }

        private void SetItemsVisibilityCommon(ItemCollection items, Predicate<object> predicate)
        {
            Trace.LogEnter(nameof(ToolbarCustomizingControl), "SetItemsVisibility");

            // If the DataContext is not a ToolbarCustomizingVM, or the items have no
            // CollectionView, nothing is filtered or grouped and the list shows every item.
            if (this.DataContext is ToolbarCustomizingVM tvm)
            {
                if (CollectionViewSource.GetDefaultView(items) is CollectionView cv)
                {
                    // Reassigning the filter and calling Refresh re-evaluates every item, so a
                    // tool whose IsVisible changed appears in or drops out of this list.
                    tvm.SettingChanged += (s, arg) =>
                    {
                        cv.Filter = predicate;
                        cv.Refresh();
                    };
                    // Clearing first keeps a repeated call from stacking a second grouping level.
                    cv.GroupDescriptions.Clear();
                    cv.GroupDescriptions.Add(new PropertyGroupDescription("Group.Text"));
                    cv.Filter = predicate;
                }
            }
        }
    }
}
