/*
 * Hosts a choice list inside a templated ComboBox and wires keyboard focus between its inner parts
 * after the template is applied. Clicking the drop-down toggle moves focus onward from the list
 * box, and closing the popup sends focus back to the toggle. The selected values (as a string) and
 * the multiple-selection flag are dependency properties for the style to bind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SpExec.Property.UI.Controls
{    
    public sealed class MultiEnumPropertyControl : Control
    {
        /// <summary>
        /// Defaults to an empty string. This class's own code never reads or writes it.
        /// </summary>
        public static readonly DependencyProperty SelectedEnumValuesProperty =
            DependencyProperty.Register("SelectedEnumValues", typeof(string), typeof(MultiEnumPropertyControl),
                new UIPropertyMetadata(string.Empty));

        public string SelectedEnumValues
        {
            get { return (string)GetValue(SelectedEnumValuesProperty); }
            set { SetValue(SelectedEnumValuesProperty, value); }
        }

        public static readonly DependencyProperty EnableMultiSelectionProperty =
            DependencyProperty.Register("EnableMultiSelection", typeof(bool), typeof(MultiEnumPropertyControl),
            new UIPropertyMetadata(false));

        public bool EnableMultiSelection
        {
            get { return (bool)GetValue(EnableMultiSelectionProperty); }
            set { SetValue(EnableMultiSelectionProperty, value); }
        }

        static MultiEnumPropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiEnumPropertyControl),
                new FrameworkPropertyMetadata(typeof(MultiEnumPropertyControl)));
        }

        /// <summary>
        /// Overridden to get the UIElement(MultiEnumComboBox) from the Template
        /// </summary>
        public override void OnApplyTemplate()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("MultiEnumPropertyControl", "OnApplyTemplate");

            base.OnApplyTemplate();

            // GetTemplateChild returns null when the template has no ComboBox named
            // MultiEnumComboBox, and in that case no focus wiring is done.
            ComboBox MultiEnumCombobox = GetTemplateChild("MultiEnumComboBox") as ComboBox;
            if (MultiEnumCombobox != null)
            {
                // The ComboBox's own template must be built before FindName can locate its named
                // parts; without this call the lookups can return null.
                MultiEnumCombobox.ApplyTemplate();
                ToggleButton MultiEnumToggleButton = MultiEnumCombobox.Template.FindName("MultiEnumToggleButton", MultiEnumCombobox) as ToggleButton;
                ListBox LstBox = MultiEnumCombobox.Template.FindName("lstBox", MultiEnumCombobox) as ListBox;
                Popup PART_Popup = MultiEnumCombobox.Template.FindName("PART_Popup", MultiEnumCombobox) as Popup;
                // Handlers are attached only when both the toggle button and the list box are
                // found by name in the ComboBox template.
                if (MultiEnumToggleButton != null && LstBox != null)
                {
                    // Each click of the toggle asks the list box to move keyboard focus in the
                    // Next direction.
                    MultiEnumToggleButton.Click += (s, e) => LstBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    // When the popup closes, focus returns to the toggle so keyboard users stay on
                    // the control.
                    PART_Popup.Closed += (s, e) => MultiEnumToggleButton.Focus();
                }
            }
        }
    }
}
