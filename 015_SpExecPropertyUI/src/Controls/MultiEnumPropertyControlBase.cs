/*
 * A ListBox that mirrors its selection into a SelectedEnumValues list and switches between single
 * and multiple selection from a bool dependency property. Every selection change copies the
 * selected SelectableEnumValuePair items into a new list. When ItemsSource is replaced, the stored
 * list is matched against the new items by the text of their values, and the matches are selected
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SpExec.Property.Interface;

namespace SpExec.Property.UI.Controls
{    
    public class MultiEnumPropertyControlBase : ListBox
    {
        public IList<SelectableEnumValuePair> SelectedEnumValues
        {
            get
            { 
                return (IList<SelectableEnumValuePair>)GetValue(SelectedEnumValuesProperty);
            }
            set { SetValue(SelectedEnumValuesProperty, value); }
        }
        
        /// <summary>
        /// Defaults to null, meaning no stored selection. Its change callback only logs the call.
        /// </summary>
        public static readonly DependencyProperty SelectedEnumValuesProperty =
          DependencyProperty.Register("SelectedEnumValues", typeof(IList<SelectableEnumValuePair>), typeof(MultiEnumPropertyControlBase),
             new UIPropertyMetadata(null, OnSelectedEnumValuesChanged));
       
        public bool EnableMultiSelection
        {
            get { return (bool)GetValue(EnableMultiSelectionProperty); }
            set { SetValue(EnableMultiSelectionProperty, value); }
        }

        public static readonly DependencyProperty EnableMultiSelectionProperty =
            DependencyProperty.Register("EnableMultiSelection", typeof(bool), typeof(MultiEnumPropertyControlBase),
                new UIPropertyMetadata(false, OnEnableMultiSelectionChanged));
        
        public MultiEnumPropertyControlBase()
        {            
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "MultiEnumPropertyControlBase");

            // The default of false for EnableMultiSelection never fires its change callback, so
            // the matching Single mode is set here.
            SelectionMode = SelectionMode.Single;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "OnSelectionChanged");

            base.OnSelectionChanged(e);
                       
            // A new list is assigned every time rather than the old one being edited, so the
            // property always changes and bound targets receive a fresh instance. Items of other
            // types are dropped by OfType, and an empty selection gives an empty list.
            SelectedEnumValues = new List<SelectableEnumValuePair>(SelectedItems.OfType<SelectableEnumValuePair>());
        }

        private static void OnSelectedEnumValuesChanged(DependencyObject o,
                                                DependencyPropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "OnSelectedEnumValuesChanged");

            ((MultiEnumPropertyControlBase)o).SelectedEnumValuesChanged(e);
        }

        private void SelectedEnumValuesChanged(DependencyPropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "SelectedEnumValuesChanged");
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "OnPropertyChanged");

            IList<SelectableEnumValuePair> storedValues = SelectedEnumValues;
            base.OnPropertyChanged(e);

            // This override sees every dependency property change, so the name check limits the
            // re-selection to a change of ItemsSource.
            if (e.Property.Name == "ItemsSource")
            {
                // The stored selection, which may have come from an earlier item set, is mapped
                // onto the new items. The result passed may be null when nothing matches.
                SetSelectedItems(GetSelectedItemsFromValue(storedValues));
            }
        }

        private IEnumerable GetSelectedItemsFromValue(IList<SelectableEnumValuePair> SelectedEnumValues)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "GetSelectedItemsFromValue");

            List<SelectableEnumValuePair> selItems = new List<SelectableEnumValuePair>();
            if (SelectedEnumValues != null && ItemsSource != null)
            {
                // Each item of ItemsSource is cast to SelectableEnumValuePair by the typed
                // foreach, so the items must all be of that type.
                foreach (SelectableEnumValuePair EnumSelected in ItemsSource)
                {
                    foreach (SelectableEnumValuePair value in SelectedEnumValues)
                    {
                        // Items match when their Value renders to the same text, so stored pairs
                        // need not be the same instances as the new items. For example, a stored
                        // Value printing "High" selects the new item whose Value prints "High".
                        // Duplicates in the stored list add the item more than once.
                        if (EnumSelected.Value.ToString() == value.Value.ToString())
                        {
                            selItems.Add(EnumSelected);
                        }
                    }
                }
            }
            // An empty match gives null rather than an empty list.
            return (selItems.Count <= 0) ? null : selItems;
        }

        private static void OnEnableMultiSelectionChanged(DependencyObject o,
                                                DependencyPropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "OnEnableMultiSelectionChanged");

            ((MultiEnumPropertyControlBase)o).EnableMultiSelectionChanged(e);
        }

        private void EnableMultiSelectionChanged(DependencyPropertyChangedEventArgs e)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControlBase", "EnableMultiSelectionChanged");

            // True selects Multiple mode, where each click toggles an item; false returns to
            // Single.
            SelectionMode = (bool) e.NewValue ? SelectionMode.Multiple : SelectionMode.Single;
        }
    }
}
