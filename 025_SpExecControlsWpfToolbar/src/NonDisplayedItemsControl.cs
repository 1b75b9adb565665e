/*
 * A templated control that shows a popup list of the toolbar items that did not fit. It locates
 * three named parts in its template and attaches their behaviour. The opener button opens the
 * popup, refreshes the list and moves focus into it. Choosing an item whose command can execute
 * moves focus onto that item's content. Escape closes the popup.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SpExec.Controls.Wpf.Toolbar
{
    public class NonDisplayedItemsControl : Control
    {
        /// <summary>
        /// Free content for the template to display; this class does not read it.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(Object), typeof(NonDisplayedItemsControl), new UIPropertyMetadata(null));

        public Object Content
        {
            set { SetValue(ContentProperty, value); }
            get { return GetValue(ContentProperty); }
        }

        /// <summary>
        /// The items for the popup list, for the template to bind; typed as object so any source
        /// can be bound.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(Object), typeof(NonDisplayedItemsControl), new UIPropertyMetadata(null));

        public Object ItemsSource
        {
            set { SetValue(ItemsSourceProperty, value); }
            get { return GetValue(ItemsSourceProperty); }
        }

        /// <summary>
        /// Set to true by the opener button and to false by Escape; the template decides how the
        /// popup follows it.
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(NonDisplayedItemsControl), new UIPropertyMetadata(false));

        public bool IsPopupOpen
        {
            set => SetValue(IsPopupOpenProperty, value);
            get => (bool)GetValue(IsPopupOpenProperty);
        }


        /// <summary>
        /// Typed as ControlTemplate rather than DataTemplate; this class only stores it.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(ControlTemplate), typeof(NonDisplayedItemsControl),
                new UIPropertyMetadata(null));

        public ControlTemplate ItemTemplate
        {
            set => SetValue(ItemTemplateProperty, value);
            get => (ControlTemplate)GetValue(ItemTemplateProperty);
        }


        static NonDisplayedItemsControl()
        {
            // Makes the control take its look from a style keyed on this type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NonDisplayedItemsControl),
                new FrameworkPropertyMetadata(typeof(NonDisplayedItemsControl)));
        }

        public override void OnApplyTemplate()
        {
            Trace.LogEnter(nameof(NonDisplayedItemsControl), nameof(OnApplyTemplate));
            base.OnApplyTemplate();
            if (Template != null)
            {
                _PopupControl = Template.FindName("PART_PopupList", this) as Popup;
                _ItemsList = Template.FindName("PART_ItemsList", this) as Selector;
                _PopupOpener = Template.FindName("PART_PopupOpener", this) as ButtonBase;

                // Behaviour is attached only when all three parts are present with the expected
                // types; otherwise the control shows its template with no interaction.
                if (_PopupControl != null && _ItemsList != null && _PopupOpener != null)
                {
                    _PopupOpener.Click += (object s, RoutedEventArgs e) =>
                    {
                        IsPopupOpen = true;
                        if (_ItemsList.Items != null)
                        {
                            // Refresh rebuilds the list's view, so it reflects the items hidden at
                            // the moment of opening.
                            _ItemsList.Items.Refresh();
                        }
                        _ItemsList.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    };

                    _ItemsList.SelectionChanged += (object sender, SelectionChangedEventArgs e) =>
                    {
                        // Only a ListBox sender is handled, even though the part is found as any
                        // Selector.
                        var i = sender as ListBox;
                        if (i != null)
                        {
                            var selection = i.SelectedItem as ButtonTool;
                            if (selection != null)
                            {
                                var aItem = (ListBoxItem)i.ItemContainerGenerator.ContainerFromItem(selection);
                                if (aItem != null)
                                {
                                    // Focus moves only for items whose command can execute now.
                                    // Focusing the container and then moving to the next element
                                    // puts keyboard focus inside the item.
                                    if (selection.CommandTool.Command.CanExecute(null))
                                    {
                                        aItem.Focus();
                                        aItem.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                    }
                                }
                            }
                        }
                    };

                    _PopupControl.PreviewKeyDown += (object s, KeyEventArgs e) =>
                    {
                        if (e.Key == Key.Escape)
                        {
                            IsPopupOpen = false;
                            // Marking the key handled stops Escape from reaching any other
                            // handler.
                            e.Handled = true;
                        }
                    };
                }
            }
        }

        /// <summary>
        /// Template parts found in OnApplyTemplate; they stay null when the template lacks them or
        /// they have the wrong type.
        /// </summary>
        private Popup _PopupControl;
        private ButtonBase _PopupOpener;
        private Selector _ItemsList;

    }
}
