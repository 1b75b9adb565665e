/*
 * Defines a WPF control with no visuals of its own; its look comes from the default style keyed on
 * its type. It adds two object-typed dependency properties, ExtendedCustomControl and
 * DictationPropertyPanel, which default to null and have no change callbacks, so setting them only
 * stores the value.
 */
using System.Windows.Controls;
using System.Windows;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class RecorderControl : Control
    {
        /// <summary>
        /// This is a custom control placeholder which can be used by implementers as anything but <c>null</c> or <c>UIElement</c>.
        /// </summary>
        public static readonly DependencyProperty ExtendedCustomControlProperty = DependencyProperty.Register("ExtendedCustomControl",
            typeof(object), typeof(RecorderControl), new UIPropertyMetadata(null));
        public object ExtendedCustomControl
        {
            get
            {
                return this.GetValue(RecorderControl.ExtendedCustomControlProperty);
            }

            set
            {
                this.SetValue(RecorderControl.ExtendedCustomControlProperty, value);
            }
        }

        /// <summary>
        /// Like ExtendedCustomControl, this is an untyped slot with a null default; what it holds
        /// is up to the style or the caller.
        /// </summary>
        public static readonly DependencyProperty DictationPropertyPanelProperty = DependencyProperty.Register("DictationPropertyPanel", typeof(object), typeof(RecorderControl), new UIPropertyMetadata(null));
        public object DictationPropertyPanel
        {
            get
            {
                return this.GetValue(DictationPropertyPanelProperty);
            }

            set
            {
                this.SetValue(DictationPropertyPanelProperty, value);
            }
        }

        /// <summary>
        /// Runs once, before the type is first used, so that WPF looks up the default style keyed
        /// on RecorderControl instead of on Control.
        /// </summary>
        static RecorderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RecorderControl), new FrameworkPropertyMetadata(typeof(RecorderControl)));
        }
    }
}
