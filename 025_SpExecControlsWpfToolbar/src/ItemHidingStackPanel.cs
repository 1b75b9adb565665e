/*
 * A panel that lays its children out in a row and moves those that do not fit into a list.
 * MeasureOverride gives each child the width still left. From the first child that does not fit,
 * it collapses that child and all later ones to zero size and collects their DataContexts into
 * NonDisplayedItems. Because the list is replaced on every measure pass, its bound consumers see a
 * new collection each time the layout changes.
 */
using Zentevik.GALNENIA.SpeechExec;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Controls.Wpf.Toolbar
{
    public class ItemHidingStackPanel : StackPanel
    {
        public static readonly DependencyProperty NonDisplayedItemsProperty = DependencyProperty.Register(
            "NonDisplayedItems",
            typeof(ObservableCollection<Object>),
            typeof(ItemHidingStackPanel),
            new UIPropertyMetadata(null));

        public ItemHidingStackPanel() : base()
        {
            Trace.LogEnter(nameof(ItemHidingStackPanel), nameof(ItemHidingStackPanel));
            // Starts with an empty list so consumers see no overflow before the first measure.
            NonDisplayedItems = new ObservableCollection<Object>();
        }

        public ObservableCollection<Object> NonDisplayedItems
        {
            set => SetValue(NonDisplayedItemsProperty, value);
            get => (ObservableCollection<Object>)GetValue(NonDisplayedItemsProperty);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Trace.LogEnter(nameof(ItemHidingStackPanel), nameof(MeasureOverride));
            // Set the width available to 30 pixel less to leave room beside the displayed items.
            availableSize.Width = availableSize.Width >= 30.0 ? (availableSize.Width - 30) : 0;
            // Very large heights are treated as unbounded.
            if (availableSize.Height > 1048576.0)
            {
                availableSize.Height = Double.PositiveInfinity;
            }
            Double height = 0;
            Double width = 0;
            bool hideRemainingElements = false;
            var nonSelectableItems = new ObservableCollection<Object>();
            // The width totals add up across the row while the height is the tallest child. For
            // example, 330 available leaves 300; children of 120 and 100 leave 80, and a 150-wide
            // third child is reported as 80 wide, so it and everything after it are hidden. The
            // result is 220 by the tallest height.
            foreach (FrameworkElement child in InternalChildren)
            {
                if (!hideRemainingElements)
                {
                    child.Measure(availableSize);
                    Size s = child.DesiredSize;
                    // WPF limits DesiredSize to the size offered, so a child reported exactly as
                    // wide as the space left is taken as one that does not fit. This includes
                    // every child once the remaining width has reached zero.
                    if (s.Width == availableSize.Width)
                    {
                        // Without this, clicking a button with a width equal to availableSize.Width
                        // would make another (random) button --- that was off sight --- become hidden.
                        hideRemainingElements = true;
                        nonSelectableItems.Add(child.DataContext);
                        // Measuring at zero size makes the child take no room when the panel
                        // arranges its children.
                        child.Measure(new Size(0, 0));
                    }
                    else
                    {
                        availableSize.Width = (availableSize.Width >= child.DesiredSize.Width) ? (availableSize.Width - child.DesiredSize.Width) : 0;
                        width += child.DesiredSize.Width;
                        height = Math.Max(height, child.DesiredSize.Height);
                    }
                }
                else
                {
                    nonSelectableItems.Add(child.DataContext);
                    child.Measure(new Size(0, 0));
                }
            }
            // Assigning a new collection raises the property change, which the one-way binding in
            // ItemHidingItemsControl picks up.
            NonDisplayedItems = nonSelectableItems;
            return new Size(width, height);
        }
    }
}
