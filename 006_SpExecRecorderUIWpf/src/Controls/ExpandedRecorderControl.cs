/*
 * Expanded recorder control, styled by the theme style keyed by its type, that exposes two
 * object-typed slots for its template to show. Both are plain dependency properties with null
 * defaults, so they can be bound or styled. The CLR wrappers only forward to GetValue and
 * SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class ExpandedRecorderControl : Control
    {
        #region MVVM

        /// <summary>
        /// Typed as object so any content can be placed in this slot; it stays null until set.
        /// </summary>
        public static readonly DependencyProperty ExtendedCustomControlProperty = DependencyProperty.Register(
               "ExtendedCustomControl", typeof(object), typeof(ExpandedRecorderControl),
               new UIPropertyMetadata(null));

        public static readonly DependencyProperty DictationPropertyPanelProperty = DependencyProperty.Register(
                "DictationPropertyPanel", typeof(object), typeof(ExpandedRecorderControl),
                new UIPropertyMetadata(null));
        #endregion

        static ExpandedRecorderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandedRecorderControl), new FrameworkPropertyMetadata(typeof(ExpandedRecorderControl)));
        }
        #region MVVM

        public object DictationPropertyPanel
        {
            get
            {
                return GetValue(DictationPropertyPanelProperty);
            }
            set
            {
                SetValue(DictationPropertyPanelProperty, value);
            }
        }

        public object ExtendedCustomControl
        {
            get
            {
                return GetValue(ExtendedCustomControlProperty);
            }
            set
            {
                SetValue(ExtendedCustomControlProperty, value);
            }
        }

        #endregion
    }
}
