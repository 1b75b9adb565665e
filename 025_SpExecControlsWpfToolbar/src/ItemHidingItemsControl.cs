/*
 * An items control that exposes the items its panel could not fit. Once loaded, it walks its own
 * template to the ItemHidingStackPanel and binds its NonDisplayedItems one-way to the panel's
 * property of the same name. Each measure pass of the panel then republishes the overflow list
 * here, where other controls can bind to it.
 */
using Zentevik.GALNENIA.SpeechExec;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace SpExec.Controls.Wpf.Toolbar
{
    public class ItemHidingItemsControl : ItemsControl
    {
        /// <summary>
        /// The change callback does nothing; the value arrives only through the binding set up on
        /// load.
        /// </summary>
        public static readonly DependencyProperty NonDisplayedItemsProperty =
            DependencyProperty.Register("NonDisplayedItems", typeof(ObservableCollection<Object>), typeof(ItemHidingItemsControl),
                new UIPropertyMetadata(null, (depObj, args) => { }));

        public ItemHidingItemsControl()
        {
            Trace.LogEnter(nameof(ItemHidingItemsControl), nameof(ItemHidingItemsControl));
            // Load resources to set ItemsPanel before VisualTree has been created
            ItemsPanel = (ItemsPanelTemplate)Resources["CustomStackTemplate"];
            Loaded += XItemsControl_Loaded;
        }

        /// <summary>
        /// The binding can be made only after the template and panel exist, which is why it waits
        /// for Loaded.
        /// </summary>
        private void XItemsControl_Loaded(Object sender, RoutedEventArgs e)
        {
            Trace.LogEnter(nameof(ItemHidingItemsControl), nameof(XItemsControl_Loaded));
            // The expected shape is Border, then ItemsPresenter, then the panel as its first
            // child. If any level differs, no binding is made and NonDisplayedItems stays null.
            if (GetVisualChild(0) is Border border)
            {
                if (border.Child is ItemsPresenter presenter)
                {
                    if (VisualTreeHelper.GetChild(presenter, 0) is ItemHidingStackPanel panel)
                    {
                        var item_bind = new Binding();
                        item_bind.Path = new PropertyPath(ItemHidingStackPanel.NonDisplayedItemsProperty);
                        item_bind.Source = panel;
                        item_bind.Mode = BindingMode.OneWay;
                        try
                        {
                            // If binding fails, the exception message is shown in a message box
                            // rather than thrown.
                            SetBinding(NonDisplayedItemsProperty, item_bind);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
        }

        protected override void OnItemsPanelChanged(ItemsPanelTemplate oldItemsPanel, ItemsPanelTemplate newItemsPanel)
        {
            // Only logs, then defers to the base behaviour.
            Trace.LogEnter(nameof(ItemHidingItemsControl), nameof(OnItemsPanelChanged));
            base.OnItemsPanelChanged(oldItemsPanel, newItemsPanel);
        }

        public ObservableCollection<Object> NonDisplayedItems
        {
            get => (ObservableCollection<Object>)GetValue(NonDisplayedItemsProperty);
            set => SetValue(NonDisplayedItemsProperty, value);
        }

    }
}
